/*
 * Defines extension-side and justification options. SEExtensionOption uses 99 for Undefined, while
 * Justification uses 0.
 */
namespace EltaTo.Revit.Extentions.InsertElements.InsertElements
{
    public enum SEExtensionOption
    {
        StartEnd = 0,
        Start = 1,
        End = 2,
        None = 3,
        Undefined = 99
    }
    public enum Justification
    {
        Undefined = 0,
        Start = 1,
        Center = 2,
        End = 3,
        StartEnd = 4
    }
}
