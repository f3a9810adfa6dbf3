/*
 * Cut dimensioning options, kept separately for standard and non-standard cuts. Each group has one
 * flag for horizontal and one for vertical dimensions, and both are on by default.
 * PositioningRuleChangedToTopLeftBottomRight switches both flags back on in each group and reports
 * whether anything had to change.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    public class StandardAndNonStandardCutsAdditionalSettings
    {
        public CutsAdditionalSettings Standard { get; set; } = new CutsAdditionalSettings();
        public CutsAdditionalSettings NonStandard { get; set; } = new CutsAdditionalSettings();

        public StandardAndNonStandardCutsAdditionalSettings()
        {
        }

        /// <summary>
        /// returns true if changed 
        /// </summary>
        /// <returns></returns>
        public bool PositioningRuleChangedToTopLeftBottomRight()
        {
            var standardChanged = Standard.PositioningRuleChangedToTopLeftBottomRight();
            var nonStandardChanged = NonStandard.PositioningRuleChangedToTopLeftBottomRight();

            // Both groups have already been reset above, so a change in Standard never skips the
            // reset of NonStandard. The result is true if either group changed.
            return standardChanged | nonStandardChanged;
        }
    }

    public class CutsAdditionalSettings
    {
        public CutsAdditionalSettings()
        {
        }

        public bool CreateHorizontalDimensions { get; set; } = true;
        public bool CreateVerticalDimensions { get; set; } = true;

        /// <summary>
        /// returns true if changed 
        /// </summary>
        /// <returns></returns>
        public bool PositioningRuleChangedToTopLeftBottomRight()
        {
            // Example: horizontal false and vertical true sets horizontal to true and returns
            // true. With both flags already true, nothing changes and the method returns false.
            var changed = false;

            if (CreateHorizontalDimensions == false)
            {
                changed = true;
                CreateHorizontalDimensions = true;
            }

            if (CreateVerticalDimensions == false)
            {
                changed = true;
                CreateVerticalDimensions = true;
            }

            return changed;
        }
    }
}
