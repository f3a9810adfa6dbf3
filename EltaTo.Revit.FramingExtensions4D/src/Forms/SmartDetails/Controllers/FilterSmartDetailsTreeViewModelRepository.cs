/*
 * Persists filter settings as an XML file in application data and reads them back. Get always
 * wraps a usable instance: when deserialization gives null or an object of another type, a default
 * instance is returned instead. Any instance returned by Get has no aggregator yet.
 */
using EltaTo.CollectionExtensions;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    /// <summary>
    /// Repository for storing and retrieving filter settings
    /// </summary>
    public class FilterSmartDetailsTreeViewModelRepository : ISingularRepositoryWithMaybe<FilterSmartDetailsTreeViewModel>
    {
        /// <summary>
        /// Get and Save share this name, so changing it stops earlier saved settings from being
        /// found.
        /// </summary>
        private const string FileName = "FilterTreeViewSettings.xml";

        public Maybe<FilterSmartDetailsTreeViewModel> Get() =>
            Maybe<FilterSmartDetailsTreeViewModel>.Some(AppDomainUtils.ApplicationData.DeserializeXml(typeof(FilterSmartDetailsTreeViewModel), FileName) as FilterSmartDetailsTreeViewModel ?? new FilterSmartDetailsTreeViewModel());

        public void Save(FilterSmartDetailsTreeViewModel model)
        {
            AppDomainUtils.ApplicationData.SerializeXml(model, FileName);
        }
    }
}
