namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// Where a face-based object (a hole or a detail) is put on a framing member: nowhere, on its
    /// top or bottom face, on its closed face, or on the external or internal flange face.
    /// </summary>
    public enum InsertLocation
    {
        None,
        Top,
        Bottom,
        ClosedFace,
        ExternalFlangeFace,
        InternalFlangeFace
    }
}
