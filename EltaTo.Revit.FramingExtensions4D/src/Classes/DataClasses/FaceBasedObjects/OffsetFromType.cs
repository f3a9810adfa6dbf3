namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects
{
    /// <summary>
    /// What the offset of a hole or detail along its member is measured from (see
    /// OffsetFromTypeUtils for the captions and which are valid where).
    /// </summary>
    public enum OffsetFromType
    {
        FromLeft,
        FromRight,
        FromCenter,
        FromLeftAndRight,
        FromClosedFace,
        FromOpenFace,
        FromExternalFlange,
        FromInternalFlange,
        FromFrameLeft,
        FromFrameRight
    }
}
