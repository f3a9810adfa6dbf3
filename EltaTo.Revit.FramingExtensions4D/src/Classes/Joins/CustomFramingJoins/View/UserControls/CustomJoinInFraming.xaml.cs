/*
 * Edits a custom framing connection and keeps its join preview up to date. When the control loads,
 * or after a layout is confirmed in the copy-layout dialog, ApplyLayout takes the DataContext as
 * the connection and may copy configuration from the chosen layout. It then rebuilds the preview
 * data and re-attaches the change handlers. A change on the connection definition rebuilds the
 * preview. A Position change on an item or on the Items collection makes every other item re-raise
 * AllignType. Both handlers are built once in the constructor, so removing and re-adding them on
 * each ApplyLayout reuses the same delegate instances.
 */
using EltaTo.DataAnalytics;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using Prism.Mvvm;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using EltaTo.Wpf.Extensions.EventsHandlers;
using EltaTo.Revit.Extentions;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.FramingJoins;
using Ac.Products;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    public partial class CustomJoinInFraming : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field. ApplyLayout also fills it straight from DataContext, not only through the
        /// property setter.
        /// </summary>
        private CustomConnectionBase _customConnectionWithTypes;
        // One weak handler of each kind, made once, so that the one added can be taken off again.
        private readonly PropertyChangedEventHandler _onCustomConnectionChangedWeak;
        private readonly PropertyChangedEventHandler _isPossitionsValidWeak;

        public CustomJoinInFraming()
        {
            InitializeComponent();
            _onCustomConnectionChangedWeak = EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(OnCustomConnectionChanged, null);
            _isPossitionsValidWeak = EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(IsPossitionsValid, null);
        }

        /// <summary>
        /// Setting this raises PropertyChanged so bindings on the control re-read the connection.
        /// </summary>
        public CustomConnectionBase CustomConnectionWithTypes
        {
            get { return _customConnectionWithTypes; }
            set
            {
                _customConnectionWithTypes = value;
                OnPropertyChanged(nameof(CustomConnectionWithTypes));
            }
        }

        /// <summary>
        /// Sets the loading row's header to its 1-based number, then renumbers every generated row,
        /// because inserting or removing a row shifts the others. ContainerFromIndex gives null for
        /// rows not yet generated, and those are skipped. For example, row index 2 shows "3".
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();
            try
            {
                for (int i = 0; i < dg.Items.Count; i++)
                {
                    DataGridRow row = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(i);
                    if (row is not null)
                    {
                        row.Header = (row.GetIndex() + 1).ToString();
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Called with null on load and with the dialog's choice after a copy. Each time it
        /// re-reads DataContext, so a replaced connection gets wired up.
        /// </summary>
        private void ApplyLayout(CustomConnectionBaseBase selectedLayout)
        {
            try
            {
                _customConnectionWithTypes = DataContext as CustomConnectionBase;
                OnPropertyChanged(nameof(CustomConnectionWithTypes));

                // A null layout, or one whose GUID is "-1", leaves the current configuration as it
                // is.
                if (selectedLayout is not null && selectedLayout.GUID != "-1")
                {
                    CustomConnectionWithTypes.AssignConfigurationFromDatabase(selectedLayout, CustomConnectionWithTypes?.Definition?._eventAggregator);
                }

                // The preview is rebuilt before handlers are wired, so the configuration copied
                // above is shown even though it raises no handled event.
                GeneratePreviewData();

                if (_customConnectionWithTypes is not null)
                {
                    // Removing every handler before adding it again keeps repeated calls from
                    // stacking duplicate subscriptions on the same definition and items.
                    _customConnectionWithTypes.Definition.PropertyChanged -= _onCustomConnectionChangedWeak;
                    foreach (CustomJoinItemWithType item in _customConnectionWithTypes.Definition.Items)
                    {
                        item.JoinItemDefinition.PropertyChanged -= _isPossitionsValidWeak;
                    }

                    _customConnectionWithTypes.Definition.Items.PropertyChanged -= _isPossitionsValidWeak;
                    _customConnectionWithTypes.Definition.PropertyChanged += _onCustomConnectionChangedWeak;
                    foreach (CustomJoinItemWithType item in _customConnectionWithTypes.Definition.Items)
                    {
                        item.JoinItemDefinition.PropertyChanged += _isPossitionsValidWeak;
                    }

                    _customConnectionWithTypes.Definition.Items.PropertyChanged += _isPossitionsValidWeak;
                }
            }
            catch
            {
                // ignored
            }
        }

        #region Depenecies

        /// <summary>
        /// Any definition change runs the Position check, then rebuilds the preview, in that order.
        /// </summary>
        private void OnCustomConnectionChanged(object? sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            IsPossitionsValid(sender, propertyChangedEventArgs);

            GeneratePreviewData();
        }

        /// <summary>
        /// Only Position changes matter here. Every item other than the sender re-raises
        /// AllignType, so anything bound to it on those items is re-read. The sender is compared by
        /// reference, so when the Items collection raises the event, no item is skipped.
        /// </summary>
        private void IsPossitionsValid(object? sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            try
            {
                if (propertyChangedEventArgs.PropertyName != "Position")
                {
                    return;
                }

                CustomConnectionBaseBase customConnectionWithTypes = CustomConnectionWithTypes.Definition;
                if (customConnectionWithTypes is not null)
                {
                    var item = sender as ItemInJoinVm;
                    for (int i = 0; i < customConnectionWithTypes.Items.Count; i++)
                    {
                        ItemInJoinVm currentItem = customConnectionWithTypes.Items[i].JoinItemDefinition;

                        // Skip the current item that triggered the event
                        if ((object)item == (object)currentItem)
                        {
                            continue;
                        }

                        currentItem.OnPropertyChanged("AllignType");
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Rebuilds preview data from the current definition and hands it, with the join identity,
        /// to the preview control.
        /// </summary>
        private void GeneratePreviewData()
        {
            // Clearing to null first means the property always passes through a different value
            // before the new configuration is assigned.
            CustomConnectionWithTypes.UiData.PreviewData = null;
            CustomConnectionWithTypes.UiData.PreviewData = CustomConnectionToConnectionWithTypesConverter.ConvertToTypeConfiguration(CustomConnectionWithTypes.Definition);

            OnPropertyChanged(nameof(CustomConnectionWithTypes));

            try
            {
                // JoinType is set before DataContext because PreviewJoins redraws on DataContext
                // change and reads JoinType while drawing.
                joinPreviewControl.JoinType = CustomConnectionWithTypes.UiData.Identity;
                joinPreviewControl.DataContext = CustomConnectionWithTypes.UiData.PreviewData;
            }
            catch
            {
                // ignored
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion Depenecies

        #region Sources

        private void HelixToolkitLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void HelixSourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
        }

        #endregion Sources

        #region Buttons

        /// <summary>
        /// Opens the copy dialog on the same connection object. The chosen layout is applied only
        /// when the dialog returns true.
        /// </summary>
        private void OpenCopyLayoutWindow(object sender, RoutedEventArgs e)
        {
            var copyLayoutWindow = new CopyLayout()
            {
                DataContext = _customConnectionWithTypes
            };
            DataAnalytics.GoogleAnalytics.Ga4TrackerHelper.AttachGATrakcingToWindow(copyLayoutWindow, false);
            if (copyLayoutWindow.ShowDialog() == true)
            {
                ApplyLayout(copyLayoutWindow.SelectedLayout);
            }
        }

        #endregion Buttons

        /// <summary>
        /// The first ApplyLayout happens on Loaded, when DataContext is already available.
        /// </summary>
        private void CustomJoinInFramingControlLoaded(object sender, RoutedEventArgs e)
        {
            ApplyLayout(null);
        }
    }
}
