/*
 * Holds the dimensioning configuration chosen for an item as a GUID and name pair, with "-1"
 * meaning none, and builds the list of available configurations for a document. A global setting
 * decides whether that list comes from the document's smart dimension repository or from the smart
 * assemblies cache, and both paths add the none entry and sort by name. Once a list is attached,
 * reading the selection falls back to none when the stored GUID is no longer offered.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using System.Xml.Serialization;
using EltaTo.Utilities;
using EltaTo.ElementUtils;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Forms;
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using EltaTo.Revit.FramingExtensions4D.Classes.Dimensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class DimensioningConfigItem

   
    {
        /////////////////////////////////////////////////

     private GuidAndName _dimensioningGuid = new GuidAndName("-1", Localization.GetString("globalListItemNone", "-- None --"));

        private List<GuidAndName> _allTeplates;


        /////////////////////////////////////////////////

        public DimensioningConfigItem() { }

        /////////////////////////////////////////////////

        public GuidAndName DimensioningGUID { get {
                // The check runs only when a non-empty list is attached, so a value just read from
                // XML survives until templates are set. Example: stored GUID "abc" and a list
                // holding "-1" and "def" give no match, so the field is reset to none and keeps
                // that value.
                if (AllTemplates != null && AllTemplates.Count > 0 && !AllTemplates.Any(x => x.GUID == _dimensioningGuid.GUID))
                {
                    _dimensioningGuid = new GuidAndName("-1", Localization.GetString("globalListItemNone", "-- None --"));
                }
                return _dimensioningGuid;
            } set => _dimensioningGuid = value; }


        [XmlIgnore]
        public List<GuidAndName> AllTemplates { get => _allTeplates; set => _allTeplates = value; }

        /////////////////////////////////////////////////

        public void SetAllTemplates(List<GuidAndName> allTemplates)
        {
            // Only attaches the choices; the selection is checked against them lazily in the
            // DimensioningGUID getter.
            _allTeplates = allTemplates;
        }

        public static List<GuidAndName> GetAllDimensioningConfigs(Document doc)
        {

            List<GuidAndName> templates = new List<GuidAndName>();
            try
            {
                // Repository entries take their GUID from the configuration ID and their name from
                // Name, while the cache path uses GUID and ConfigurationName.
                if (GLOBAL_SETTINGS.UseFramingDimensioningSystem)
                {
                    SmartDimensionConfigurationRepository repo = SmartDimensionConfigurationRepository.GetRepository(doc);
                    templates.Add(new GuidAndName("-1", Localization.GetString("globalListItemNone", "-- None --")));
                    templates.AddRange(repo.Get().Select(x => new GuidAndName(x.ID.ToString(), x.Name)));
                    templates = templates.OrderBy(x => x.Name).ToList();

                }
                else
                {
                    SmartAssembliesCache.GetAllDimensioningConfigsFull().ForEach(x =>
                    {
                        templates.Add(new GuidAndName(x.GUID, x.ConfigurationName));

                    });

                    templates.Add(new GuidAndName("-1", Localization.GetString("globalListItemNone", "-- None --")));
                    templates = templates.OrderBy(x => x.Name).ToList();
                }
            }
            catch { }

            // After any failure the entries built so far are returned, possibly unsorted or empty,
            // so the list can lack the none entry.
            return templates;

        }

    }

}
