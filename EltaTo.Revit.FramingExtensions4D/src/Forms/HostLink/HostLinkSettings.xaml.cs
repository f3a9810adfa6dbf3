/*
 * Shows the host link settings view as a user control, optionally with a types configuration as
 * its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;

namespace EltaTo.Revit.FramingExtensions4D.Forms.HostLink
{
    /// <summary>
    /// Interaction logic for HostLinkSettings.xaml
    /// </summary>
    public partial class HostLinkSettings : UserControl
    {
        #region Contructors

        /// <summary>
        /// constructor
        /// </summary>
        public HostLinkSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the XAML is loaded before the DataContext is
        /// set for its bindings to resolve against.
        /// </summary>
        public HostLinkSettings(FrameHostTypesMegaConfig config) : this()
        {
            this.DataContext = config;
        }

        #endregion // Constructors
    }
}
