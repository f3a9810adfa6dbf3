using System.Windows.Controls;

namespace EltaTo.CncUtils.Model.FileNamimg
{
    /// <summary>
    /// Interaction logic for FileNamingView.xaml
    /// </summary>
    public partial class FileNamingView : UserControl
    {
        /// <summary>
        /// Code-behind for the file-naming WPF control.
        /// </summary>
        public FileNamingView()
        {
            InitializeComponent();
        }
    }
}
