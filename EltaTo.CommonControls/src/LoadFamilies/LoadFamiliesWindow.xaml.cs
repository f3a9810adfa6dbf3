using EltaTo.HelpWindow.ToolTipModlessWindow;

namespace EltaTo.CommonControls.LoadFamilies
{
    public partial class LoadFamiliesWindow : HelpWindowBase
    {
        /// <summary>
        /// The preloader must run before InitializeComponent parses the XAML.
        /// </summary>
        public LoadFamiliesWindow()
        {
            // необходимо для избежания ошибки Cannot create new object until existing operation completes
            EltaTo.Wpf.Preload.Preloader.Load();
            InitializeComponent();
        }
    }
}
