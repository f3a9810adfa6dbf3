/*
 * Code-behind for a proficiency selector dialog. OK sets DialogResult to true and closes. Cancel
 * closes without setting it, so a ShowDialog caller gets false.
 */
using System.Windows;

namespace EltaTo.CommonControls.UI.UserProficiencySettings.View
{
    public partial class UserProficiencySelectorWindow
    {
        public UserProficiencySelectorWindow()
        {
            InitializeComponent();
        }
        
        private void OkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
