/*
 * Builds the list of custom join configurations shown for selection, marking each one as valid or
 * not by whether its member types exist in the current project. The configuration list is rebuilt
 * on every read of AllAvailableConfigurations, using the repository chosen by Identity. This means
 * Identity must be set before the list is read. Only PreviewData raises a change notification when
 * assigned.
 */
using Ac.Mui;
using EltaTo.Repository.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public class CustomConnectionBaseUiData : INotifyPropertyChanged
    {
        private CustomJoinVm _previewData;
        /// <summary>
        /// Scratch collection that each read of AllAvailableConfigurations fills from scratch. It
        /// only replaces the returned list once the whole loop has finished.
        /// </summary>
        [XmlIgnore] private ObservableCollectionEx<CustomConnectionBaseBase> AllAvailableConfigurationsStatic;
        private List<ElementExtentions.StorageClasses.KeyValue> _allAvailableTypes = new List<ElementExtentions.StorageClasses.KeyValue>();
        private ObservableCollectionEx<CustomConnectionBaseBase> _allAvailableConfigurations = new ObservableCollectionEx<CustomConnectionBaseBase>();
        /// <summary>
        /// The default identity is an L wall join, using the wood-tool flag from global state and
        /// the repository's none-configuration type.
        /// </summary>
        private CustomJoinTypeIdentity _identity = new CustomJoinTypeIdentity(FramingJoins.JoinTypes.WallJoinType.L, GLOBAL_STATE.IsWoodTool(), CustomJoinVmRepository.GetNoneConfigurationType());
        [XmlIgnore]
        public CustomJoinVm PreviewData {
            get { return _previewData; }
            set
            {
                _previewData = value;
                OnPropertyChanged("PreviewData");
            }
        }
        [XmlIgnore]
        public List<ElementExtentions.StorageClasses.KeyValue> AllAvailableTypes { get { return _allAvailableTypes; } set { _allAvailableTypes = value; } }
        [XmlIgnore]
        public ObservableCollectionEx<CustomConnectionBaseBase> AllAvailableConfigurations
        {
            get
            {
                try
                {
                    AllAvailableConfigurationsStatic = new ObservableCollectionEx<CustomConnectionBaseBase>();
                    var j = CustomJoinVmRepository.GetCustomJoinRepository(Identity);

                    TypesChecker typesChecker = null;

                    // The type check is skipped (typesChecker stays null) when the global beams
                    // cache or its last-seen types filter is missing.
                    if (GLOBAL_SETTINGS.GlobalBeamsCache?.LastSeenTypesFilter != null)
                    {
                        typesChecker = new TypesChecker(GLOBAL_SETTINGS.GlobalBeamsCache.LastSeenTypesFilter);
                    }

                    foreach (DeserializedObjectFromFile<CustomJoinVm> c in j.Configurations)
                    {
                        // Computed before the validity test below. This is because the All call
                        // would dereference a null TypeDefinition.
                        bool containsNulls = c.Item.Items.Any(x => x.TypeDefinition == null);
                        // The checker is invoked once per structural material type value. Its
                        // return value is not used here.
                        foreach (StructuralMaterialType i in System.Enum.GetValues(typeof(StructuralMaterialType)))
                        {
                            typesChecker?.IsAllLayeredTypesValid(c.Item.Items, GLOBAL_SETTINGS.GlobalBeamsCache, i);
                        }

                        CustomConnectionBaseBase customJoinWithTypes = CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(c.Item, null);
                        // Valid when any item has no type definition, or when every item's type
                        // was found. For example, a config with one null type and one missing type
                        // counts as valid. The `||` short-circuit keeps All from running on the
                        // null entry.
                        customJoinWithTypes.IsConfigurationTypesValid = containsNulls || c.Item.Items.All(x => x.TypeDefinition.FoundInCurrentProject);
                        customJoinWithTypes.IsConfigurationTypesValidTooltip = GetTooltip(c.Item);
                        AllAvailableConfigurationsStatic.Add(customJoinWithTypes);
                    }

                    // On an exception anywhere above, this assignment is skipped and the
                    // previously built list is returned unchanged.
                    _allAvailableConfigurations = AllAvailableConfigurationsStatic;
                }
                catch
                {
                }
                return _allAvailableConfigurations;
            }
        }

        /// <summary>
        /// Writes one line per item whose type is defined but not in the project, as "'Family:
        /// Type' &lt;localized warning&gt;". Two missing types give two lines. The result is empty
        /// for a null join, null items or no missing types.
        /// </summary>
        private string GetTooltip(CustomJoinVm customJoinVm)
        {
            string s = "";
            if (customJoinVm != null && customJoinVm.Items != null)
            {
                foreach (var item in customJoinVm.Items.Where(x => x.TypeDefinition != null && !x.TypeDefinition.FoundInCurrentProject))
                {
                    s = s + "'" + item.TypeDefinition.TypeFamilyName + ": " + item.TypeDefinition.TypeName + "' " + Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.") + "\n";
                }
            }

            return s;
        }

        /// <summary>
        /// Plain setter with no notification. A new value only takes effect on the next read of
        /// AllAvailableConfigurations.
        /// </summary>
        public CustomJoinTypeIdentity Identity { get { return _identity; } set { _identity = value; } }


        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
