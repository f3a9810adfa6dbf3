namespace EltaTo.Geometry
{
    /// <summary>
    /// Whether two curves meet end to end, and at which of their ends.
    /// </summary>
    public static class CurveConnectionUtils
    {
        /// <summary>
        /// The curves are connected when an end of the first lies within the tolerance of an end
        /// of the second; the nearest pair of ends is the connection.
        /// </summary>
        public static CurvesConnectionData GetCurvesConnectionData(Autodesk.Revit.DB.Curve first, Autodesk.Revit.DB.Curve second, double tolerance)
        {
            var result = new CurvesConnectionData();
            if (first == null || second == null)
                return result;

            var nearest = double.MaxValue;
            for (var i = 0; i < 2; i++)
            {
                for (var j = 0; j < 2; j++)
                {
                    var distance = first.GetEndPoint(i).DistanceTo(second.GetEndPoint(j));
                    if (distance <= tolerance && distance < nearest)
                    {
                        nearest = distance;
                        result.IsConnected = true;
                        result.ConnectionInfo.FirstCurveEndPointInConnection = i;
                        result.ConnectionInfo.SecondCurveEndPointInConnection = j;
                    }
                }
            }

            return result;
        }
    }
}
