using System.Drawing;

namespace Tallenex.Revit.Menu
{
    /// <summary>
    /// The main drop-down button of an add-in's panel: its large and small images.
    /// </summary>
    public class DropDownButton
    {
        public Image LargeImage { get; set; }

        public Bitmap SmallImage { get; set; }
    }
}
