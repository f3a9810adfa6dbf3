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

    /// <summary>
    /// Names of the parameters holding a member's CNC part name and part number.
    /// </summary>
    public const string CNCPartNameParameterName = "CNC Part Name";
    public const string CNCPartNumberParameterName = "CNC Part Number";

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
        return GetText(element?.GetParameters(FMSortMarkParameterName).FirstOrDefault());
    }

    public static string GetCNCPartName(Element element)
    {
        return GetText(element?.GetParameters(CNCPartNameParameterName).FirstOrDefault());
    }

    /// <summary>
    /// The CNC part name, or the element's id when it has none.
    /// </summary>
    public static string GetCNCPartNameOrId(Element element)
    {
        return OrId(GetCNCPartName(element), element);
    }

    public static string GetCNCPartNumber(Element element)
    {
        return GetText(element?.GetParameters(CNCPartNumberParameterName).FirstOrDefault());
    }

    /// <summary>
    /// The CNC part number, or the element's id when it has none.
    /// </summary>
    public static string GetCNCPartNumberOrId(Element element)
    {
        return OrId(GetCNCPartNumber(element), element);
    }

    /// <summary>
    /// The name of the project the element is in (its project information); "" when there is none.
    /// </summary>
    public static string GetProjectName(Element element)
    {
        return GetText(element?.Document?.ProjectInformation?.get_Parameter(BuiltInParameter.PROJECT_NAME));
    }

    /// <summary>
    /// The project name, or the element's id when the project has none.
    /// </summary>
    public static string GetProjectNameOrId(Element element)
    {
        return OrId(GetProjectName(element), element);
    }

    internal static string OrId(string value, Element element)
    {
        return string.IsNullOrWhiteSpace(value) && element != null ? element.Id.ToString() : value;
    }

    internal static string GetText(Parameter parameter)
    {
        if (parameter == null || !parameter.HasValue)
        {
            return "";
        }

        return parameter.StorageType == StorageType.String
            ? parameter.AsString() ?? ""
            : parameter.AsValueString() ?? "";
    }
}
