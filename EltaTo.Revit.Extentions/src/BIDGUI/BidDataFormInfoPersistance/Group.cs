namespace EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
  /// <summary>
  /// A group of fields: its name and the localization code of its caption.
  /// </summary>
  public class Group
  {
    public string Name;

    public string mlCode;
  }
}
