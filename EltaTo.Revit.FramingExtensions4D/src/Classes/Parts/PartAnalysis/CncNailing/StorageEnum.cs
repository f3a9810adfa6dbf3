namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
    /// <summary>
    /// How the three layer values of a nailing setting row are read: lengths (Double), a length or a
    /// line position (DoubleOrString), an index (Integer), a 0/1 flag (Boolean) or nailer filters
    /// (Filter).
    /// </summary>
    public enum StorageEnum
    {
        Double,
        DoubleOrString,
        Integer,
        Boolean,
        Filter
    }
}
