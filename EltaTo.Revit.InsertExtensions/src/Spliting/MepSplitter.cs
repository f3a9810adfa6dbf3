using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using EltaTo.MepUtils;

namespace EltaTo.Revit.InsertExtensions.Spliting
{
    /// <summary>
    /// Breaks a pipe or duct at points and joins the pieces at each point with a union fitting of
    /// the given family symbol.
    /// </summary>
    public class MepSplitter
    {
        private readonly Document _doc;
        private readonly FamilySymbol _familySymbol;

        public MepSplitter(Document doc, FamilySymbol familySymbol)
        {
            _doc = doc;
            _familySymbol = familySymbol;
        }

        /// <summary>
        /// Each point is projected onto the run and the piece holding it is broken there; points at
        /// an end of a piece, or on a run that is neither pipe nor duct, give no fitting. Returns
        /// the fittings in the order of the points.
        /// </summary>
        public IEnumerable<FamilyInstance> SplitAndInsertUnionFittingsBetween(MEPCurve mepCurve, List<XYZ> points)
        {
            List<FamilyInstance> fittings = new List<FamilyInstance>();
            if (mepCurve == null || !(mepCurve is Pipe || mepCurve is Duct))
            {
                return fittings;
            }

            // The whole run, taken before the first break shortens the element.
            Curve run = ((LocationCurve)mepCurve.Location).Curve;
            List<MEPCurve> pieces = new List<MEPCurve> { mepCurve };
            foreach (XYZ point in points)
            {
                XYZ breakPoint = run.Project(point).XYZPoint;
                MEPCurve piece = pieces.FirstOrDefault(p => IsInside(p, breakPoint));
                if (piece == null)
                {
                    continue;
                }

                ElementId newId = piece is Pipe
                    ? PlumbingUtils.BreakCurve(_doc, piece.Id, breakPoint)
                    : MechanicalUtils.BreakCurve(_doc, piece.Id, breakPoint);
                MEPCurve newPiece = (MEPCurve)_doc.GetElement(newId);
                pieces.Add(newPiece);

                FamilyInstance fitting = _doc.Create.NewUnionFitting(
                    piece.ConnectorManager.Connectors.Cast<Connector>().GetConnectorNearest(breakPoint),
                    newPiece.ConnectorManager.Connectors.Cast<Connector>().GetConnectorNearest(breakPoint));
                if (_familySymbol != null)
                {
                    fitting.ChangeTypeId(_familySymbol.Id);
                }

                fittings.Add(fitting);
            }

            return fittings;
        }

        /// <summary>
        /// The point lies on the piece and farther than the short curve tolerance from both of its
        /// ends.
        /// </summary>
        private bool IsInside(MEPCurve piece, XYZ point)
        {
            Curve curve = ((LocationCurve)piece.Location).Curve;
            double tolerance = _doc.Application.ShortCurveTolerance;
            return curve.Distance(point) < 1e-6
                && point.DistanceTo(curve.GetEndPoint(0)) > tolerance
                && point.DistanceTo(curve.GetEndPoint(1)) > tolerance;
        }
    }
}
