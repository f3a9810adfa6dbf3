// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.MEPCurve.
// A straight run along its location line, with a connector at each end; it can be broken in two at a point.
namespace Autodesk.Revit.DB
{
    public class MEPCurve : HostObject
    {
        public MEPCurve(Document document)
            : base(document)
        {
        }

        /// <summary>The connectors at the two ends of the location curve (none without one).</summary>
        public ConnectorManager ConnectorManager
        {
            get
            {
                var manager = new ConnectorManager();
                if (Location is LocationCurve location && location.Curve != null && location.Curve.IsBound)
                {
                    manager.Connectors.Insert(new Connector { Origin = location.Curve.GetEndPoint(0), Owner = this });
                    manager.Connectors.Insert(new Connector { Origin = location.Curve.GetEndPoint(1), Owner = this });
                }

                return manager;
            }
        }

        /// <summary>
        /// Breaks the run at the point: this element keeps the part from its start to the point, a copy of it
        /// (type, parameters) takes the part from the point to its end. The point must lie on the run and not at an end.
        /// </summary>
        internal ElementId BreakAt(XYZ point)
        {
            if (!(Location is LocationCurve location) || !(location.Curve is Line line) || !line.IsBound)
                throw new Exceptions.ArgumentException("The MEP curve is not a straight bound segment.");
            if (point == null || line.Distance(point) > 1e-6)
                throw new Exceptions.ArgumentException("The break point is not on the curve.");

            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            if (point.DistanceTo(start) < Line.ShortCurveTolerance || point.DistanceTo(end) < Line.ShortCurveTolerance)
                throw new Exceptions.ArgumentException("The break point is too close to an end of the curve.");

            Element copy = CopyInto(Document);
            location.Curve = Line.CreateBound(start, point);
            copy.Location = new LocationCurve(Line.CreateBound(point, end));
            return copy.Id;
        }
    }
}
