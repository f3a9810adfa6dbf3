using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementExtentions.StorageClasses.CNC.DataClasses;

namespace EltaTo.ElementExtentions.StorageClasses.CNC;

/// <summary>
/// The members of an export together with how each command type is written.
/// </summary>
public class CNCElementCollection
{
    /// <summary>
    /// Name of the parameter holding a member's sort mark.
    /// </summary>
    public const string FMSortMarkParameterName = "FM SortMark";

    private readonly List<CncCommandInfo> _commandInfos;

    public CNCElementCollection(IEnumerable<CncCommandInfo> commandInfos)
    {
        _commandInfos = commandInfos?.ToList() ?? new List<CncCommandInfo>();
    }

    /// <summary>
    /// The info of the command type, or null when the export has none for it.
    /// </summary>
    public CncCommandInfo GetCncCommandInfo(CncCommand command)
    {
        return _commandInfos.FirstOrDefault(x => x.Command == command);
    }

    /// <summary>
    /// The element's sort mark as text; an element without the parameter or its value gives "".
    /// </summary>
    public static string Get_FMSortMark(Element element)
    {
        var parameter = element?.GetParameters(FMSortMarkParameterName).FirstOrDefault();
        if (parameter == null || !parameter.HasValue)
        {
            return "";
        }

        return parameter.StorageType == StorageType.String
            ? parameter.AsString() ?? ""
            : parameter.AsValueString() ?? "";
    }
}
