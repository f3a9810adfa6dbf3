namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.MessageBoxWpfTemplates
{
    /// <summary>
    /// The layouts of the smart assemblies message box; a message's Tag holds the name of its
    /// layout.
    /// </summary>
    public enum SmartAssemblyWindowTemplates
    {
        Normal,
        PrimaryAssemblyUpdateOrRecalculate,
        FramingCopyGroupReport,
        FramingDeleteGroupReport,
        SaveAsAssemblyConfiguration
    }
}
