namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.Validators
{
    /// <summary>
    /// One check of a frame host's layer structure before framing.
    /// </summary>
    public interface IPreFrameCompoundStructureValidator
    {
        CompoundStructureLayerValidationResult Validate();
    }
}
