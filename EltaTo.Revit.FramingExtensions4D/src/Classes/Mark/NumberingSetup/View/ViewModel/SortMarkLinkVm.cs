/*
 * Backs the Sort Mark link section of the numbering setup view. It publishes
 * SortMarkConfigurationsPathChangedEvent whenever the location type is set or the first link
 * item's Item changes. The auto-detect command writes a found path into that first item and raises
 * its change by hand, which leads to the same event. In the other direction, it listens for found
 * and none-found events to hide or show a not-found notice.
 */
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using EltaTo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Prism.Events;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel
{
    public class SortMarkLinkVm : BindableBase
    {
        private SortMarkLink _model;

        private readonly Document _doc;
        private readonly IEventAggregator _eventAggregator;

        public SortMarkLink Model { get => _model; set => _model = value; }
        
        public SortMarkConfigurationsLocation ConfigurationLocationType
        {
            get => _model.ConfigurationLocationType;
            // Publishes on every assignment, even of the same value, and does so before the
            // property change notification.
            set
            {
                _model.ConfigurationLocationType = value;
                _eventAggregator.GetEvent<SortMarkConfigurationsPathChangedEvent>().Publish();
                OnPropertyChanged(nameof(ConfigurationLocationType));
            }
        }

        /// <summary>
        /// Computed by the model on each read; this class raises no change notification for it.
        /// </summary>
        public string UserSortMarkConfigurationPath => _model.GetUserSortMarkPath();

        private RelayCommand _tryToAutoDetectSortMarkCommand;
        public RelayCommand TryToAutoDetectSortMarkCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                _tryToAutoDetectSortMarkCommand ??= new RelayCommand(x =>
                {
                    if (NumberingSetupConfiguration.AutoDetectSortMarkPath(out string path))
                    {
                        // Requires at least one link item; with an empty list FirstOrDefault
                        // returns null and this line throws. Raising "Item" triggers
                        // LinkToSortMarkChanged, which publishes the path changed event.
                        _model.Items.FirstOrDefault().Item = path;
                        _model.Items.FirstOrDefault().OnPropertyChanged("Item");
                    }
                    else
                    {
                        // Also reached when only the fallback Common folder exists, because
                        // AutoDetectSortMarkPath returns false in that case.
                        MessageBoxUtilities.ShowMessage1($"Sort Mark tool not found.", System.Windows.Forms.MessageBoxIcon.Warning, spaceBefore: true);
                    }
                });
                return _tryToAutoDetectSortMarkCommand;
            }
        }

        /// <summary>
        /// Stays hidden until a none-found event arrives.
        /// </summary>
        private Visibility _sortMarkConfigsNotFoundVisibility = Visibility.Collapsed;

        public SortMarkLinkVm(SortMarkLink model, IEventAggregator eventAggregator) : base()
        {
            _eventAggregator = eventAggregator;
            _model = model;

            // Only the first link item is observed, so the model must contain one at construction.
            _model.Items.FirstOrDefault().PropertyChanged += LinkToSortMarkChanged;
            // Unsubscribing first keeps each handler registered only once for this instance.
            _eventAggregator.GetEvent<SortMarkConfigurationsSomeConfigurationsFoundEvent>().Unsubscribe(SortMarkConfigurationsSomeConfigurationsFound);
            _eventAggregator.GetEvent<SortMarkConfigurationsSomeConfigurationsFoundEvent>().Subscribe(SortMarkConfigurationsSomeConfigurationsFound);
            _eventAggregator.GetEvent<SortMarkConfigurationsNoneConfigurationsFoundEvent>().Unsubscribe(SortMarkConfigurationsNoneConfigurationsFound);
            _eventAggregator.GetEvent<SortMarkConfigurationsNoneConfigurationsFoundEvent>().Subscribe(SortMarkConfigurationsNoneConfigurationsFound);
        }

        private void LinkToSortMarkChanged(object o, PropertyChangedEventArgs e)
        {
            // Reacts only to changes of Item, the stored folder path.
            if (e.PropertyName == "Item")
            {
                _eventAggregator.GetEvent<SortMarkConfigurationsPathChangedEvent>().Publish();
            }
        }

        public void SortMarkConfigurationsSomeConfigurationsFound()
        {
            SortMarkConfigsNotFoundVisibility = Visibility.Collapsed;
        }

        public void SortMarkConfigurationsNoneConfigurationsFound()
        {
            SortMarkConfigsNotFoundVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Changed only by the two event handlers above; SetProperty notifies bound views.
        /// </summary>
        public Visibility SortMarkConfigsNotFoundVisibility { get => _sortMarkConfigsNotFoundVisibility; set => SetProperty(ref _sortMarkConfigsNotFoundVisibility, value); }
    }
}
