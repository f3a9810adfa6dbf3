using System.Windows.Controls;
using System.Windows.Data;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    /// <summary>
    /// Lists the configurations of a window under the categories of their hosts. While details are
    /// updated only the configurations of the category being updated are offered.
    /// </summary>
    public class SmartDetailsConfigurationGroupingByCategoryManager
    {
        private readonly ComboBox _cbConfigs;
        private readonly bool _isUpdate;
        private string _categoryName;

        public SmartDetailsConfigurationGroupingByCategoryManager(Grid gridForCustomControls, ComboBox cbConfigs, bool isUpdate, IEventAggregator eventAggregator)
        {
            _cbConfigs = cbConfigs;
            _isUpdate = isUpdate;
            // The window fills the list anew when its category changes.
            eventAggregator.GetEvent<SmartDetailsConfgurationViewCurrentCategoryChangedEvent>().Subscribe(Group);
        }

        /// <summary>
        /// Starts on the category of the element's configuration, else on that of the folder stored
        /// as default.
        /// </summary>
        public void Init(string categoryFolderName, SmartDetailsConfiguration externalConfigFromElement)
        {
            _categoryName = externalConfigFromElement?.ElementCategory
                            ?? SmartDetailsGlobalSettings.ConvertFromRepositoryFolderNameToCategoryDisplayName(categoryFolderName);
            Group();
        }

        private void Group()
        {
            if (_cbConfigs.ItemsSource == null)
            {
                return;
            }
            var view = CollectionViewSource.GetDefaultView(_cbConfigs.ItemsSource);
            if (view.GroupDescriptions.Count == 0)
            {
                view.GroupDescriptions.Add(new PropertyGroupDescription(nameof(SmartDetailsConfiguration.ElementCategory)));
            }
            if (_isUpdate && !string.IsNullOrEmpty(_categoryName))
            {
                view.Filter = item => (item as SmartDetailsConfiguration)?.ElementCategory == _categoryName;
            }
        }
    }
}
