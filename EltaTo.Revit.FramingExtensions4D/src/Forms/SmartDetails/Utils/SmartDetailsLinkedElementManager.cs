using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Utils
{
    /// <summary>
    /// Whether details may be placed on elements of linked models: the hangers of building
    /// services hang from the linked structure, framing details are placed on the project's own
    /// elements.
    /// </summary>
    public static class SmartDetailsLinkedElementManager
    {
        public static bool IsPlacementOnLinkedElementsSupported()
        {
            return !SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails();
        }
    }
}
