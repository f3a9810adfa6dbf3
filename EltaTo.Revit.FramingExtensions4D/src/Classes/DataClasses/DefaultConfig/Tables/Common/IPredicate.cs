namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Tables.Common
{
    /// <summary>
    /// A condition that an item passes or not.
    /// </summary>
    public interface IPredicate<in T>
    {
        bool Passes(T item);
    }
}
