namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// Which plates of a frame framed by its layer's own profile are turned to lie on the sloped
    /// face of the host.
    /// </summary>
    public enum TopBottomPlateOnFacePlaneRotation
    {
        None,
        TopPlate,
        BottomPlate,
        TopAndBottomPlates
    }
}
