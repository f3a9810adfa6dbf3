namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Why a host can't be framed, found before framing starts; Valid where it can.
    /// </summary>
    public enum PreFrameValidationError
    {
        Valid,
        NoLayerTypeInWallType,
        NoWallTypeInConfig,
        LayerHasNoConfigurationAssigned,
        LayerHasNoMaterialAssigned,
        LayerFramingIsDisabled,
        PartFramingIsDisabled,
        ConfigurationNameFromParameterIsInvalid,
        ConfigurationNoLongerExists
    }
}
