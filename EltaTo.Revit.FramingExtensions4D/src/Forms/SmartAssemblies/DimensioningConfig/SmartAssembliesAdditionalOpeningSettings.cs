/*
 * Stores whether horizontal and vertical opening dimensions are created, both on by default, and
 * can force both back on, reporting whether either flag was off.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    public class SmartAssembliesAdditionalOpeningSettings
    {
        public SmartAssembliesAdditionalOpeningSettings()
        {
        }

        public bool CreateHorizontalOpeningDimensions { get; set; } = true;
        public bool CreateVerticalOpeningDimensions { get; set; } = true;

        /// <summary>
        /// returns true if changed 
        /// </summary>
        /// <returns></returns>
        public bool PositioningRuleChangedToTopLeftBottomRight()
        {
            var changed = false;

            // Both checks always run, so both flags end true; with horizontal false and vertical
            // true, only horizontal flips and the result is true.
            if (CreateHorizontalOpeningDimensions == false)
            {
                changed = true;
                CreateHorizontalOpeningDimensions = true;
            }

            if (CreateVerticalOpeningDimensions == false)
            {
                changed = true;
                CreateVerticalOpeningDimensions = true;
            }

            return changed;
        }
    }
}
