/*
 * Persists one auto-placement support settings object as XML under a fixed file name; Get reads it
 * back and Save writes it.
 */
using EltaTo.Wpf.Preload;
using EltaTo.Common;
using EltaTo.CollectionExtensions;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.Model
{
    public class AutoPlaceFrameSupportSettingsRepository : ISingularRepositoryWithMaybe<AutoPlaceFrameSupportSettings>
    {
        /// <summary>
        /// Get and Save share this name, so both work on the same file.
        /// </summary>
        const string FileName = "AutoPlaceFrameSupportSettings.xml";
        /// <summary>
        /// Never empty: a missing or unreadable file yields default settings wrapped in Some.
        /// </summary>
        public Maybe<AutoPlaceFrameSupportSettings> Get()
        {
            // Because of the as cast and ??, a deserialized object of any other type also falls
            // back to new default settings.
            return
                Maybe<AutoPlaceFrameSupportSettings>.Some(
                    AppDomainUtils.ApplicationData.DeserializeXml(typeof(AutoPlaceFrameSupportSettings),
                        FileName) as AutoPlaceFrameSupportSettings ?? new AutoPlaceFrameSupportSettings());
        }

        public void Save(AutoPlaceFrameSupportSettings model)
        {
            AppDomainUtils.ApplicationData.SerializeXml(model, FileName);
        }
    }
}
