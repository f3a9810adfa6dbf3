using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions
{
    /// <summary>
    /// The sheet sizes of a configuration: one for sheets laid horizontally, one for sheets laid
    /// vertically. A size not set is read as missing.
    /// </summary>
    public class SheatingDimensions : UiGroupCaption
    {
        public SheetDimensions Horizontal { get; set; }

        public SheetDimensions Vertical { get; set; }

        /// <summary>
        /// The caption of the group: part dimensions for a part (paneling) configuration, sheathing
        /// dimensions for a sheathing configuration, as the tree nodes are named.
        /// </summary>
        public void InitDisplayAttributes(bool isPartConfiguration)
        {
            DisplayName = Localization.GetString(isPartConfiguration ? "globalCaptionPartDimensions" : "globalCaptionSheatingDimensions");
        }
    }
}
