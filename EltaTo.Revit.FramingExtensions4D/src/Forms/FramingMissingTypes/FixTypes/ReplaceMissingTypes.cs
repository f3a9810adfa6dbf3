/*
 * Shows the repair dialog for missing types in an opening configuration or a custom connection.
 * Items with the same UID become one row, and a replacement chosen in the dialog is passed to a
 * ReplaceTypesInConfigurations built for the given opening data or stud block. The changes are
 * saved only when the dialog is confirmed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EltaTo.Common.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using static EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes.FixTypes
{
    public class ReplaceMissingTypes
    {
        private Document _doc;
        public ReplaceMissingTypes(Document doc)
        {
            _doc = doc;
        }
        public void PromptToRepair(List<AssemblyErrorLogItemFraming> items, bool isDetails, FrameConfigurationData openingConfData = null, CustomConnectionBase studBlock = null)
        {

            ReplaceTypesInConfigurations helper = new(openingConfData, studBlock);

            BeamTypesCahce beamTypes = DefaultSettingsUtilities.InitMaterialClassTypes(_doc);
            List<ElementAndKeyValue> allTypes = null;
            // For details, the type cache is built from DocumentStatic rather than _doc and is
            // also stored in the global GlobalDetailsStatic, so other code sees this cache
            // afterwards.
            if (isDetails)
            {
                BeamTypesCahce beamTypesDetails = DefaultSettingsUtilities.InitMaterialClassTypes(DocumentStatic, false);
                GlobalDetailsStatic = beamTypesDetails;
                allTypes = beamTypesDetails.GetCurrentToolValidTypes(isDetails);
            }
            else
            {
                allTypes = beamTypes.GetCurrentToolValidTypes();

            }
            allTypes ??= [];
            // Items with a blank TypeUID are left out before grouping, so they get no row and
            // cannot be replaced here.
            List<IGrouping<string, AssemblyErrorLogItemFraming>> groupedItems = items.Where(x => !string.IsNullOrWhiteSpace(x.TypeUID)).GroupBy(missingItem => missingItem.TypeUID).ToList();
            // Choices are keyed by element UniqueId and sorted by name, with the "-1" placeholder
            // first as the initial selection.
            ObservableCollection<DisplayModel<string>> availableItems = new(allTypes.Select(x => new DisplayModel<string>(x.Element.UniqueId, x.KeyValue.Value, x.Element.UniqueId)).Where(x => !string.IsNullOrWhiteSpace(x.Name)).OrderBy(x => x.Name));
            availableItems.Insert(0, new DisplayModel<string>("-1", FramingLocalizationUtils.GetString("globalCaptionSelectType", ""), "-1"));



            List<MissingItemVM> vmList = [];
            foreach (IGrouping<string, AssemblyErrorLogItemFraming> item in groupedItems)
            {
                AssemblyErrorLogItemFraming missingItem = item.FirstOrDefault();
                vmList.Add(new MissingItemVM(missingItem,
                    missingItem.Name,
                    "-1",
                    item.Skip(1),
                    helper.TypeIsChangingFromTo,
                    helper.TypeIsChangingFromTo)
                {
                    AvailableItems = availableItems
                });
            }
            var vm = new RepairMissingTypesVM
            {
                Items = new ObservableCollection<MissingItemVM>(vmList)
            };

            FramingMissingTypesReportFixTypes reportMissingTypes = new(vm)
            {
                Title = FramingLocalizationUtils.GetString("globalCaptionFixReplaceTypes"),

            };


            // Changes are saved only when the dialog returns true.
            if (reportMissingTypes.ShowDialog() == true)
            {
                helper.PersistChanges();
            }
        }
    }
}
