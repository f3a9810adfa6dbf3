/*
 * Wraps a serializable join configuration, held in Definition, together with UI-only state (UI
 * data, preview image, combo box view model, symbolic opening preview manager) that XML
 * serialization skips. A database configuration is converted into a typed definition and wired so
 * its configuration-list callback notifies the UI data. UpdateFromDatabase repeats that wiring
 * only when this connection is linked to a configuration with the same name and folder. Helper
 * queries read beam counts, spacing and rotation from the definition's items, and GetBox hands
 * this connection to a block analyzer to compute an oriented box.
 */
using System.Linq;
using System.Xml.Serialization;
using EltaTo.CollectionExtensions;
using EltaTo.CommonControls.UI.ItemsSelection;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.SymbolicFamily;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.ImagePreview;
using Autodesk.Revit.DB;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public class CustomConnectionBase : BindableBase
    {
        #region PropertiesFromDatabase

        private CustomConnectionBaseBase _definition = new CustomConnectionBaseBase();

        /// <summary>
        /// Static and not readonly; CreateSingleItemCustomConnection uses it as the configuration
        /// name of the connections it builds.
        /// </summary>
        public static string EmptyConfigurationName = "Default Configuration";
        #endregion

        private SymbolicOpeningPreviewManager _symbolicOpeningPreviewManager;
        private CustomConnectionBaseUiData _uiData = new CustomConnectionBaseUiData();

        private PreviewImageVm _previewImageVm;
        #region PropertyChanged
        public CustomConnectionBaseBase Definition
        {
            get => _definition;
            set => SetProperty(ref _definition, value);
        }

        [XmlIgnore]
        public CustomConnectionBaseUiData UiData
        {
            get => _uiData;
            set => SetProperty(ref _uiData, value);
        }

        [XmlIgnore]
        public PreviewImageVm PreviewImageVm
        {
            // The getter does not return the backing field directly; it passes the field, the
            // current definition and a callback to PreviewImageVm.Factory, and the callback raises
            // PropertyChanged for this property.
            get => GetPreviewImage();
            set => SetProperty(ref _previewImageVm, value);
        }

        PreviewImageVm GetPreviewImage()
        {
            return PreviewImageVm.Factory(_definition, _previewImageVm, PreviewImageVmChanged);
            void PreviewImageVmChanged() => OnPropertyChanged(nameof(PreviewImageVm));

        }




        private ComboBoxRevitVM _comboBoxRevitVmDataContext = new ComboBoxRevitVM();

        [XmlIgnore]
        public ComboBoxRevitVM ComboBoxRevitVMDataContext
        {
            get => _comboBoxRevitVmDataContext;
            set => SetProperty(ref _comboBoxRevitVmDataContext, value);
        }
        #endregion

        [XmlIgnore]
        public SymbolicOpeningPreviewManager SymbolicOpeningPreviewManager
        {
            get => _symbolicOpeningPreviewManager;
            set => SetProperty(ref _symbolicOpeningPreviewManager, value);
        }

        public void AssignConfigurationFromDatabase(CustomConnectionBaseBase
            selectedConfig, IEventAggregator eventAggregator)
        {
            // The converter receives the selected configuration, the current definition and this
            // owner; its result replaces Definition through SetProperty, which raises change
            // notification.
            Definition = CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(selectedConfig, this.Definition, this);
            // Set after the conversion so the callback belongs to the new definition; it raises
            // change notification for AllAvailableConfigurations on the UI data.
            Definition.RaiseConfigurationListChangedEvent =
                new WeakAction(() => UiData.OnPropertyChanged(nameof(CustomConnectionBaseUiData.AllAvailableConfigurations)), false);
            // May be null, since UpdateFromDatabase calls this method with a null aggregator.
            Definition._eventAggregator = eventAggregator;
        }
        

        public bool UpdateFromDatabase(CustomConnectionBaseBase customJoinConfig)
        {
            if (customJoinConfig == null)
            {
                return false;
            }
            bool hasBeenUpdated = false;
            // All three must hold: linking is enabled, the names match and both identities map to
            // the same folder name; a configuration with the same name in another folder is
            // skipped.
            if (Definition.LinkWithConfiguration &&
                customJoinConfig.ConfigurationName == Definition.ConfigurationName &&
                CustomJoinVmRepository.GetConfigurationFolderName(customJoinConfig.Identity) ==
                CustomJoinVmRepository.GetConfigurationFolderName(Definition.Identity))

            {
                // Assigns the result of ObjectCopier.CloneXML rather than the argument itself, and
                // passes null, which replaces the event aggregator set earlier.
                AssignConfigurationFromDatabase(Utils.ObjectCopier.CloneXML(customJoinConfig),
                    null);
                hasBeenUpdated = true;
            }

            return hasBeenUpdated;

        }

        public void NullifyBeamCount()
        {
            // Exceptions thrown while resetting counts are caught and ignored, so the method
            // always returns normally.
            try
            {
                Definition.Items.ForEachExt(x =>
                {
                    x.JoinItemDefinition.Count = 0;
                });

            }
            catch
            {
            }

        }


        public double GetFirstItemSpacing()
        {
            var first = Definition?.Items?.FirstOrDefault();
            // Spacing is returned only when the first item has a positive count; a null
            // definition, item list or first item, or a count of 0, gives 0, so a first item with
            // count 0 and spacing 600 returns 0.
            if (first?.JoinItemDefinition?.Count > 0)
            {
                return first.JoinItemDefinition.Spacing;
            }
            return 0;
        }


        public bool IsLastItemRotate90()
        {
            // Checks the last item with a positive count, not the last item overall; with no such
            // item the comparison with true gives false.
            return Definition?.Items?.LastOrDefault(x => x.JoinItemDefinition.Count > 0)?.JoinItemDefinition?.Rotate90 == true;
        }



        public static CustomConnectionBase CreateSingleItemCustomConnection(CommonTypeInfoBase type)
        {
            var kvp = new CustomConnectionBase();
            kvp.Definition.ConfigurationName = EmptyConfigurationName;
            // Adds one item with count 1, standard position and depth by layer, setting the type
            // on both the wrapper and its join item definition.
            kvp.Definition.Items.Add(new CustomJoinItemWithType()
            {
                TypeDefinition = new SerializedTypeByDepth(type),
                JoinItemDefinition = new ItemInJoinVm()
                {
                    Count = 1, Position = JoinItemPossition.Standart, DepthByLayer = true,
                    TypeDefinition = new SerializedTypeByDepth(type)
                }
            });
            return kvp;
        }

        public bool HasDefinedBeams()
        {
            // A null Definition makes the lifted comparison false.
            return Definition?.GetTotalBeamCount() > 0;
        }

        public OrientedXYZBox GetBox(TotalFrame frame,
            Document doc, XYZ blockOrigin)
        {
            // A new analyzer is built on every call, so no box is cached between calls.
            BlockAnalyzer analyzer = new BlockAnalyzer(this,
                frame, doc);
            return analyzer.GetBox(blockOrigin);
        }
    }
}
