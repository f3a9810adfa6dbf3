using System;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    public partial class WallJoinInfo
    {
        /// <summary>
        /// The point on the first wall's line, near the end given, where the centre line of the
        /// neighbouring wall's core (of the whole wall with includeJoinedWallLayersToConnectionCalculation)
        /// crosses it, moved into the first wall by offset. realCoreToCore is the crossing itself,
        /// otherHalfH half the neighbour's thickness taken, and the connection info the distance
        /// from the crossing to the neighbour's far face along the first wall. Null for an end that
        /// joins no wall or a neighbour running in line with the first wall.
        /// </summary>
        public XYZ CalculateCoreToCorePoint(HostObjectProfileInLayer wallsProfile, bool is90DegreeConnection, int endPoint,
            out TouchingWallsConnectionInfo infoToConnectingWallsExterior, out XYZ realCoreToCore, out double otherHalfH,
            double offset = 0, double b = 0, bool validForLenghtenAnalyticalLines = false,
            bool includeJoinedWallLayersToConnectionCalculation = false)
        {
            infoToConnectingWallsExterior = new TouchingWallsConnectionInfo();
            realCoreToCore = null;
            otherHalfH = 0;
            Curve curve0 = (Wall0?.Location as LocationCurve)?.Curve;
            Curve curve1 = (Wall1?.Location as LocationCurve)?.Curve;
            XYZ inward = GetDirectionFromEnd(Wall0, endPoint);
            XYZ direction1 = GetDirectionFromEnd(Wall1, Wall1End);
            if (curve0 == null || curve1 == null || inward == null || direction1 == null || IsZeroOr180DegreeConnection(Wall0, Wall1, endPoint, Wall1End))
            {
                return null;
            }

            XYZ end = curve0.GetEndPoint(endPoint);
            XYZ origin1 = curve1.GetEndPoint(Wall1End);
            XYZ normal1 = new XYZ(-direction1.Y, direction1.X, 0);
            CompoundStructure structure = Wall1.WallType?.GetCompoundStructure();
            double coreCentreShift = 0;
            otherHalfH = Wall1.Width / 2;
            if (!includeJoinedWallLayersToConnectionCalculation && structure != null && structure.GetFirstCoreLayerIndex() >= 0)
            {
                var layers = structure.GetLayers();
                int first = structure.GetFirstCoreLayerIndex();
                int last = structure.GetLastCoreLayerIndex();
                double beforeCore = layers.Take(first).Sum(x => x.Width);
                double core = layers.Skip(first).Take(last - first + 1).Sum(x => x.Width);
                otherHalfH = core / 2;
                // Layers run from the exterior; the wall's line stands in the middle of the whole
                // wall, so the core's middle lies off it towards the interior or exterior.
                coreCentreShift = Wall1.Width / 2 - (beforeCore + core / 2);
            }

            // The neighbour's core line, level with the end: the points p with (p - o)·n = 0.
            XYZ coreOrigin = new XYZ(origin1.X, origin1.Y, end.Z) + normal1 * coreCentreShift;
            double along = inward.DotProduct(normal1);
            double t = (coreOrigin - end).DotProduct(normal1) / along;
            realCoreToCore = end + inward * t;
            infoToConnectingWallsExterior.DistanceToConnectingWallExterior =
                is90DegreeConnection ? Wall1.Width / 2 : Wall1.Width / 2 / Math.Abs(along);
            return realCoreToCore + inward * offset;
        }
    }
}
