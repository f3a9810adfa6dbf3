using System.Collections.Generic;

namespace EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
  /// <summary>
  /// A field a form can show: its name, the localization code of its caption, the names of the
  /// groups it belongs to and, per group, its position there.
  /// </summary>
  public class Field
  {
    public string Name;

    public string mlCode;

    public List<string> GroupCollection;

    public List<FieldOrderParameter> fieldOrderIndex;
  }
}
