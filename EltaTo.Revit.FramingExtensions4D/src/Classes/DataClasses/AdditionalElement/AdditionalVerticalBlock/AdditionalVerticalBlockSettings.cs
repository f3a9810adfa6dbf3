using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    /// <summary>
    /// The settings of a vertical block: the members it is made of (a custom join block) and
    /// where it stands.
    /// </summary>
    public class AdditionalVerticalBlockSettings
    {
        public AdditionalVerticalBlockSettings()
        {
        }

        /// <summary>
        /// A copy that shares nothing with the source.
        /// </summary>
        public AdditionalVerticalBlockSettings(AdditionalVerticalBlockSettings source)
        {
            if (source == null)
            {
                return;
            }

            Block = source.Block == null ? null : ObjectCopier.CloneXML(source.Block);
            LockToElementSettings = ObjectCopier.CloneXML(source.LockToElementSettings) ?? new LockToElementSettings();
        }

        public CustomConnectionBase Block { get; set; }

        public LockToElementSettings LockToElementSettings { get; set; } = new LockToElementSettings();
    }
}
