namespace EltaTo.Revit.Extentions.UniformatClasificationReader
{
    /// <summary>
    /// The level of an entry of the space function classification: a class, a subclass of a class,
    /// or a synonym of a subclass.
    /// </summary>
    public enum Definition
    {
        CLASS,
        SUBCLASS,
        SYNONIM
    }
}
