using Autodesk.Revit.UI;

namespace EltaTo.Revit.MenuBuilder
{
    /// <summary>
    /// The main drop-down button of an add-in's panel.
    /// </summary>
    public class DropDownButton
    {
        /// <summary>
        /// The ribbon pull-down the menu made for it.
        /// </summary>
        public PulldownButton CreatedButton { get; set; }
    }
}
