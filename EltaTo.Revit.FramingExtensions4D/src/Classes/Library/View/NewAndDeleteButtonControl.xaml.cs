using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library.View
{
    /// <summary>
    /// Represents a user control that provides buttons for creating and deleting items.
    /// </summary>
    public partial class NewAndDeleteButtonControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the NewAndDeleteButtonControl class.
        /// </summary>
        public NewAndDeleteButtonControl()
        {
            // The buttons are created from the markup by this call, so code that touches them must
            // run after it, not before, in any added constructor logic.
            InitializeComponent();
        }
    }
}
