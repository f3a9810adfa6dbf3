namespace EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
  /// <summary>
  /// Supplies the fields and groups a bid data form can show and the user's stored choice of them.
  /// </summary>
  public abstract class ContentController
  {
    public abstract void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected);
  }
}
