/*
 * Code-behind for the template path dialog. The constructor stores the help URL, loads the XAML,
 * binds the Help command, ties the window settings to an XML file and localizes the four Browse
 * buttons. OK sets DialogResult to true, which ShowConfiguration takes as the signal to save.
 */
#region Namespaces
using System.Windows;
using System.Windows.Input;
using EltaTo.Common.DTO;
using EltaTo.Common.UI;
using EltaTo.Utilities;
using EltaTo.Wpf.Preload;
using Ac.Gui.Controls;
using Ac.Mui;
#endregion

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public partial class ConfigureTemplateFilePaths
    {
        /// <summary>
        /// Replaced by the constructor argument before anything reads it.
        /// </summary>
        public string HelpURl = "http://www.vendor.example/help/";


		public ConfigureTemplateFilePaths(string helpUrl)
        {
            this.HelpURl = helpUrl;

            Preloader.Load();
            InitializeComponent();

            // Help can always execute, so the command's standard gesture such as F1 opens the page
            // resolved by GetHelpUrl from anywhere in the window.
            CommandBinding cb = new CommandBinding(ApplicationCommands.Help);
            cb.CanExecute += CanHelpExecute;
            cb.Executed += HelpExecuted;
            this.CommandBindings.Add(cb);

            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(this, "ConfigureFilePathsWindowSettings.xml", true, true);
            this.LoadButtonsContent();
        }

        private void LoadButtonsContent()
        {
            var browse = Localization.GetString("buttonBrowse","Browse")+"...";
            button1.Content = browse;
            button2.Content = browse;
            button3.Content = browse;
            button4.Content = browse;
        }


        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void CanHelpExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void HelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            HttpLinkLauncher.OpenLink(AppDomainUtils.ConfigAppDomain.GetHelpUrl(this.HelpURl));
        }
    }
}
