using Autodesk.Revit.DB;

namespace EltaTo.ElementExtentions.StorageClasses.CNC;

public static class ProjectNumberExtensions
{
    /// <summary>
    /// The number of the project the element is in (its project information); "" when there is
    /// none.
    /// </summary>
    public static string GetProjectNumber(this Element element)
    {
        return CNCElementCollection.GetText(element?.Document?.ProjectInformation?.get_Parameter(BuiltInParameter.PROJECT_NUMBER));
    }

    /// <summary>
    /// The project number, or the element's id when the project has none.
    /// </summary>
    public static string GetProjectNumberOrId(this Element element)
    {
        return CNCElementCollection.OrId(element.GetProjectNumber(), element);
    }
}
