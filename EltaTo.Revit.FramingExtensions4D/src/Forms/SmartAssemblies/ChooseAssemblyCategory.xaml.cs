/*
 * A modal window that lets the user pick one assembly category. The constructor makes the
 * AvailableCategoriesInModel flags its data context. Any button wired to Button_Click closes the
 * window with RESULT set to that button's Name. Cancel, or closing the window another way, leaves
 * RESULT empty, so callers should treat "" as no choice.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using EltaTo.Wpf.Preload;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public partial class ChooseAssemblyCategory : System.Windows.Window
    {
        public string RESULT = "";

        public ChooseAssemblyCategory(AvailableCategoriesInModel avail, BitmapImage icon)
        {
            Preloader.Load();
            InitializeComponent();
            Icon = icon;
			this.DataContext = avail;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The category comes from the clicked control's x:Name, so renaming a button in the
            // XAML changes the value callers receive.
            RESULT = ((Button)sender).Name;
            Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }

    public class AvailableCategoriesInModel
    {

        public AvailableCategoriesInModel()
        {

        }

        public bool IsWall { get; set; }
        public bool IsFloor { get; set; }
        public bool IsRoof { get; set; }
        public bool IsArchColumn { get; set; }
        public bool IsStrColumn { get; set; }
        public bool IsStrFoundation { get; set; }
        public bool IsGenericModel { get; set; }
        public bool IsParts { get; set; }
        public bool IsStrFraming { get; set; }
        public bool IsSelectCategoryVisible { get; set; }

        public bool IsDuct { get; set; }
        public bool IsPipe { get; set; }
        public bool IsConduit { get; set; }
        public bool IsCableTray { get; set; }
        public bool IsMechanicalEquipment { get; set; }
    }
}
