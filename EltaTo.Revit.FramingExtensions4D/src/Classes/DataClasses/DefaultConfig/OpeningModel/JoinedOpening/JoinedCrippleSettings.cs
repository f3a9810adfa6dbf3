/*
 * Top cripple settings extended with a start offset and a virtual-header placement flag, and
 * creatable from existing top cripple settings.
 */
using EltaTo.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening
{
    public class JoinedCrippleSettings : TopCrippleSettings
    {
        public double StartOffset { get; set; }
        public bool TopCripplesPlacingByVirtualHeader { get; set; } = false;

        public JoinedCrippleSettings() { }
        public JoinedCrippleSettings(TopCrippleSettings settings)
        {
            // This constructor does not set the two members declared in this class.
            ReflectionUtils.CopyBaseClassValuesToDerivedClass(settings, this);
        }
    }
}
