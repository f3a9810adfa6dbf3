/*
 * Code-behind for the proficiency settings user control; it only builds its XAML.
 */
using System.Windows.Controls;

namespace EltaTo.CommonControls.UI.UserProficiencySettings.View
{
    public partial class UserProficiencySettingsView : UserControl
    {
        #region Constructor
        
        public UserProficiencySettingsView()
        {
            InitializeComponent();
        }
        
        #endregion
    }
}
