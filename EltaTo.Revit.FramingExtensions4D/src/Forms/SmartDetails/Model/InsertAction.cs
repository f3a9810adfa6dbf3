namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    /// <summary>
    /// What an insertion does with the details that a configuration placed on a host before.
    /// </summary>
    public enum InsertAction
    {
        /// <summary>The earlier details are deleted and the configuration is placed anew.</summary>
        DeleteAndReinsert
    }
}
