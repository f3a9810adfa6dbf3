/*
 * Holds the two user filter flags for the smart details tree and broadcasts every change. Each
 * setter first updates its field through SetProperty and then publishes
 * FilterSmartDetailsTreeViewModelChangedEvent with this instance as the payload. Publishing only
 * works after SetEventAgregator has supplied an aggregator. Until then, changes are silent.
 * HideLineBasedVisibility is derived from the global tool type on every read and is never stored.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.Enums;
using Prism.Events;
using System.Xml.Serialization;
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    /// <summary>
    /// ViewModel holding the filter settings of the smart details tree.
    /// </summary>
    public class FilterSmartDetailsTreeViewModel : BindableBase
    {
        private bool _hideLineBased;
        private bool _showOnlyNodesWithInsertDetails;
        private IEventAggregator _eventAggregator;


        /// <summary>
        /// Hide Line Based
        /// </summary>
        public bool HideLineBased
        {
            get => _hideLineBased;
            set
            {
                SetProperty(ref _hideLineBased, value);
                // Called whether or not SetProperty actually changed the field, so subscribers
                // also hear about assignments of the same value.
                AnyPropertyChanged();
            }
        }

        /// <summary>
        /// Show only nodes with InsertDetails
        /// </summary>
        public bool ShowOnlyNodesWithInsertDetails
        {
            get => _showOnlyNodesWithInsertDetails;
            set
            {
                SetProperty(ref _showOnlyNodesWithInsertDetails, value);
                AnyPropertyChanged();
            }
        }

        /// <summary>
        /// Excluded from the XML written by the repository, because the value is recomputed from
        /// the global tool type on every read.
        /// </summary>
        [XmlIgnore]
        public Visibility HideLineBasedVisibility
        {
            get
            {
                if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// A public parameterless constructor is required by XmlSerializer, which the repository
        /// uses to rebuild this object.
        /// </summary>
        public FilterSmartDetailsTreeViewModel()
        {
        }

        public void SetEventAgregator(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        private void AnyPropertyChanged()
        {
            // The null-conditional call means no event is published before SetEventAgregator runs.
            // This includes the setter calls made while XML deserialization fills in a loaded
            // instance.
            _eventAggregator?.GetEvent<FilterSmartDetailsTreeViewModelChangedEvent>().Publish(this);
        }
    }
}
