using EltaTo.SplitExtentions.Enums;

namespace EltaTo.SplitExtentions.Models
{
    /// <summary>
    /// One entry of the spacing type list in the settings form; an entry without a Value stands for
    /// no choice.
    /// </summary>
    public class SpacingTypeOption
    {
        public SpacingType? Value { get; set; }

        public string Description { get; set; }
    }
}
