namespace EltaTo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model
{
    /// <summary>
    /// A value that the name of a detail view is put together from: the mark of its host, the name or
    /// mark of its assembly, or the view's own name.
    /// </summary>
    public enum DetailViewNameParameterItemType
    {
        HostMark,
        AssemblyName,
        AssemblyMark,
        ViewName
    }
}
