namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// The trimmers of an opening as the former configurations saved them: one entry for each kind
    /// of trimmer, the right side counted apart when the sides differ, and how trimmers carry an
    /// extended sill or header.
    /// </summary>
    public class TrimmerLayeredTypes<T> : LayeredTypes<T> where T : SerializedTypeByDepth
    {
        public bool EnableUnsymetricLeftRightTrimmers { get; set; }

        public bool ExtendSillAndHeaderIfAvailable { get; set; }

        public bool InsertAdditionalStudIfExtended { get; set; }

        public bool InsertSupportStudIfExtended { get; set; }
    }
}
