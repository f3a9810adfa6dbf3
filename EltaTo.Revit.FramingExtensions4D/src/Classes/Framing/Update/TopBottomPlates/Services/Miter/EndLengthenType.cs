namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    /// <summary>
    /// Where the lengthening of a plate end comes from: worked out from the frame's profile, or
    /// set by other elements that the end meets.
    /// </summary>
    public enum EndLengthenType
    {
        AutoCalculatedFromProfile,
        ExternallyLengthenedByOtherElements
    }
}
