/*
 * Gathers the structural connection instances of a document whose Framing parameter, on the
 * instance or on its type, matches the tool's frame host string; the result feeds the connections
 * sort marker.
 */
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Settings;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.SortMarkers;

using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

public class ProjectDetailsCollector
{
    public IEnumerable<Element> GetAllProjectDetails(Document doc)
    {
        return new FilteredElementCollector(doc)
            .OfCategory(BuiltInCategory.OST_StructConnections)
            .WhereElementIsNotElementType()
            .Where(IsDetailPassingFilterForSortMark);
    }

    public bool IsDetailPassingFilterForSortMark(Element detail)
    {
        // The instance value is checked first, and the type value only when the instance value
        // does not match.
        return detail.GetParameterValueString("Framing") == _frameHostString ||
               detail.GetTypeParameterValueString("Framing") == _frameHostString;
    }

    private readonly string _frameHostString = GLOBAL_STATE.GetToolFrameHostString();
}
