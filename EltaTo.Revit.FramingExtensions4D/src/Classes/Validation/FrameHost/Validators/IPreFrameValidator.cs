namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.Validators
{
    /// <summary>
    /// One check of a frame host or of its openings before framing.
    /// </summary>
    public interface IPreFrameValidator
    {
        ValidationResult Validate();
    }
}
