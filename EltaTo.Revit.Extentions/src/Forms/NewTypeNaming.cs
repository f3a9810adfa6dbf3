namespace EltaTo.Revit.Extentions.Forms
{
    /// <summary>
    /// The naming of a new family type, as the type naming form returns it.
    /// </summary>
    public class NewTypeNaming
    {
    }
}
