namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    /// <summary>
    /// Where a detail is placed on a line-based member: at its start or end point, at the start or
    /// end point on the face, at whichever end is closer to the picked point, or at both ends (see
    /// OriginPointTypeUtils).
    /// </summary>
    public enum OriginPointType
    {
        StartPoint,
        EndPoint,
        StartPointOnFace,
        EndPointOnFace,
        StartEndPointCloserToPickedPoint,
        StartAndEndPoint
    }
}
