/*
 * Bundles two strings and an integer order index, copied unchanged from the constructor's
 * arguments into public fields, with no behaviour of its own.
 */
namespace EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
  public class FieldOrderParameter
  {
    public string fieldNameInGroup;
    public string fieldGroupAppearance;
    public int orderIndexInGroup;

    public FieldOrderParameter(string fieldNameInGroup, string fieldGroupAppearance, int orderIndexInGroup)
    {
      this.fieldNameInGroup = fieldNameInGroup;
      this.fieldGroupAppearance = fieldGroupAppearance;
      this.orderIndexInGroup = orderIndexInGroup;
    }
  }
}
