using Ac.Mui;
using EltaTo.SplitExtentions;
using System.Windows;

namespace EltaTo.RoofSplit.Forms
{
    /// <summary>
    /// The split settings of the roof layout (the spacing of its split lines) or of a panel split
    /// (the spacing and the start and end offsets), edited on the settings object itself.
    /// </summary>
    public partial class WindowSplitSettings : Window
    {
        public WindowSplitSettings(SplitPanelSettings settings, bool roof)
        {
            InitializeComponent();
            DataContext = settings;
            Title = Localization.GetString(roof ? "cSplitRoofSettings" : "cSplitPanelSettings");
            textBlockSpacing.Text = Localization.GetString("textBlockSpacing", "Spacing");
            textBlockStartOffset.Text = Localization.GetString("textBlockStartOffset", "Start offset");
            textBlockEndOffset.Text = Localization.GetString("textBlockEndOffset", "End offset");
            buttonOk.Content = Localization.GetString("buttonOK", "OK");
            buttonCancel.Content = Localization.GetString("buttonCancel", "Cancel");
            panelOffsets.Visibility = roof ? Visibility.Collapsed : Visibility.Visible;
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
