/*
 * Presents a modal dialog for editing a host types configuration for a Revit document. The data
 * constructor makes the configuration the DataContext, fixes the width and hides the decompose
 * option outside smart-walls mode. OK persists the configuration and returns true, Cancel returns
 * false without persisting, and the Help command opens the help link.
 */
using System.Windows;
using System.Windows.Input;
using Autodesk.Revit.DB;
using Ac.Gui.Controls;
using Ac.Mui;
using EltaTo.Common.UI;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using EltaTo.Wpf.Preload;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.FramingExtensions4D.Forms.HostLink
{
    /// <summary>
    /// Interaction logic for HostLinkWindow.xaml
    /// </summary>
    public partial class HostLinkWindow
    {
        #region Properties

        /// <summary>
        /// XmlIgnore keeps the Revit document out of any XML serialization of this window.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Document ProjectDocument { get; set; }

        public FrameHostTypesMegaConfig ConfigVm { get; set; }

        #endregion // Properties

        #region Contructors

        /// <summary>
        /// constructor
        /// </summary>
        public HostLinkWindow()
        {
            Preloader.Load();
            InitializeComponent();

            // Binding ApplicationCommands.Help gives the window the standard F1 gesture;
            // CanExecute is always true, so help is always available.
            CommandBinding cb = new CommandBinding(ApplicationCommands.Help);
            cb.CanExecute += CanHelpExecute;
            cb.Executed += HelpExecuted;
            this.CommandBindings.Add(cb);

        }

        public void SetTitle(string title)
        {
            Title = title;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="doc">Project Document</param>
        public HostLinkWindow(Document doc, FrameHostTypesMegaConfig config) : this()
        {
            // ConfigVm doubles as the DataContext, so the values the bindings edit are the ones
            // Ok_Click persists.
            ConfigVm = config;
            this.DataContext = ConfigVm;

            ProjectDocument = doc;

            Width = 1300;

            if (!GLOBAL_STATE.SMART_WALLS)
            {
                CheckBoxAllowDecompose.Visibility = Visibility.Collapsed;
                LabelAllowDecompose.Visibility = Visibility.Collapsed;
            }
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Called when user hits OK
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // A window made with the parameterless constructor has no ConfigVm; OK then still
            // closes with true but persists nothing.
            if (ConfigVm != null)
            {
                ConfigVm.Persist();
            }
            // Setting DialogResult on a window opened with ShowDialog closes it and makes
            // ShowDialog return this value.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Called when user hits Cancel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is persisted here, so ShowDialog returns false and the caller's result is
            // not set to Succeeded by the dialog.
            this.DialogResult = false;
            this.Close();
        }
        #endregion // Methods

        #region Handlers

        private static void CanHelpExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private static void HelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            HttpLinkLauncher.OpenLink(ConfigAppDomain.GetHelpUrl(""));
        }

        #endregion //Handlers
    }
}
