/*
 * Holds sheathing trimming settings as a list of SheetingTrimmingConfig groups. Each group is
 * limited to certain layers through LayersUtilizationConfiguration and holds one
 * SheetingTrimmingConfigItem per trimming type, plus round and rectangular hole settings. Lookup
 * takes two steps. GetConfigurationByLayerIndex picks the first group valid for a layer, or a
 * non-performing Empty group if none is. That group's GetSheathingTrimmingConfigItem then maps a
 * trim curve category to one item. InitNew builds the defaults, AddMissing fills item types
 * missing from a loaded group, and AreConfigItemEqual compares items field by field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.ExportConfig
{
    public class SheathingTrimmingConfiguration
    {
        private List<SheetingTrimmingConfig> _configItems = new List<SheetingTrimmingConfig>();

        /// <summary>
        /// Order matters: layer lookup returns the first matching group.
        /// </summary>
        public List<SheetingTrimmingConfig> ConfigItems { get => _configItems; set => _configItems = value; }

        /// <summary>
        /// Init new configuration
        /// </summary>
        /// <returns></returns>
        public static SheathingTrimmingConfiguration InitNew()
        {
            // A new configuration starts with exactly one default group, and that group is valid
            // for the default Sheathing and CavityInsulation entries.
            return new SheathingTrimmingConfiguration()
            {
                ConfigItems = new List<SheetingTrimmingConfig>()
                {
                    SheetingTrimmingConfig.InitNew()//Inits new configuration
                }
            };
        }

        /// <summary>
        /// Get configuraiton by layer index
        /// </summary>
        /// <param name="layerType"></param>
        /// <param name="layerIndex"></param>
        /// <returns></returns>
        public SheetingTrimmingConfig GetConfigurationByLayerIndex(LayerType layerType, int layerIndex)
        {
            // Returns the first group whose ValidForLayers has any entry valid for this layer type
            // and index. If no group matches, it returns a new Empty group, so the result is never
            // null. A group with a null ValidForLayers or a null item list would throw here.
            return _configItems.Find(configItem => configItem.ValidForLayers.ConfigItems.Any(layerUtilization => layerUtilization.IsValidForLayer(layerType, layerIndex))) ?? SheetingTrimmingConfig.Empty;
        }

    }




    public class SheetingTrimmingConfig : UiGroupCaption
    {
        #region Constructors
        /// <summary>
        /// Private, so code outside this class gets instances only through InitNew or Empty.
        /// </summary>
        private SheetingTrimmingConfig()
        {
            ;
        }
        #endregion
        #region Basic properties

        public static SheetingTrimmingConfig Empty
        {
            // Builds a new instance on every read, with Perform false, the default layer list and
            // an empty ConfigItems list. GetSheathingTrimmingConfigItem therefore returns null for
            // every category on it.
            get => new SheetingTrimmingConfig() { Perform = false };
        }

        private bool _perform = true;

        /// <summary>
        /// Only this property raises a change notification, so only it updates bound UI when
        /// changed from code.
        /// </summary>
        public bool Perform
        {
            get => _perform;
            set
            {
                _perform = value;
                OnPropertyChanged("Perform");
            }
        }


        private string _designationDescription;

        public string DesignationDescription { get => _designationDescription; set => _designationDescription = value; }
        /// <summary>
        /// Each instance, including each Empty read, gets a new GUID. A value read from XML
        /// replaces it.
        /// </summary>
        public string Uid { get; set; } = Guid.NewGuid().ToString(); // Unique Id


        /// <summary>
        /// Defaults to the two entries from LayersUtilizationConfiguration.InitNew: Sheathing and
        /// CavityInsulation.
        /// </summary>
        private LayersUtilizationConfiguration _validForLayers = LayersUtilizationConfiguration.InitNew(); 
        public LayersUtilizationConfiguration ValidForLayers { get => _validForLayers; set => _validForLayers = value; }

        private List<SheetingTrimmingConfigItem> _configItems = new List<SheetingTrimmingConfigItem>();
        public List<SheetingTrimmingConfigItem> ConfigItems { get => _configItems; set => _configItems = value; }
        #endregion
        #region Round holes

        /// <summary>
        /// Default round holes command type
        /// </summary>
        private RoundOvelappingHolesOperationType _roundHolesCommandType = RoundOvelappingHolesOperationType.MP;
        public RoundOvelappingHolesOperationType RoundHolesCommandType { get => _roundHolesCommandType; set => _roundHolesCommandType = value; }


        /// <summary>
        /// Diameter of large round holes (in revit units)
        /// </summary>
        private double _largeRoundHolesDiameter = 0.6561679790026247;
        public double LargeRoundHolesDiameter { get => _largeRoundHolesDiameter; set => _largeRoundHolesDiameter = value; }

        /// <summary>
        /// Default large round holes command type
        /// </summary>
        private RoundOvelappingHolesOperationType _largeRoundHolesCommandType = RoundOvelappingHolesOperationType.MP; 
        public RoundOvelappingHolesOperationType LargeRoundHolesCommandType
        {
            get => _largeRoundHolesCommandType;
            set => _largeRoundHolesCommandType = value;
        }



        /// <summary>
        /// Overlapping round holes command type
        /// </summary>
        private RoundOvelappingHolesOperationType _ovelerlappingRoundHolesCommandType;
        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value.
        /// </summary>
        public RoundOvelappingHolesOperationType OvelerlappingRoundHolesCommandType { get => _ovelerlappingRoundHolesCommandType; set => _ovelerlappingRoundHolesCommandType = value; }

        private bool _treatRoundEdgeHolesAsInner = false;
        /// <summary>
        /// Treat round edge holes as inner holes
        /// </summary>
        public bool TreatRoundEdgeHolesAsInner { get => _treatRoundEdgeHolesAsInner; set => _treatRoundEdgeHolesAsInner = value; }

        #endregion
        #region Rectangular holes

        /// <summary>
        /// Default Nominal sheathing width, smaller edge holes then nominal sheathing width are treated as inner holes
        /// </summary>
        private double _nominalSheathingWidth = 6.561679790026247;
        public double NominalSheathingWidth { get => _nominalSheathingWidth; set => _nominalSheathingWidth = value; }

        /// <summary>
        /// Default rectangular hole trim override size (in revit units)
        /// </summary>
        private double _rectangularHoleTrimOverrideSize = 0.6561679790026247;
        public double RectangularHoleTrimOverrideSize { get => _rectangularHoleTrimOverrideSize; set => _rectangularHoleTrimOverrideSize = value; }

        /// <summary>
        /// Default rectangular hole trim override command type
        /// </summary>
        private TrimmingOperationType _rectangularHoleTrimOverrideSizeCommand = TrimmingOperationType.PAF;
        public TrimmingOperationType RectangularHoleTrimOverrideSizeCommand { get => _rectangularHoleTrimOverrideSizeCommand; set => _rectangularHoleTrimOverrideSizeCommand = value; }
        #endregion
        #region Init new

        /// <summary>
        /// Inits new sheetriong config
        /// </summary>
        /// <returns></returns>
        public static SheetingTrimmingConfig InitNew()
        {
            // The ConfigItems = { ... } form adds to the list already created by the field
            // initializer instead of replacing it. The result holds six items, one per trimming
            // type, in the order Nr1 to Nr6. The opening edge and sheathing end items are built
            // inline with control codes 221 and 111.
            var item= new SheetingTrimmingConfig()
            {
                ConfigItems =
                {
                    new SheetingTrimmingConfigItem(SheetingTrimmingType.OpeningEdges_Nr1,true,221, TrimmingOperationType.PSG,0),
                    new SheetingTrimmingConfigItem(SheetingTrimmingType.SheetingEnds_Nr2,true,111,TrimmingOperationType.PSG,0),
                    CreateDefaultSheetingSidesConfigItem(),
                    CreateDefaultSheetingHolesConfigItem(),
                    CreateDefaultSheetingSideHolesConfigItem(),
                    CreateDefaultInternalSheathingSideHolesConfigItem()

                }
            };

            return item;
        }
        #endregion
        #region Functions

        /// <summary>
        /// Routine that adds missing parameters that were not filled by users (are not set by default)
        /// </summary>
        internal void AddMissing()
        {
            #region Sheathing sides

            // Each of the four types with a default factory is appended only if no item of that
            // type exists. A second call therefore adds nothing, and appended items land at the
            // end of the list.
            if (!ConfigItems.Any(x => x.TrimmingType == SheetingTrimmingType.SheetingSides_Nr3)) { ConfigItems.Add(CreateDefaultSheetingSidesConfigItem()); }
            #endregion
            #region Sheathing holes

            if (!ConfigItems.Any(x => x.TrimmingType == SheetingTrimmingType.SheetingHoles_Nr4)) { ConfigItems.Add(CreateDefaultSheetingHolesConfigItem()); }
            #endregion
            #region Sheathing side holes

            if (!ConfigItems.Any(x => x.TrimmingType == SheetingTrimmingType.SheetingHoles_Nr5)) { ConfigItems.Add(CreateDefaultSheetingSideHolesConfigItem()); }
            #endregion
            #region Internal sheathing edges

            if (!ConfigItems.Any(x => x.TrimmingType == SheetingTrimmingType.InternalSheatingEdges_Nr6)) { ConfigItems.Add(CreateDefaultInternalSheathingSideHolesConfigItem()); }
            #endregion
        }




        /// <summary>
        /// Function create default sheating sides config item
        /// </summary>
        /// <returns></returns>
        private static SheetingTrimmingConfigItem CreateDefaultSheetingSidesConfigItem()
        {
            // Sides use control code 111, the same as sheathing ends; the hole and internal edge
            // factories below use 221.
            return new SheetingTrimmingConfigItem(SheetingTrimmingType.SheetingSides_Nr3, true, 111, TrimmingOperationType.PSG, 0);
        }

        /// <summary>
        /// Function create default round holes config item
        /// </summary>
        /// <returns></returns>
        private static SheetingTrimmingConfigItem CreateDefaultSheetingHolesConfigItem()
        {
            return new SheetingTrimmingConfigItem(SheetingTrimmingType.SheetingHoles_Nr4, true, 221, TrimmingOperationType.PSG, 0);
        }

        /// <summary>
        /// Function create default side holes config item
        /// </summary>
        /// <returns></returns>
        private static SheetingTrimmingConfigItem CreateDefaultSheetingSideHolesConfigItem()
        {
            return new SheetingTrimmingConfigItem(SheetingTrimmingType.SheetingHoles_Nr5, true, 221, TrimmingOperationType.PSG, 0);
        }

        /// <summary>
        /// Function create default internal sheathing edges config item
        /// </summary>
        /// <returns></returns>
        private static SheetingTrimmingConfigItem CreateDefaultInternalSheathingSideHolesConfigItem()
        {
            return new SheetingTrimmingConfigItem(SheetingTrimmingType.InternalSheatingEdges_Nr6, true, 221, TrimmingOperationType.PSG, 0);
        }

        /// <summary>
        /// Function that find sheathing trimming config item based on curve category
        /// </summary>
        /// <returns></returns>
        public SheetingTrimmingConfigItem GetSheathingTrimmingConfigItem(TrimCategoryEnum trimCurvesCat)
        {
            try
            {
                // Top and Bottom both map to SheetingEnds_Nr2, Left and Right to
                // SheetingSides_Nr3, InnerSideLoop to SheetingHoles_Nr5, InnerLoop to
                // OpeningEdges_Nr1, RoundLoop to SheetingHoles_Nr4, and InternalPartCurves to
                // InternalSheatingEdges_Nr6. Find returns the first item of that type, or null if
                // the list has none.
                switch (trimCurvesCat)
                {
                    case TrimCategoryEnum.Bottom:
                        return ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.SheetingEnds_Nr2);
                    case TrimCategoryEnum.Top:
                        return ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.SheetingEnds_Nr2);
                    case TrimCategoryEnum.Left:
                        return ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.SheetingSides_Nr3);
                    case TrimCategoryEnum.Right:
                        return ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.SheetingSides_Nr3);
                    case TrimCategoryEnum.InnerSideLoop:
                        return ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.SheetingHoles_Nr5);
                    case TrimCategoryEnum.InnerLoop:
                        return ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.OpeningEdges_Nr1);
                    case TrimCategoryEnum.RoundLoop:
                        return ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.SheetingHoles_Nr4);
                    case TrimCategoryEnum.InternalPartCurves:
                        return ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InternalSheatingEdges_Nr6);
                    default:
                        // Any other category falls through to the null return.
                        break;
                }
            }
            catch { }
            return null;
        }

        #endregion
    }











    public class SheetingTrimmingConfigItem
    {
        #region Base

        private SheetingTrimmingType _trimmingType;

        public SheetingTrimmingType TrimmingType { get => _trimmingType; set => _trimmingType = value; }

        public bool Perform { get; set; }
        /// <summary>
        /// Not set by the parameterized constructor, so it stays false unless assigned later.
        /// </summary>
        public bool CombineTrimmingBetweenLayers { get; set; } = false;


        /// <summary>
        /// Control code that assign trimming on which sheathing side (outter, inner, both)
        /// </summary>
        public int ControlCode { get; set; }

        /// <summary>
        /// Command trimming type (PAF, PSG, MP, etc)
        /// </summary>
        public TrimmingOperationType CommandCode { get; set; }

        /// <summary>
        /// Tilt angle of nail
        /// </summary>
        public double TiltAngle { get; set; }


        [XmlIgnore]
        public string SheetingTrimmingTypeCaption => SheetingTrimmingTypeUtils.GetCaption(TrimmingType);


        [XmlIgnore]
        public string SheetingTrimmingTypePosition => SheetingTrimmingTypeUtils.GetPossition(TrimmingType);
        #endregion
        #region Constructors
        public SheetingTrimmingConfigItem()
        {
            ;
        }

        /// <summary>
        /// The first parameter sets TrimmingType. CombineTrimmingBetweenLayers keeps its default
        /// value.
        /// </summary>
        public SheetingTrimmingConfigItem(SheetingTrimmingType nailingOffsetType, 
                                  bool perform,
                                  int controlCode,
                                  TrimmingOperationType commandCode,
                                  double tiltAngle)
        {
            _trimmingType = nailingOffsetType;
            Perform = perform;
            ControlCode = controlCode;
            CommandCode = commandCode;
            TiltAngle = tiltAngle;
        }
        #endregion
        #region Function

        /// <summary>
        /// Check if config iem is equal
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool AreConfigItemEqual(SheetingTrimmingConfigItem other)
        {
            try
            {
                // All six settings must match, and TiltAngle is compared through
                // DoubleUtilities.IsDoublesEqual rather than ==. A null other throws inside the
                // try block, is caught, and yields false.
                if (_trimmingType == other.TrimmingType &&
                    Perform == other.Perform &&
                    CombineTrimmingBetweenLayers == other.CombineTrimmingBetweenLayers &&
                    ControlCode == other.ControlCode &&
                    CommandCode == other.CommandCode &&
                    DoubleUtilities.IsDoublesEqual(TiltAngle, other.TiltAngle))
                {
                    return true;
                }
            }
            catch { }
            return false;
        }
        #endregion
    }






    public class LayersUtilizationConfiguration
    {
        private List<LayerTypeUtilizationItem> _configItems = new List<LayerTypeUtilizationItem>();

        public List<LayerTypeUtilizationItem> ConfigItems { get => _configItems; set => _configItems = value; }

        /// <summary>
        /// Init new configuration
        /// </summary>
        /// <returns></returns>
        public static LayersUtilizationConfiguration InitNew()
        {
            // Starts with one entry for Sheathing and one for CavityInsulation, each built with
            // only its layer type.
            return new LayersUtilizationConfiguration()
            {
                ConfigItems = new List<LayerTypeUtilizationItem>()
                { 
                    new LayerTypeUtilizationItem(LayerType.Sheathing), //Init new sheathing layer
                    new LayerTypeUtilizationItem(LayerType.CavityInsulation),//Init new cavity insulation layer
                }
            };
        }

        /// <summary>
        /// Inverse utilized layers
        /// </summary>
        public void InverseUtilizedLayers()
        {
            // Flips each entry through its own InverseUtilization; an empty list changes nothing.
            foreach (var layer in this._configItems)
            {
                layer.InverseUtilization();
            }
        }

        /// <summary>
        /// Check if config is valid for layer
        /// </summary>
        /// <param name="layerType">layer type</param>
        /// <param name="index">index of the layer</param>
        /// <returns>true if config is valid for such layer</returns>
        public bool IsValidForLayer(LayerType layerType, int index)
        {
            // The null-conditional operator and == true make both a null list and an empty list
            // return false. Otherwise the result is true as soon as any entry accepts the layer
            // type and index.
            return _configItems?.Any(configItem => configItem.IsValidForLayer(layerType, index)) == true;
        }   
    }
}
