using System.Collections.Generic;

namespace EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
  /// <summary>
  /// The names of the fields and groups the user chose, as stored.
  /// </summary>
  public class ElementFilterSelected
  {
    public List<string> Fields;

    public List<string> Groups;
  }
}
