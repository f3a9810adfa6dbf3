/*
 * Wraps a CncNailingConfigItem so a WPF view can bind to and edit one nailing offset setting, with
 * one value for each of three layers. Every layer property reads and writes straight through to
 * NailingConfig, the only public member without XmlIgnore. Each layer's DoubleOrString property
 * lets one bound cell hold either a number or a NailingLinePosition. The three filter commands
 * share one NailersFilteringVM: each loads its layer's rules into it, shows a modal filter window
 * and writes the converted rules back when the user confirms. Static factories build the default
 * item for each offset type.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using Ac.Mui;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Common.Filtering.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.ExportConfig;
using EltaTo.Revit.FramingExtensions4D.Forms.Converters;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SheatingNailingConfigItem : BindableBase
    {
        #region Base
        /// <summary>
        /// Basic properties
        /// </summary>
        private CncNailingConfigItem _nailingConfig = null;

        /// <summary>
        /// All the XmlIgnore layer properties below read and write through this object, so it must
        /// be assigned before any of them is used.
        /// </summary>
        public CncNailingConfigItem NailingConfig
        {
            get => _nailingConfig;
            set => _nailingConfig = value;
        }

        /// <summary>
        /// Forwards to NailingConfig and is XmlIgnore, so the value is written once, inside
        /// NailingConfig, when this item is serialized.
        /// </summary>
        [XmlIgnore]
        public StorageEnum StorageType
        {
            get => NailingConfig.StorageType;
            set => NailingConfig.StorageType = value;
        }

        [XmlIgnore]
        public NailingLineOffsetType NailingOffsetType
        {
            get => NailingConfig.NailingOffsetType;
            set => NailingConfig.NailingOffsetType = value;
        }

        [XmlIgnore]
        public double FirstLayer
        {
            get => NailingConfig.FirstLayer;
            set => NailingConfig.FirstLayer = value;
        }
        [XmlIgnore]
        public double SecondLayer
        {
            get => NailingConfig.SecondLayer;
            set => NailingConfig.SecondLayer = value;
        }
        [XmlIgnore]
        public double ThirdLayer
        {
            get => NailingConfig.ThirdLayer;
            set => NailingConfig.ThirdLayer = value;
        }

        [XmlIgnore]
        public FilteringRules FirstLayerNailersFilterRules
        {
            get => NailingConfig.FirstLayerNailersFilterRules;
            set => NailingConfig.FirstLayerNailersFilterRules = value;
        }

        [XmlIgnore]
        public FilteringRules SecondLayerNailersFilterRules
        {
            get => NailingConfig.SecondLayerNailersFilterRules;
            set => NailingConfig.SecondLayerNailersFilterRules = value;
        }

        [XmlIgnore]
        public FilteringRules ThirdLayerNailersFilterRules
        {
            get => NailingConfig.ThirdLayerNailersFilterRules;
            set => NailingConfig.ThirdLayerNailersFilterRules = value;
        }

        [XmlIgnore]
        public string NailingOffsetTypeCaption { get => NailingLineOffsetTypeUtils .GetCaption(NailingOffsetType); }

        [XmlIgnore]
        public string NailingOffsetTypePosition { get => NailingLineOffsetTypeUtils.GetPosition(NailingOffsetType); }

        /// <summary>
        /// Set from the constructor's visible argument; the FilteringRules constructor leaves it at
        /// true.
        /// </summary>
        [XmlIgnore]
        public bool ConfigItemVisible { get; set; } = true;

        /// <summary>
        /// The getter returns the boxed FirstLayer number while FirstLayerLayout is None, and
        /// otherwise returns the layout enum itself. The setter calls ToString on value, so value
        /// must not be null. If that text parses as a double (with the current culture), the layout
        /// is reset to None and the number is stored: "12.5" sets FirstLayerLayout to None and
        /// FirstLayer to 12.5. Text that does not parse leaves FirstLayer untouched and takes the
        /// else branch, which expects value to be a boxed NailingLinePosition.
        /// </summary>
        [XmlIgnore]
        public object FirstLayerDoubleOrString
        {
            get => NailingConfig.FirstLayerLayout ==  NailingLinePosition.None ? (object) NailingConfig.FirstLayer : NailingConfig.FirstLayerLayout; 
            set
            {
                if (double.TryParse(value.ToString(), out var doubleValue))
                {
                    NailingConfig.FirstLayerLayout = NailingLinePosition.None;
                    NailingConfig.FirstLayer = doubleValue;
                }
                else
                {
                    NailingConfig.FirstLayerLayout = (NailingLinePosition)value;
                }
            }
        }

        /// <summary>
        /// Same number-or-layout switch as FirstLayerDoubleOrString, applied to SecondLayer and
        /// SecondLayerLayout.
        /// </summary>
        [XmlIgnore]
        public object SecondLayerDoubleOrString
        {
            get => NailingConfig.SecondLayerLayout == NailingLinePosition.None ? (object)NailingConfig.SecondLayer : NailingConfig.SecondLayerLayout; 
            set 
            { 
                if (double.TryParse(value.ToString(), out var doubleValue))
                {
                    NailingConfig.SecondLayerLayout = NailingLinePosition.None;
                    NailingConfig.SecondLayer = doubleValue;
                }
                else
                {
                    NailingConfig.SecondLayerLayout = (NailingLinePosition)value;
                }
            }
        }

        /// <summary>
        /// Same number-or-layout switch as FirstLayerDoubleOrString, applied to ThirdLayer and
        /// ThirdLayerLayout.
        /// </summary>
        [XmlIgnore]
        public object ThirdLayerDoubleOrString
        {
            get => NailingConfig.ThirdLayerLayout == NailingLinePosition.None ? (object)NailingConfig.ThirdLayer : NailingConfig.ThirdLayerLayout;
            set
            {
                if (double.TryParse(value.ToString(), out var doubleValue))
                {
                    NailingConfig.ThirdLayerLayout = NailingLinePosition.None;
                    NailingConfig.ThirdLayer = doubleValue;
                }
                else
                {
                    NailingConfig.ThirdLayerLayout = (NailingLinePosition)value;
                }
            }
        }
        #endregion
        #region Commands

        /// <summary>
        /// Command that opens up filtering window
        /// </summary>
        private System.Windows.Input.ICommand _showFirstLayerNailersFilteringCommand { get; set; }

        /// <summary>
        /// Created on first read. The command parameter is passed on and cast to string for the
        /// window title, so the binding must supply a string or null.
        /// </summary>
        [XmlIgnore]
        public System.Windows.Input.ICommand ShowFirstLayerNailersFilteringCommand
        {
            get
            {
                if (_showFirstLayerNailersFilteringCommand == null)
                {
                    _showFirstLayerNailersFilteringCommand = new RelayCommand((o) => this.ExecuteShowFirstLayerNailersFilteringCommand(o));
                }
                return _showFirstLayerNailersFilteringCommand;
            }
            set
            {
                _showFirstLayerNailersFilteringCommand = value;
            }
        }

        /// <summary>
        ///  Command that opens up filtering window
        /// </summary>
        private System.Windows.Input.ICommand _showSecondLayerNailersFilteringCommand { get; set; }

        /// <summary>
        /// Lazily created like the first-layer command; it edits SecondLayerNailersFilterRules.
        /// </summary>
        [XmlIgnore]
        public System.Windows.Input.ICommand ShowSecondLayerNailersFilteringCommand
        {
            get
            {
                if (_showSecondLayerNailersFilteringCommand == null)
                {
                    _showSecondLayerNailersFilteringCommand = new RelayCommand((o) => this.ExecuteShowSecondLayerNailersFilteringCommand(o));
                }
                return _showSecondLayerNailersFilteringCommand;
            }
            set
            {
                _showSecondLayerNailersFilteringCommand = value;
            }
        }

        /// <summary>
        /// Command that opens up filtering window
        /// </summary>
        private System.Windows.Input.ICommand _showThirdLayerNailersFilteringCommand { get; set; }

        /// <summary>
        /// Lazily created like the first-layer command; it edits ThirdLayerNailersFilterRules.
        /// </summary>
        [XmlIgnore]
        public System.Windows.Input.ICommand ShowThirdLayerNailersFilteringCommand
        {
            get
            {
                if (_showThirdLayerNailersFilteringCommand == null)
                {
                    _showThirdLayerNailersFilteringCommand = new RelayCommand((o) => this.ExecuteShowThirdLayerNailersFilteringCommand(o));
                }
                return _showThirdLayerNailersFilteringCommand;
            }
            set
            {
                _showThirdLayerNailersFilteringCommand = value;
            }
        }
        #endregion
        #region Filtering

        /// <summary>
        /// One view model is shared by all three layer commands. Each command loads its own layer's
        /// rules into it before the window opens.
        /// </summary>
        private FilteringBy3ViewModel<Element, Parameter, object> _nailersFilteringVm = null;

        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> NailersFilteringVM
        {
            get
            {
                // The getter never returns null: a null assigned through the setter is replaced by
                // a new instance on the next read.
                if (_nailersFilteringVm == null)
                {
                    _nailersFilteringVm = new FilteringBy3ViewModel<Element, Parameter, object>();
                }

                return _nailersFilteringVm;
            }

            set { SetProperty(ref _nailersFilteringVm, value); }
        }
        #endregion
        #region Constructors

        /// <summary>
        /// XmlSerializer needs a parameterless constructor. This one leaves NailingConfig null
        /// until deserialization or code assigns it.
        /// </summary>
        public SheatingNailingConfigItem()
        {
           
        }

        public SheatingNailingConfigItem(NailingLineOffsetType nailingOffsetType,
                                  double firstLayer,
                                  double secondLayer,
                                  double thirdLayer,
                                  StorageEnum storageType = StorageEnum.Double,
                                  bool visible = true)
        {
            // The storage type defaults to Double, and visible defaults to true.
            NailingConfig = new CncNailingConfigItem(nailingOffsetType, firstLayer, secondLayer, thirdLayer, storageType);
            ConfigItemVisible = visible;
        }

        public SheatingNailingConfigItem(NailingLineOffsetType nailingOffsetType,
                                  FilteringRules firstLayer,
                                  FilteringRules secondLayer,
                                  FilteringRules thirdLayer)
        {
            // Builds the filter-rules variant. The storage type is whatever CncNailingConfigItem
            // chooses for this constructor.
            NailingConfig = new CncNailingConfigItem(nailingOffsetType, firstLayer, secondLayer, thirdLayer);
        }
        #endregion
        #region Functions

        /// <summary>
        /// Function create default nailing devices config item
        /// </summary>
        /// <returns></returns>
        public static SheatingNailingConfigItem CreateDefaultNailingDeviceConfigItem()
        {
            // Each of the three layers gets 20, stored as Integer.
            return new SheatingNailingConfigItem(NailingLineOffsetType.NailingDeviceIndex, 20, 20, 20, StorageEnum.Integer);
        }

        /// <summary>
        /// Function create default nail to studs config item
        /// </summary>
        /// <returns></returns>
        public static SheatingNailingConfigItem CreateDefaultNailToStudsConfigItem()
        {
            // Each of the three layers gets 1, stored as Boolean.
            return new SheatingNailingConfigItem(NailingLineOffsetType.NailToStuds, 1, 1, 1, StorageEnum.Boolean);
        }

        /// <summary>
        /// Function create default top header nailed with studs config item
        /// </summary>
        /// <returns></returns>
        public static SheatingNailingConfigItem CreateDefaultTopHeaderNailedWithStudsConfigItem()
        {
            // Each of the three layers gets 0, stored as Boolean.
            return new SheatingNailingConfigItem(NailingLineOffsetType.TopHeaderNailedWithStuds, 0, 0, 0, StorageEnum.Boolean);
        }

        /// <summary>
        /// Function create default rotated top plate nailed with studs config item
        /// </summary>
        /// <returns></returns>
        public static SheatingNailingConfigItem CreateDefaultRotatedTopPlateNailedWithStudsConfigItem()
        {
            // Each of the three layers gets 0, stored as Boolean, as for the top header item.
            return new SheatingNailingConfigItem(NailingLineOffsetType.RotatedTopPlateNailedWithStuds, 0, 0, 0, StorageEnum.Boolean);
        }

        /// <summary>
        /// Function create default side offsets config item
        /// </summary>
        /// <param name="nailingOffsetType"></param>
        /// <param name="storageType"></param>
        /// <returns></returns>
        public static SheatingNailingConfigItem CreateDefaultSideOffsetConfigItem(NailingLineOffsetType nailingOffsetType, StorageEnum storageType)
        {
            // The three constants go to FirstLayer, SecondLayer and ThirdLayer in that order. The
            // caller chooses both the offset type and the storage type.
            const double feetOffset = 0.0590551181;

            const double centerOffset = 0.0721784777;

            const double edgeOffset = 0.0853018373;

            return new SheatingNailingConfigItem(nailingOffsetType, feetOffset, centerOffset, edgeOffset, storageType);
        }

        /// <summary>
        /// Function create default nailers filtering config item
        /// </summary>
        /// <returns></returns>
        public static SheatingNailingConfigItem CreateDefaultNailersFilteringConfigItem()
        {
            // Three separate FilteringRules instances, so editing one layer's rules does not
            // change the others.
            return new SheatingNailingConfigItem(NailingLineOffsetType.NailersFilteringRules, new FilteringRules(), new FilteringRules(), new FilteringRules());
        }


        /// <summary>
        /// Function that executes showing filtering window
        /// </summary>
        /// <param name="layerName"></param>
        private void ExecuteShowFirstLayerNailersFilteringCommand(object layerName) { FirstLayerNailersFilterRules = ExecuteShowFilteringCommand((string)layerName , FirstLayerNailersFilterRules); }

        /// <summary>
        /// Function that executes showing filtering window
        /// </summary>
        /// <param name="layerName"></param>
        private void ExecuteShowSecondLayerNailersFilteringCommand(object layerName) { SecondLayerNailersFilterRules = ExecuteShowFilteringCommand((string)layerName, SecondLayerNailersFilterRules); }

        /// <summary>
        /// Function that executes showing filtering window
        /// </summary>
        /// <param name="layerName"></param>
        private void ExecuteShowThirdLayerNailersFilteringCommand(object layerName) { ThirdLayerNailersFilterRules = ExecuteShowFilteringCommand((string)layerName, ThirdLayerNailersFilterRules); }


        /// <summary>
        /// Function that executes showing filtering window
        /// </summary>
        /// <param name="layerName"></param>
        /// <param name="rules"></param>
        private FilteringRules ExecuteShowFilteringCommand(string layerName, FilteringRules rules)
        {
            // An exception anywhere in the try block (window creation, loading the rules or
            // conversion) is swallowed, and the rules passed in are returned unchanged.
            try
            {
                #region Init window

                var window = new Forms.SmartDetails.View.ThreeFilterWindow();
                #endregion
                #region SetValues

                // Loads the given rules into the shared view model, which then becomes the
                // window's DataContext.
                PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(NailersFilteringVM, rules);


                window.DataContext = NailersFilteringVM;
                #endregion
                #region Localization

                // For a layerName of "Layer 1", the title is "Layer 1 - " followed by the
                // localized labelNailersFilter text.
                window.Title = layerName + " - " + Localization.GetString("labelNailersFilter");
                #endregion
                #region Show window
                // ShowDialog returns a nullable bool. Only true replaces the rules; cancelling or
                // closing the window keeps the original object.
                if (window.ShowDialog() == true)
                {

                    #region Conversion

                    rules = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(NailersFilteringVM);
                    #endregion
                }
                #endregion
            }
            catch { }

            // The caller assigns this result back to the layer's rules property, so a cancelled
            // dialog simply reassigns the same rules.
            return rules;
        }
        #endregion
    }
}
