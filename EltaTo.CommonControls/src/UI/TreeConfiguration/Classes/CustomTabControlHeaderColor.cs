namespace EltaTo.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// Numbering starts at 1, so a default(0) value matches no named colour.
    /// </summary>
    public enum CustomTabControlHeaderColor
    {
        Standart = 1,
        Empty = 2,
        Ready = 3,
        Set = 4,
        NewItem = 5,
        BlueTheme = 6,
        /// <summary>
        /// The header of a tab whose settings need no attention (the standard colour).
        /// </summary>
        Normal = Standart,
        /// <summary>
        /// A tab whose own choice was made (shown as set) and one left as it came (the standard
        /// colour).
        /// </summary>
        Custom = Set,
        Default = Standart,
        /// <summary>
        /// A tagging rule with a tag family chosen (shown as set), and one with none (the standard
        /// colour).
        /// </summary>
        TagFamilySetOnly = Set,
        Neutral = Standart
    }
}
