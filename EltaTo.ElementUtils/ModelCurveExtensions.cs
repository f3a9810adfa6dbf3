using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Model curves joined end to end into a chain.
    /// </summary>
    public static class ModelCurveExtensions
    {
        /// <summary>
        /// The other model curves of the document that have an end at the given end (0 or 1) of
        /// the curve.
        /// </summary>
        public static List<ModelCurve> GetConnectedModelCurvesOnEnd(this ModelCurve modelCurve, int end)
        {
            return ConnectedAt(modelCurve, modelCurve.GeometryCurve.GetEndPoint(end));
        }

        /// <summary>
        /// Walks from the curve through its given end to the last curve of the chain, then returns
        /// the whole chain from there, in order. A closed loop stops where it comes round.
        /// </summary>
        public static List<ModelCurve> FindMostDistantCurveAndAllConnectedInNotClosedContinuosLoop(this ModelCurve modelCurve, int end)
        {
            var visited = new HashSet<ElementId> { modelCurve.Id };
            ModelCurve current = modelCurve;
            XYZ point = modelCurve.GeometryCurve.GetEndPoint(end);
            while (true)
            {
                ModelCurve next = ConnectedAt(current, point).FirstOrDefault(c => !visited.Contains(c.Id));
                if (next == null)
                {
                    break;
                }
                visited.Add(next.Id);
                point = OtherEnd(next, point);
                current = next;
            }

            var chain = new List<ModelCurve> { current };
            var inChain = new HashSet<ElementId> { current.Id };
            point = OtherEnd(current, point);
            while (true)
            {
                ModelCurve next = ConnectedAt(current, point).FirstOrDefault(c => !inChain.Contains(c.Id));
                if (next == null)
                {
                    break;
                }
                inChain.Add(next.Id);
                chain.Add(next);
                point = OtherEnd(next, point);
                current = next;
            }
            return chain;
        }

        /// <summary>
        /// The geometry curves of the model curves, in their order.
        /// </summary>
        public static List<Curve> Convert(this List<ModelCurve> modelCurves)
        {
            return modelCurves.Select(c => c.GeometryCurve).ToList();
        }

        private static XYZ OtherEnd(ModelCurve modelCurve, XYZ point)
        {
            XYZ start = modelCurve.GeometryCurve.GetEndPoint(0);
            return start.IsAlmostEqualTo(point) ? modelCurve.GeometryCurve.GetEndPoint(1) : start;
        }

        private static List<ModelCurve> ConnectedAt(ModelCurve modelCurve, XYZ point)
        {
            return new FilteredElementCollector(modelCurve.Document)
                .WhereElementIsNotElementType()
                .ToElements()
                .OfType<ModelCurve>()
                .Where(c => c.Id != modelCurve.Id && c.GeometryCurve != null &&
                            (c.GeometryCurve.GetEndPoint(0).IsAlmostEqualTo(point) || c.GeometryCurve.GetEndPoint(1).IsAlmostEqualTo(point)))
                .ToList();
        }
    }
}
