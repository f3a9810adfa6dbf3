using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// Represents a user control that provides buttons for creating and deleting items in a vertical layout.
    /// </summary>
    public partial class NewAndDeleteButtonControlVertical : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the NewAndDeleteButtonControlVertical class.
        /// </summary>
        public NewAndDeleteButtonControlVertical()
        {
            // This call builds the vertical button layout from its own markup file; anything that
            // reads the buttons has to come after it in the constructor.
            InitializeComponent();
        }
    }
}
