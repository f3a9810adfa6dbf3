/*
 * Persists the last-used vertical block as an XML file in application data behind a single-item
 * repository interface. Get reads the same file name that Save writes, so it returns whatever the
 * last Save stored.
 */
using EltaTo.CollectionExtensions;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    public class GlobalLastUsedVerticalBlockSettingsProvider : ISingularRepositoryWithMaybe<AdditionalVerticalBlock>
    {
        const string _fileName = "LastUsedVerticalBlockSettings.xml";
        public Maybe<AdditionalVerticalBlock> Get()
        {
            return
                Maybe<AdditionalVerticalBlock>.Some(AppDomainUtils.ApplicationData.DeserializeXml(typeof(AdditionalVerticalBlock),
                        _fileName)
                    as AdditionalVerticalBlock);
        }

        public void Save(AdditionalVerticalBlock item)
        {
            AppDomainUtils.ApplicationData.SerializeXml(item, _fileName);
        }
    }
}
