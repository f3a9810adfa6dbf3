/*
 * Declares an empty class with no members or behaviour.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View
{
    public class SmartDetailsTabTemplates
    {
    }
}
