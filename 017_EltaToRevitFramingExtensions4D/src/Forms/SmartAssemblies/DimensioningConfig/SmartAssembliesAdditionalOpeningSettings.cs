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
            var res = false;

            if (CreateHorizontalOpeningDimensions == false)
            {
                res = true;
                CreateHorizontalOpeningDimensions = true;
            }

            if (CreateVerticalOpeningDimensions == false)
            {
                res = true;
                CreateVerticalOpeningDimensions = true;
            }

            return res;
        }
    }
}
