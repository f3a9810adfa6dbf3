/*
 * Pairs an image with its description text.
 */
using System.Windows.Media.Imaging;

namespace EltaTo.SplitExtentions
{
    public class RuleDescription
    {
        /// <summary>
        /// Image and Description are set only in the constructor, so they do not change later.
        /// </summary>
        public BitmapImage Image { get; private set; }

        public string Description { get; private set; }

        public RuleDescription(BitmapImage image,  string description)
        {
            Image = image;
            Description = description;
        }
    }
}
