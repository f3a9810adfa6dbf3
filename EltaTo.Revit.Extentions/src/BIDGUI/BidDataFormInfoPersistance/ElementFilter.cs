using System.Collections.Generic;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
  /// <summary>
  /// The fields and groups a form offers. The user's choice of them is stored as XML in the
  /// application data folder under SerializationName.
  /// </summary>
  public class ElementFilter
  {
    public List<Field> Fields;

    public List<Group> Groups;

    public string SerializationName;

    /// <summary>
    /// The stored choice, or null when none has been stored under SerializationName.
    /// </summary>
    public ElementFilterSelected DeserializeSelected()
    {
      return (ElementFilterSelected)ApplicationData.DeserializeXml(typeof(ElementFilterSelected), SerializationName);
    }

    /// <summary>
    /// Stores the choice under SerializationName, replacing the one stored before.
    /// </summary>
    public void SerializeSelected(ElementFilterSelected filterSelected)
    {
      ApplicationData.SerializeXml(filterSelected, SerializationName);
    }
  }
}
