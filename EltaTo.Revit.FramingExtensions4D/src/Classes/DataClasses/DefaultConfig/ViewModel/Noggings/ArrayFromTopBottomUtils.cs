/*
 * Groups the array start directions by the end they count from. The three with-center starts count
 * as from bottom, and a direction not listed answers false to both checks.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// Groups the array starts by the end they are measured from.
    /// </summary>
    public static class ArrayFromTopBottomUtils
    {
        public static bool IsFromBottom(this ArrayFromTopBottom direction)
        {
            // FromBottomWithCenterLeft, for example, is true here through IsFromBottomWithCenter.
            return direction == ArrayFromTopBottom.FromBottom || direction == ArrayFromTopBottom.FromHigherElementInPairFromBottom ||
                   direction.IsFromBottomWithCenter();
        }

        public static bool IsFromTop(this ArrayFromTopBottom direction)
        {
            return direction == ArrayFromTopBottom.FromTop || direction == ArrayFromTopBottom.FromHigherElementInPairFromTop;
        }

        /// <summary>
        /// Covers the plain, left and right forms of the centered start from the bottom.
        /// </summary>
        public static bool IsFromBottomWithCenter(this ArrayFromTopBottom direction)
        {
            return direction == ArrayFromTopBottom.FromBottomWithCenter || direction == ArrayFromTopBottom.FromBottomWithCenterLeft ||
                   direction == ArrayFromTopBottom.FromBottomWithCenterRight;
        }
    }
}
