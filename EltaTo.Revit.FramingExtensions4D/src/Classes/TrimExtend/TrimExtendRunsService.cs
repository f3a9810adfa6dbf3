using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Geometry;

namespace EltaTo.Revit.FramingExtensions4D.Classes.TrimExtend
{
    /// <summary>
    /// Trims or extends runs of members, members of one type joined end to end, to a boundary
    /// member.
    /// </summary>
    public class TrimExtendRunsService
    {
        private readonly UIDocument _uiDoc;

        public TrimExtendRunsService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// Picks one boundary, then keeps asking for members until the pick ends; the run of each
        /// picked member is trimmed or extended to the boundary. Succeeds only if at least one run
        /// was changed.
        /// </summary>
        public Result PromtToTrimExtendRuns()
        {
            var boundary = TrimExtendFrameElementService.GetExtendBoundary(_uiDoc);
            var atLeastOneExtended = false;
            if (boundary != null)
            {
                for (var member = TrimExtendCommon.GetElementToExtend(_uiDoc, out _); member != null; member = TrimExtendCommon.GetElementToExtend(_uiDoc, out _))
                {
                    atLeastOneExtended |= TrimExtendRun(member, boundary);
                }
            }

            return atLeastOneExtended ? Result.Succeeded : Result.Failed;
        }

        /// <summary>
        /// The free end of the member's run that lies nearest the boundary's line is moved onto the
        /// boundary (seen on the level plane); the member holding that end keeps its other end.
        /// </summary>
        public static bool TrimExtendRun(Element member, Element boundary)
        {
            var boundaryLine = boundary.GetLocationCurveLine();
            var end = FreeEnds(new CurveBasedConnectedElementTraverser(member).Traverse())
                .OrderBy(x => boundaryLine.Distance(x.Element.GetLocationCurveLine().GetEndPoint(x.EndPoint)))
                .First();
            var keep = end.Element.GetLocationCurveLine().GetEndPoint(1 - end.EndPoint);
            return new LineBasedElementsExtender().TrimExtend(end.Element, boundary, keep);
        }

        /// <summary>
        /// The ends of the run that no other member of it meets: the ends the walk stopped at, and
        /// the first member's start when the walk found nothing there (its one child is then its
        /// own other end).
        /// </summary>
        private static List<EndPointAndElement<Element>> FreeEnds(ConnectedElementTree<EndPointAndElement<Element>> run)
        {
            var ends = Leaves(run.RootNode).ToList();
            if (run.RootNode.Childs.Count == 1)
            {
                ends.Add(run.RootNode.NodeData);
            }

            return ends;
        }

        private static IEnumerable<EndPointAndElement<Element>> Leaves(ConnectedElementsNode<EndPointAndElement<Element>> node)
        {
            return node.Childs.Count == 0 ? new[] { node.NodeData } : node.Childs.SelectMany(Leaves);
        }
    }
}
