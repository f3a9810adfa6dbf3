using System.Linq;
using EltaTo.ElementExtentions;

namespace EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
  public static class GroupUtils
  {
    /// <summary>
    /// The groups of the chosen fields, for a stored choice that names fields only: each chosen
    /// field of the filter adds the flags of the groups it belongs to. "Selected Parameters" and
    /// groups without a flag add nothing.
    /// </summary>
    public static ElementFieldGroups GetAgregattedGroupsFromFields(ElementFilterSelected filterSelected, ElementFilter filter)
    {
      ElementFieldGroups groups = ElementFieldGroups.None;
      if (filterSelected?.Fields == null || filter?.Fields == null)
      {
        return groups;
      }
      foreach (Field field in filter.Fields.Where(f => f.GroupCollection != null && filterSelected.Fields.Contains(f.Name)))
      {
        foreach (string groupName in field.GroupCollection)
        {
          groups |= GetGroupFlag(groupName);
        }
      }
      return groups;
    }

    private static ElementFieldGroups GetGroupFlag(string groupName)
    {
      switch (groupName)
      {
        case "Common":
          return ElementFieldGroups.Common;
        case "Architectural":
          return ElementFieldGroups.Architectural;
        case "Mechanical":
          return ElementFieldGroups.Mechanical;
        case "Host":
          return ElementFieldGroups.Host;
        case "Costs":
          return ElementFieldGroups.Costs;
        case "Assembly":
          return ElementFieldGroups.Assembly;
        default:
          return ElementFieldGroups.None;
      }
    }
  }
}
