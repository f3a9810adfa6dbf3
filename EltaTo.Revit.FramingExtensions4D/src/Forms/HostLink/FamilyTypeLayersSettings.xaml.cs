/*
 * Hosts a grid of host-type layer rows bound to a shared types configuration and turns the user's
 * picks in it into one bubbling LayerSelected routed event. The constructor loads the XAML and
 * then relabels or hides columns for smart-walls mode or framing mode, finding each column by its
 * localized header text. The row handler and the framing and sheathing dropdown handlers each read
 * the row view model from the sender's DataContext. Each then raises the event with a source tag,
 * the row's layer type and both configuration names. Changing a row's layer type only resets its
 * framing configuration name.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Ac.Mui;

using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Revit.Extentions.Utilities;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;

namespace EltaTo.Revit.FramingExtensions4D.Forms.HostLink
{
    /// <summary>
    /// Interaction logic for FamilyTypeLayersSettings.xaml
    /// </summary>
    public partial class FamilyTypeLayersSettings : UserControl
    {
        /// <summary>
        /// Handlers receive LayerSelectedEventArgs directly, so they can read the selection source
        /// and names without casting.
        /// </summary>
        public delegate void LayerSelectedEventHandler(object sender, LayerSelectedEventArgs args);

        #region Properties

        /// <summary>
        /// Defaults to null until a parent sets or binds the configuration; no code in this class
        /// reads it, so it serves the XAML bindings.
        /// </summary>
        public static readonly DependencyProperty TypesConfigProperty =
            DependencyProperty.Register(nameof(TypesConfig), typeof(FrameHostTypesMegaConfig), typeof(FamilyTypeLayersSettings), new PropertyMetadata(null));

        public FrameHostTypesMegaConfig TypesConfig
        {
            get => (FrameHostTypesMegaConfig)GetValue(TypesConfigProperty);
            set => SetValue(TypesConfigProperty, value);
        }
        /// <summary>
        /// Bubble routing lets any ancestor element handle LayerSelected, not just code that
        /// subscribes on this control.
        /// </summary>
        public static readonly RoutedEvent LayerSelectedEvent = EventManager.RegisterRoutedEvent(
            nameof(LayerSelected), RoutingStrategy.Bubble, typeof(LayerSelectedEventHandler), typeof(FamilyTypeLayersSettings));

        /// <summary>
        /// Raised when the user selects a layer row or one of its configurations.
        /// </summary>
        public event LayerSelectedEventHandler LayerSelected
        {
            add => AddHandler(LayerSelectedEvent, value);
            remove => RemoveHandler(LayerSelectedEvent, value);
        }

        #endregion //Properties

        #region Constructors

        /// <summary>
        /// constructor
        /// </summary>
        public FamilyTypeLayersSettings()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the DataGrid and its columns exist only
            // once the XAML has been loaded.
            RenameColumnsForSmartWall();
        }

        /// <summary>
        /// for smart wall need to rename columns
        /// </summary>
        private void RenameColumnsForSmartWall()
        {
            // In smart-walls mode the framing configuration column is relabelled and the frame
            // part and sheathing split columns are hidden. Otherwise only the create-wall column
            // is relabelled.
            if (GLOBAL_STATE.SMART_WALLS)
            {
                // Columns are matched by comparing the header's ToString text with the localized
                // caption. If a XAML header differs from that text, FirstOrDefault returns null
                // and the column is left unchanged.
                var column = DataGrid.Columns.FirstOrDefault(x =>
                    x.Header != null && x.Header.ToString() == Localization.GetString("captionFramingConfiguration", "Framing Configuration"));
                if (column != null)
                {
                    column.Header = Localization.GetString("globalCaptionLinkToWallType", "Link to Wall Type");
                }
                column = DataGrid.Columns.FirstOrDefault(x =>
                    x.Header != null && x.Header.ToString() == Localization.GetString("captionFramePart", "Frame Part"));
                if (column != null)
                {
                    column.Visibility = Visibility.Collapsed;
                }
                column = DataGrid.Columns.FirstOrDefault(x =>
                    x.Header != null && x.Header.ToString() == Localization.GetString("globalCaptionSplitSheathingBy", "Split Sheathing by"));
                if (column != null)
                {
                    column.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                var column = DataGrid.Columns.FirstOrDefault(x =>
                    x.Header != null && x.Header.ToString() == Localization.GetString("captionCreateWall", "Create Wall"));
                if (column != null)
                {
                    column.Header = Localization.GetString("globalCaptionFrame", "Frame");
                }
            }
        }

        #endregion // Constructors

        #region Methods Definition

        /// <summary>
        /// Callled when user selects the DataGrid row
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleDataGridRowSelection(object sender, RoutedEventArgs e)
        {
            // Marks the original routed event handled so it stops bubbling; the LayerSelected
            // event raised below takes its place for ancestors.
            e.Handled = true;

            var senderFE = sender as FrameworkElement;
            if (senderFE != null)
            {
                // If the sender is not a FrameworkElement, or its DataContext is not a layer row
                // view model, the selection is ignored and no event is raised.
                var selectedVM = senderFE.DataContext as HostObjectLayerConfigVM;
                if (selectedVM != null)
                {
                    // Both configuration names are sent whatever the source, so a handler sees the
                    // row's full state; only SelectionSource tells a row click from a dropdown
                    // pick.
                    var args = new LayerSelectedEventArgs(
                        LayerSelectedEvent, this, LayerSelectionSource.Row, selectedVM.FramingLayerType, selectedVM.ConfigurationName,
                        selectedVM.SheathingConfigurationName);
                    RaiseEvent(args);
                }
            }
        }

        /// <summary>
        /// Called when user selects the Exterior framing configuration name via dropdown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void HandleFramingConfigSelection(object sender, EventArgs eventArgs)
        {
            // Unlike the row handler, this does not set Handled. It takes plain EventArgs, so it
            // can be attached to non-routed dropdown events.
            var senderFE = sender as FrameworkElement;
            if (senderFE != null)
            {
                var selectedVM = senderFE.DataContext as HostObjectLayerConfigVM;
                if (selectedVM != null)
                {
                    var args = new LayerSelectedEventArgs(
                            LayerSelectedEvent, this, LayerSelectionSource.Framing, selectedVM.FramingLayerType,
                            selectedVM.ConfigurationName, selectedVM.SheathingConfigurationName);
                    RaiseEvent(args);
                }
            }
        }

        /// <summary>
        /// Called when user selects the sheathing panel configuraiton name via dropdown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleSheathingPanelingConfigSelection(object sender, EventArgs e)
        {
            var senderFE = sender as FrameworkElement;
            if (senderFE != null)
            {
                var selectedVM = senderFE.DataContext as HostObjectLayerConfigVM;
                if (selectedVM != null)
                {
                    var args = new LayerSelectedEventArgs(
                        LayerSelectedEvent, this, LayerSelectionSource.SheathingPaneling, selectedVM.FramingLayerType,
                        selectedVM.ConfigurationName, selectedVM.SheathingConfigurationName);
                    RaiseEvent(args);
                }
            }
        }

        /// <summary>
        /// Called when user selects the new framing layer type
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void HandleFramingLayerTypeChanged(object sender, EventArgs eventArgs)
        {
            var senderFE = sender as FrameworkElement;
            if (senderFE != null)
            {
                var selectedVM = senderFE.DataContext as HostObjectLayerConfigVM;
                // Reset configuration name to NONE when Layer type has been changed.
                if (selectedVM != null)
                {
                    // No LayerSelected event is raised here, and the sheathing configuration name
                    // is left as it was.
                    selectedVM.ConfigurationName = "-- None --";
                }
            }
        }

        #endregion //Methods
    }

    #region LayerSelectedEventArgs

    /// <summary>
    /// Class implements the Layer Selected event arguments.
    /// </summary>
    public class LayerSelectedEventArgs : RoutedEventArgs
    {
        #region Properties

        /// <summary>
        /// These are get-only and set at construction, so handlers read the values captured when
        /// the event was raised.
        /// </summary>
        public FrameLayerType LayerType { get; }

        public string FramingConfigName { get; }

        public string SheathingPanelingConfigName { get; }

        public LayerSelectionSource SelectionSource { get; }

        #endregion //Properties

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="routedEvent"></param>
        /// <param name="source"></param>
        public LayerSelectedEventArgs(RoutedEvent routedEvent, object source, LayerSelectionSource selectionSource, FrameLayerType layerType,
            string framingConfigName, string sheathingPanelingConfigName) : base(routedEvent, source)
        {
            this.SelectionSource = selectionSource;
            this.LayerType = layerType;
            this.FramingConfigName = framingConfigName;
            this.SheathingPanelingConfigName = sheathingPanelingConfigName;
        }
    }

    #endregion //LayerSelectedEventArgs
}
