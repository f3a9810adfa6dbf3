/*
 * Reports custom connection configurations whose saved framing types are missing from the current
 * project, and lets the user replace those types. ReplaceTypesInAllCustomConnectionConfigurations
 * scans every configuration when it is built and keeps, for each configuration, the type
 * definitions that were not found. CustomConnectionsMissingTypesRaport turns them into report rows
 * and shows FramingMissingTypesReport. Its fix button opens
 * CustomConnectionReplaceMissingTypesHelper, whose dialog rows call back into the scanner to
 * rewrite type UIDs, and saving goes through each configuration's Persist. The scanner sits in a
 * static field that each rescan replaces, so the fix handler and persistence act on the latest
 * scan.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using EltaTo.CollectionExtensions;
using EltaTo.Common.Model;
using EltaTo.Common.UI;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using static EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes.FixTypes
{
    public class CustomConnectionsMissingTypesRaport
    {
        private FramingMissingTypesReport _view;
        private List<AssemblyErrorLogItemFraming> _vm;

        /// <summary>
        /// Static, so all instances share it; GetVm replaces it on every scan, and the repair
        /// callbacks change the type definitions it holds.
        /// </summary>
        private static ReplaceTypesInAllCustomConnectionConfigurations _collector;

        private UIDocument _uiDoc;
        private string _title;

        /// <summary>
        /// When nothing is missing, only an information message is shown and no report opens;
        /// ShowDialog is modal, so this returns after the report closes.
        /// </summary>
        public Result CheckCustomConnectionTypes(UIDocument uiDoc, string title)
        {
            _title = title;
            _uiDoc = uiDoc;
            _vm = GetVm();
            if (_vm.Count == 0)
            {
                _ = MessageBoxUtilities.ShowMessage1("All configurations are valid", System.Windows.Forms.MessageBoxIcon.Information, true, false);
                return Result.Succeeded;
            }
            _view = GetView(_vm);
            _ = _view.ShowDialog();
            return Result.Succeeded;
        }

        private FramingMissingTypesReport GetView(List<AssemblyErrorLogItemFraming> vm)
        {
            // GetView also runs after each repair or refresh; while the window is still open its
            // data and grouping are reloaded in place rather than a second window being opened.
            if (_view?.IsVisible ?? false)
            {
                _view.InitData("Checking all..", vm);
                _view.InitGrouping();
                _view.Activate();
            }
            else
            {
                _view = new FramingMissingTypesReport(vm, "Checking all..", "LocationOnForm");
                _view.btFixInAllOpeningConfigurations.Visibility = Visibility.Collapsed;
                _view.Width = 750;
                _view.Height = 450;
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(_view, "CustomConnectionsWindowSettings.xml", true, true);
                _view.Title = _title;
            }
            _view.Refresh = RefreshMissingTypes;

            // GetView runs again on every refresh, so earlier click handlers are cleared first;
            // otherwise each refresh would add one more handler and a single click would open the
            // repair dialog several times.
            RemoveRoutedEventHandlers(_view.btFixTypes, ButtonBase.ClickEvent);
            _view.btFixTypes.Click += (s, e) =>
            {
                // _vm and _collector are read when the click happens, so after a refresh the
                // handler works on the newest scan.
                new CustomConnectionReplaceMissingTypesHelper(_uiDoc.Document).PromptToRepair(_vm, _collector);
                // The repair dialog saves only when confirmed, so the rescan here runs without saving.
                _vm = GetVm();
                // Closes the report once every type is resolved; otherwise reloads the open window
                // with the remaining rows.
                if (_vm.Count == 0)
                {
                    _view?.Close();
                }
                else
                {
                    _ = GetView(_vm);
                }
            };

            _view.buttonLoadFamilies.Visibility = Visibility.Collapsed;
            _view.buttonBuildTypes.Visibility = Visibility.Collapsed;
            _view.FrameConfigurationLabel.Visibility = Visibility.Collapsed;
            _view.FrameConfigurationLabelBottom.Visibility = Visibility.Collapsed;
            _view.btFixTypes.Content = FramingLocalizationUtils.GetString("globalCaptionFixReplaceTypes");
            return _view;
        }


        /// <summary>
        /// UIElement has no public way to list its handlers, so the non-public EventHandlersStore
        /// is read through reflection and each handler registered for routedEvent is removed. An
        /// element with no handlers has a null store and is left as it is; any failure in the
        /// reflection is swallowed.
        /// </summary>
        public static void RemoveRoutedEventHandlers(UIElement element, RoutedEvent routedEvent)
        {
            try
            {
                object eventHandlerStore = typeof(UIElement)
                    .GetProperty("EventHandlersStore", BindingFlags.Instance | BindingFlags.NonPublic)
                    .GetValue(element, null);

                if (eventHandlerStore == null)
                    return;

                RoutedEventHandlerInfo[] routedEventHandlers = (RoutedEventHandlerInfo[])
                    eventHandlerStore.GetType()
                        .GetMethod("GetRoutedEventHandlers", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                        .Invoke(eventHandlerStore, new object[] { routedEvent });

                foreach (RoutedEventHandlerInfo routedEventHandler in routedEventHandlers)
                    element.RemoveHandler(routedEvent, routedEventHandler.Handler);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Builds one row per missing type per configuration, so a type missing from three
        /// configurations gives three rows. The static _collector is replaced as a side effect.
        /// </summary>
        private static List<AssemblyErrorLogItemFraming> GetVm()
        {
            List<AssemblyErrorLogItemFraming> vm = [];
            _collector = new ReplaceTypesInAllCustomConnectionConfigurations();
            foreach (CustomConnectionConfigAndMissingTypes c in _collector.AllConfigsWithMissingTypes)
            {
                foreach (var type in c.MissingTypes)
                {
                    // LocationOnForm joins the configuration's folder name with its configuration
                    // name; "LocationOnForm" is also the name passed to the report window when it
                    // is created.
                    vm.Add(new AssemblyErrorLogItemFraming { Message = "'" + type.TypeFamilyName + ": " + type.TypeName + "' " + global::Ac.Mui.Localization.GetString("warningNotFoundInCurrentProject", "not found in current project."), TypeInfo2 = type, LocationOnForm = System.IO.Path.Combine(CustomJoinVmRepository.GetConfigurationFolderName(c.Config.Identity), c.Config.ConfigurationName) });
                }
            }
            return vm;
        }
        public void OnSomeTypesFixed()
        {
            PersistChanges();
        }

        /// <summary>
        /// Saves every configuration in the current scan that had missing types, whether or not any
        /// of its types was replaced.
        /// </summary>
        public void PersistChanges()
        {
            _collector?.AllConfigsWithMissingTypes?.ForEachExt(c => c.Persist());
        }

        /// <summary>
        /// Acts as the report's Refresh callback. It saves the replacements held by the current
        /// collector before GetVm replaces that collector, then closes or reloads the window like
        /// the fix button does.
        /// </summary>
        private void RefreshMissingTypes()
        {
            OnSomeTypesFixed();

            List<AssemblyErrorLogItemFraming> vm = _vm = GetVm();
            if (vm.Count == 0)
            {
                _view?.Close();
            }
            else
            {
                _ = GetView(vm);
            }

        }
    }

    public class CustomConnectionReplaceMissingTypesHelper
    {
        private readonly Autodesk.Revit.DB.Document _doc;
        public CustomConnectionReplaceMissingTypesHelper(Autodesk.Revit.DB.Document doc)
        {
            _doc = doc;
        }
        public void PromptToRepair(List<AssemblyErrorLogItemFraming> items, ReplaceTypesInAllCustomConnectionConfigurations helper)
        {


            // The choices are the current tool's valid types in this document, keyed by element
            // UniqueId and labelled by their key value.
            BeamTypesCahce beamTypes = DefaultSettingsUtilities.InitMaterialClassTypes(_doc);
            List<ElementAndKeyValue> allTypes = beamTypes.GetCurrentToolValidTypes();
            allTypes ??= [];
            // Items are grouped by TypeUID, so UIDs A, A, B give two rows; the A row shows the
            // first A item and gets the second through Skip(1).
            List<IGrouping<string, AssemblyErrorLogItemFraming>> groupedItems = items.GroupBy(missingItem => missingItem.TypeUID).ToList();
            // Entries with blank names are dropped and the rest are sorted by name; the "-1" entry
            // at index 0 is the "select type" placeholder and also the initial selection of every
            // row.
            ObservableCollection<DisplayModel<string>> availableItems = new(allTypes.Select(x => new DisplayModel<string>(x.Element.UniqueId, x.KeyValue.Value, x.Element.UniqueId)).Where(x => !string.IsNullOrWhiteSpace(x.Name)).OrderBy(x => x.Name));
            availableItems.Insert(0, new DisplayModel<string>("-1", FramingLocalizationUtils.GetString("globalCaptionSelectType", ""), "-1"));



            List<MissingItemVM> vmList = [];
            foreach (IGrouping<string, AssemblyErrorLogItemFraming> item in groupedItems)
            {
                AssemblyErrorLogItemFraming missingItem = item.FirstOrDefault();
                // Both callback overloads go to the scanner, so a choice in one row rewrites the
                // matching type definitions in every configuration that has missing types.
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

            reportMissingTypes.labelFramingConfiguration.Content = FramingLocalizationUtils.GetString("globalCaptionFixReplaceTypes");

            // Changes are saved only when the dialog returns true.
            if (reportMissingTypes.ShowDialog() == true)
            {
                helper.PersistChanges();
            }
        }

    }

    public class ReplaceTypesInAllCustomConnectionConfigurations
    {
        public readonly List<SerializedTypeByDepth> _typesFromAllConfigs = [];
        public readonly List<CustomConnectionConfigAndMissingTypes> AllConfigsWithMissingTypes = [];
        private TypesChecker _typeChecker;
        public ReplaceTypesInAllCustomConnectionConfigurations()
        {
            Init();
        }

        private void Init()
        {
            // After CheckTypes has run for a configuration, an item's TypeDefinition reports
            // through FoundInCurrentProject whether that type exists in the project.
            _typeChecker = new TypesChecker(GlobalBeamsCache.LastSeenTypesFilter);
            TemporalyFindTypesByIdCustomConnectionHelper
                .GetAllCustomConnectionConfigs()
                .ForEachExt(CollectMissingTypes);
        }

        private void CollectMissingTypes(CustomJoinVm config)
        {
            TemporalyFindTypesByIdCustomConnectionHelper.CheckTypes(config, _typeChecker);

            // Null items and items without a TypeDefinition are skipped. Only configurations with
            // at least one missing type are kept.
            List<SerializedTypeByDepth> missingTypes = [];
            foreach (ItemInJoinVm item in config.Items)
            {
                SerializedTypeByDepth typeInfo = item?.TypeDefinition;
                if (typeInfo is not null)
                {
                    if (!typeInfo.FoundInCurrentProject)
                    {
                        missingTypes.Add(typeInfo);
                    }
                }
            }

            if (missingTypes.Any())
            {
                AllConfigsWithMissingTypes.Add(new CustomConnectionConfigAndMissingTypes(config, missingTypes));
            }
        }

        /// <summary>
        /// Passes the change to every configuration; an exception from any of them is swallowed and
        /// stops the rest.
        /// </summary>
        public void TypeIsChangingFromTo(string fromUid, string toUid)
        {
            try
            {
                AllConfigsWithMissingTypes
                    .ForEachExt(c => c.TypeIsChangingFromTo(fromUid, toUid));

            }
            catch { }
        }

        public void TypeIsChangingFromTo(SerializedType from, ITypeUIDAndUpdate to)
        {
            try
            {
                AllConfigsWithMissingTypes
                    .ForEachExt(c => c.TypeIsChangingFromTo(from, to));

            }
            catch { }
        }

        public void PersistChanges()
        {
            if (AllConfigsWithMissingTypes == null)
            {
                return;
            }
            AllConfigsWithMissingTypes.ForEachExt(c => c.Persist());
        }
    }

    /// <summary>
    /// MissingTypes holds the same TypeDefinition objects that sit in Config.Items, because
    /// SerializedTypeByDepth is a reference type. Changing them here therefore changes the
    /// configuration that Persist saves.
    /// </summary>
    public class CustomConnectionConfigAndMissingTypes
    {
        public CustomJoinVm Config;
        private bool _someTypesFixed = false;
        public List<SerializedTypeByDepth> MissingTypes = [];

        public CustomConnectionConfigAndMissingTypes(CustomJoinVm config, List<SerializedTypeByDepth> missingTypes)
        {
            Config = config;
            MissingTypes = missingTypes;
        }
        /// <summary>
        /// Each missing type whose UID equals fromUid gets toUid and has its info refreshed from
        /// DocumentStatic.
        /// </summary>
        public void TypeIsChangingFromTo(string fromUid, string toUid)
        {
            MissingTypes.Where(x => x.TypeUID == fromUid).ForEachExt(x =>
            {
                x.TypeUID = toUid;
                x.UpdateTypeInfo(DocumentStatic);
                _someTypesFixed = true;
            });
        }

        /// <summary>
        /// With TEMPORARY_FIND_TYPES_BY_ID the match is on UID. Otherwise it is on family and type
        /// name: from "F: T" rewrites every missing "F: T" entry, whatever its old UID.
        /// </summary>
        public void TypeIsChangingFromTo(SerializedType from, ITypeUIDAndUpdate to)
        {
            try
            {
                if (TEMPORARY_FIND_TYPES_BY_ID)
                {
                    MissingTypes.Where(x => x.TypeUID == from.TypeUID).ForEachExt(x =>
                    {
                        x.TypeUID = to.NewTypeUID;
                        x.UpdateTypeInfo(DocumentStatic);
                        _someTypesFixed = true;
                    });
                }
                else
                {
                    MissingTypes.Where(x => x.TypeFamilyName == from.TypeFamilyName && x.TypeName == from.TypeName).ForEachExt(x =>
                    {
                        x.TypeUID = to.NewTypeUID;
                        x.UpdateTypeInfo(DocumentStatic);
                        _someTypesFixed = true;
                    });
                }

            }
            catch { }
        }

        public void Persist()
        {
            Config?.Persist();
        }
    }
}
