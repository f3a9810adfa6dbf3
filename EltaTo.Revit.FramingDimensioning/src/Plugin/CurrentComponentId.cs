/*
 * Holds the component id that CurrentComponent looks up in the current package.
 */
namespace EltaTo.Revit.FramingDimensioning.Plugin;

internal class CurrentComponentId
{
    public static string Id = "CCC";
}
