namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// Why a settings form is shown: to edit a configuration, to edit the type of elements about to
    /// be placed, or to modify an element already placed. Rules such as the number of elements or
    /// deleting the group are shown only in the two modify modes.
    /// </summary>
    public enum FormShowReason
    {
        ModifyConfiguration,
        ModifyTypeBeforePlacingInstanceConfiguration,
        ModifyInstanceConfiguration
    }
}
