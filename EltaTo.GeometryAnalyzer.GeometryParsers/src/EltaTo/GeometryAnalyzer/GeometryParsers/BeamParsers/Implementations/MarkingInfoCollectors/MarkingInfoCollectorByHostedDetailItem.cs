using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils.Extensions;
using EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.Marking;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors
{
    /// <summary>
    /// The position layout marks placed by hand on a beam: the details hosted on or nested in it
    /// whose CNC command is "position layout mark".
    /// </summary>
    public class MarkingInfoCollectorByHostedDetailItem
    {
        public List<FamilyInstance> Collect(FamilyInstance beam)
        {
            return beam.GetHostedElements(true)
                .OfType<FamilyInstance>()
                .Where(d => PositionLayoutMark.CanConstruct(d) && d.GetLocationPointByConnector() != null)
                .ToList();
        }
    }
}
