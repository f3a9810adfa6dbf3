/*
 * Holds the sheathing-nailing settings for CNC export as an ordered list of per-offset-type items,
 * each with one value per sheathing layer (up to three), plus a parts filter that is edited in a
 * dialog and persisted as rules. InitNew builds the full default list. AddMissing brings an older,
 * deserialized list up to the current set: it drops removed types, inserts absent ones next to the
 * related entries and splits combined side-edge items into per-side items. Callers then read
 * values through GetLayerValue and GetNailersFilterForLayer, or hand the item list to
 * CncNailingConfiguration through GetAsCncNailingConfig.
 */
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using EltaTo.Revit.FramingExtensions4D.Forms.Converters;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using UiGroupCaption = EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View.UiGroupCaption;
using EltaTo.Utilities;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Autodesk.Revit.DB;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Filtering.Model;
using EltaTo.Wpf.Extensions.Base;
using Ac.Mui;
using Autodesk.Revit.UI;
using System;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SheatingNailingConfig:UiGroupCaption
    {
        /// <summary>
        /// Live filter object, excluded from XML; PartsFilterRules below is the persisted form of
        /// the parts filter.
        /// </summary>
        [XmlIgnore]
        public IFilter<Element> NailingPartsFiltering{get;set;} = new EmptyFilter<Element>();
        public FilteringRules PartsFilterRules{get;set;} = new FilteringRules();

        /// <summary>
        /// Item order matters: AddMissing places new items relative to existing ones, and
        /// GetAsCncNailingConfig keeps this order.
        /// </summary>
        private List<SheatingNailingConfigItem> _configItems = new List<SheatingNailingConfigItem>();
        public List<SheatingNailingConfigItem> ConfigItems
        {
            get => _configItems;
            set => _configItems = value;
        }

        /// <summary>
        /// No initializer, so a new instance starts with the enum's default value.
        /// </summary>
        private NailingLinesSource _source;
        
        public NailingLinesSource Source
        {
            get => _source;
            set => _source = value;
        }
        
        private SheatNailingType _sheatNailing = SheatNailingType.Complete;
        public SheatNailingType SheatNailing
        {
            get => _sheatNailing;
            set => _sheatNailing = value;
        }
        
        private SheatNailingLayoutType _sheatNailsLayout;
        public SheatNailingLayoutType SheatNailsLayout
        {
            get => _sheatNailsLayout;
            // Unlike Source, SheatNailing and DrawNailingLines, this setter raises change
            // notification, so bound UI refreshes when it is set in code.
            set { _sheatNailsLayout = value;
            OnPropertyChanged("SheatNailsLayout");}
        }

        private RoundingType _nailsSpacingRoundingType;
        public RoundingType NailsSpacingRoundingType
        {
            get => _nailsSpacingRoundingType;
            set { _nailsSpacingRoundingType = value;
                OnPropertyChanged("NailsSpacingRoundingType");}
        }

        private bool _drawNailingLines;
        public bool DrawNailingLines
        {
            get => _drawNailingLines;
            set => _drawNailingLines = value;
        }

#region PartsFilterEditor

        /// <summary>
        /// Backing store for the command below, created lazily on first read.
        /// </summary>
        private ICommand _showPartsFilteringCommand{get;set;}
        [XmlIgnore]
        public ICommand ShowPartsFilteringCommand
        {
            get
            {
                if (_showPartsFilteringCommand == null)
                {
                    // Binds the command to the dialog handler further down, so the dialog opens
                    // with the current rules each time.
                    _showPartsFilteringCommand = new RelayCommandWithRS(ExecuteShowPartsFilteringCommand);
                }

                return _showPartsFilteringCommand;
            }
            set
            {
                _showPartsFilteringCommand = value;
            }
        }

        /// <summary>
        /// Not serialized; it has to be assigned before the filter dialog is opened, because the
        /// dialog binds to it directly.
        /// </summary>
        private FilteringBy3ViewModel<Element, Parameter, object> _partsFilteringVm;

        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> PartsFilteringVM
        {
            get { return _partsFilteringVm; }
            set
            {
                _partsFilteringVm = value;
                OnPropertyChanged("PartsFilteringVM");
            }
        }
#endregion
        
        /// <summary>
        /// Candidate filter definitions that GetNailersFilterForLayer uses to turn stored rules
        /// into a filter; not serialized, so they must be set again after loading.
        /// </summary>
        [XmlIgnore]
        public List<IFilterBy<Element, Parameter, object>> AvailableNailersFilters { get; set; }

        /// <summary>
        /// Returns a configuration with every current offset type in its canonical order.
        /// AddMissing reproduces this order when it inserts missing items.
        /// </summary>
        public static SheatingNailingConfig InitNew()
        {
            // Lengths are in Revit internal units (feet); for example 10 mm / 304.8 = 0.032808399
            // ft. The name of each constant gives the millimetre value.
            const double nailDist10mm = 0.032808399;
            const double nailDist14mm = 0.0459317585;
            const double nailSpacing15mm = 0.0492125984;
            const double nailDist16mm = 0.0524934383;
            const double nailDist18mm = 0.0590551181;
            const double nailSpacing20mm = 0.0656167979;
            const double nailDist22mm = 0.0721784777;
            const double nailDist26mm = 0.0853018373;

            // The three numeric arguments of each item are the first, second and third layer
            // values, so side-edge items default to 18, 22 and 26 mm for layers 1 to 3.
            return new SheatingNailingConfig()
                {
                    ConfigItems =
                    {
                        new SheatingNailingConfigItem(NailingLineOffsetType.FromSideEdge_Nr1_Top, nailDist18mm, nailDist22mm,
                            nailDist26mm, StorageEnum.Double, true),
                        new SheatingNailingConfigItem(NailingLineOffsetType.FromSideEdge_Nr1_Bottom, nailDist18mm, nailDist22mm,
                            nailDist26mm, StorageEnum.Double, true),
                        new SheatingNailingConfigItem(NailingLineOffsetType.FromSideEdge_Nr1_Left, nailDist18mm, nailDist22mm,
                            nailDist26mm, StorageEnum.Double, true),
                        new SheatingNailingConfigItem(NailingLineOffsetType.FromSideEdge_Nr1_Right, nailDist18mm, nailDist22mm,
                            nailDist26mm, StorageEnum.Double, true),
                        new SheatingNailingConfigItem(NailingLineOffsetType.FromParallelSplitEdge_Nr2, nailDist10mm,
                            nailDist10mm, nailDist10mm, StorageEnum.Double, true),
                        new SheatingNailingConfigItem(NailingLineOffsetType.FromSelf_Nr3, 0, 0, 0,
                            StorageEnum.Double, true),
                        new SheatingNailingConfigItem(NailingLineOffsetType.FromSelfEnd_Nr4, nailSpacing20mm, nailSpacing20mm,
                            nailSpacing20mm, StorageEnum.Double, true),
                        CreateDefaultFromSelfEndStudsConfigItem(),
                        new SheatingNailingConfigItem(NailingLineOffsetType.FromSplitingEdge_Nr5, nailSpacing15mm, nailSpacing15mm,
                            nailSpacing15mm, StorageEnum.Double, true),
                        new SheatingNailingConfigItem(NailingLineOffsetType.FromSplitingEdgeVertical_Nr5, nailSpacing15mm, nailSpacing15mm,
                            nailSpacing15mm, StorageEnum.Double, true),
                        new SheatingNailingConfigItem(NailingLineOffsetType.MinimalFromSideEdge_Nr6, nailDist10mm,
                            nailDist14mm, nailDist16mm,
                            StorageEnum.Double, true),

                        CreateDefaultNailingByCenterConfigItem(NailingLineOffsetType.VerticalCenterNailingbyWidth),
                        CreateDefaultNailingByCenterConfigItem(NailingLineOffsetType.HorizontalCenterNailingbyLength),
                        new SheatingNailingConfigItem(NailingLineOffsetType.NLEndHorizontalAtSplit_Nr9, 0, 0, 0,
                            StorageEnum.Double, true),
                        new SheatingNailingConfigItem(NailingLineOffsetType.NLEndVerticalAtSplit_Nr10, 0, 0, 0,
                            StorageEnum.Double, true),
                        CreateDefaultOffsetAtSplitConfigItem(NailingLineOffsetType.StaggerOffsetAtSplit, true),
                        CreateDefaultNailingSpacingConfigItem(NailingLineOffsetType.NailingSpacingInterior),
                        CreateDefaultNailingSpacingConfigItem(NailingLineOffsetType.NailingSpacingExterior),
                        SheatingNailingConfigItem.CreateDefaultNailingDeviceConfigItem(),
                        SheatingNailingConfigItem.CreateDefaultNailToStudsConfigItem(),
                        SheatingNailingConfigItem.CreateDefaultRotatedTopPlateNailedWithStudsConfigItem(),
                        SheatingNailingConfigItem.CreateDefaultTopHeaderNailedWithStudsConfigItem(),
                        SheatingNailingConfigItem.CreateDefaultNailersFilteringConfigItem()
                    }
                }
                    ;
        }

        /// <summary>
        /// Projects each item's NailingConfig into a new list in the same order; the items
        /// themselves are not copied here.
        /// </summary>
        public CncNailingConfiguration GetAsCncNailingConfig()
        {
            return new CncNailingConfiguration()
            {
                ConfigItems = _configItems.Select(x=>x.NailingConfig).ToList()
            };
        }

        /// <summary>
        /// Copies PartsFilterRules into the view model, shows the filter dialog modally, and writes
        /// the converted rules back only when the dialog returns true. Cancelling leaves the stored
        /// rules unchanged. Any exception is swallowed, so a failure leaves the rules as they were.
        /// </summary>
        private void ExecuteShowPartsFilteringCommand(object param)
        {
            try
            {
                var window = new ThreeFilterWindow();

                PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(PartsFilteringVM, PartsFilterRules);

                window.DataContext = PartsFilteringVM;

                window.Title = Localization.GetString("labelPartsFilter");

                if (window.ShowDialog() == true)
                    PartsFilterRules = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(PartsFilteringVM);
            }
            catch 
            {
            }
        }


        /// <summary>
        /// Upgrades a loaded list in place. The order of steps matters: each insertion uses the
        /// position of an item that an earlier step has ensured exists, so moving a block can
        /// change where items end up. When an anchor type is absent, FindIndex returns -1 and
        /// index+1 becomes 0, so the new item goes to the front of the list.
        /// </summary>
        internal void AddMissing()
        {
            // The single NailingSpacing type has been superseded by the interior and exterior
            // spacing items added below; every item of that type is removed.
            if (ConfigItems.Any(x=>x.NailingOffsetType == NailingLineOffsetType.NailingSpacing))
            {
                ConfigItems.RemoveAll(x => x.NailingOffsetType == NailingLineOffsetType.NailingSpacing);
            }
            
            // Anchor for the vertical center item; if MinimalFromSideEdge_Nr6 is absent, index is
            // -1 and the item is inserted at position 0.
            int index = ConfigItems.FindIndex(x=>x.NailingOffsetType == NailingLineOffsetType.MinimalFromSideEdge_Nr6);
            if (!ConfigItems.Any(x => x.NailingOffsetType == NailingLineOffsetType.VerticalCenterNailingbyWidth))
            {
                ConfigItems.Insert(index+1, CreateDefaultNailingByCenterConfigItem(NailingLineOffsetType.VerticalCenterNailingbyWidth));
            }

            // Searched again after the previous insert, so the horizontal item lands right after
            // the vertical one.
            index = ConfigItems.FindIndex(x => x.NailingOffsetType == NailingLineOffsetType.VerticalCenterNailingbyWidth);
            if (! ConfigItems.Any(x => x.NailingOffsetType == NailingLineOffsetType.HorizontalCenterNailingbyLength))
            {
                ConfigItems.Insert(index+1, CreateDefaultNailingByCenterConfigItem(NailingLineOffsetType.HorizontalCenterNailingbyLength));
            }

            
            // Inserts just before the current last item, so the list needs at least one item here;
            // List.Insert with index -1 throws ArgumentOutOfRangeException.
            if (!ConfigItems.Any(x => x.NailingOffsetType == NailingLineOffsetType.NailingSpacingInterior))
            {
                ConfigItems.Insert(ConfigItems.Count - 1, CreateDefaultNailingSpacingConfigItem(NailingLineOffsetType.NailingSpacingInterior));
            }
            if (!ConfigItems.Any(x => x.NailingOffsetType == NailingLineOffsetType.NailingSpacingExterior))
            {
                // Runs after the interior insert, so exterior lands between interior and the last
                // item, keeping the interior-then-exterior order.
                ConfigItems.Insert(ConfigItems.Count - 1, CreateDefaultNailingSpacingConfigItem(NailingLineOffsetType.NailingSpacingExterior));
            }
             
            if (!ConfigItems.Any(x => x.NailingOffsetType == NailingLineOffsetType.NailToStuds))
            {
                ConfigItems.Add(SheatingNailingConfigItem.CreateDefaultNailToStudsConfigItem());
            }
            if (!ConfigItems.Any(x => x.NailingOffsetType == NailingLineOffsetType.FromSelfEnd_Nr4Studs))
            {
                // Places the studs variant right after FromSelfEnd_Nr4, matching the InitNew
                // order.
                var ix = ConfigItems.FindIndex(x => x.NailingOffsetType == NailingLineOffsetType.FromSelfEnd_Nr4);
                ConfigItems.Insert(ix+1, CreateDefaultFromSelfEndStudsConfigItem());
            }
            if (!ConfigItems.Any(x => x.NailingOffsetType == NailingLineOffsetType.FromSplitingEdgeVertical_Nr5))
            {
                // Default used when upgrading; InitNew starts this type from nailSpacing15mm for
                // all three layers.
                const double nailSpacing20mm = 0.0656167979;
                var ix = ConfigItems.FindIndex(x => x.NailingOffsetType == NailingLineOffsetType.FromSplitingEdge_Nr5);
                ConfigItems.Insert(ix+1,new SheatingNailingConfigItem(NailingLineOffsetType.FromSplitingEdgeVertical_Nr5, nailSpacing20mm, nailSpacing20mm,
                    nailSpacing20mm, StorageEnum.Double, true));
            }
            if (!ConfigItems.Any(x => x.NailingOffsetType == NailingLineOffsetType.TopHeaderNailedWithStuds))
            {
                // Inserted right after NailToStuds, which an earlier step has ensured exists.
                var ix = ConfigItems.FindIndex(x => x.NailingOffsetType == NailingLineOffsetType.NailToStuds);
                ConfigItems.Insert(ix+1,SheatingNailingConfigItem.CreateDefaultTopHeaderNailedWithStudsConfigItem());
            }
            if (!ConfigItems.Any(x => x.NailingOffsetType == NailingLineOffsetType.RotatedTopPlateNailedWithStuds))
            {
                // Also inserted right after NailToStuds, so when both are added, the rotated item
                // ends up ahead of the top-header item, as in InitNew.
                var ix = ConfigItems.FindIndex(x => x.NailingOffsetType == NailingLineOffsetType.NailToStuds);
                ConfigItems.Insert(ix + 1, SheatingNailingConfigItem.CreateDefaultRotatedTopPlateNailedWithStudsConfigItem());
            }
            if (!ConfigItems.Any(x => x.NailingOffsetType == NailingLineOffsetType.NailersFilteringRules))
            {
                ConfigItems.Add(SheatingNailingConfigItem.CreateDefaultNailersFilteringConfigItem());
            }
            if (!ConfigItems.Any(x => x.NailingOffsetType == NailingLineOffsetType.StaggerOffsetAtSplit))
            {
                // Inserted at the interior spacing position, so it goes before it rather than
                // after it.
                var ix = ConfigItems.FindIndex(x => x.NailingOffsetType == NailingLineOffsetType.NailingSpacingInterior);
                ConfigItems.Insert(ix, CreateDefaultOffsetAtSplitConfigItem(NailingLineOffsetType.StaggerOffsetAtSplit, true));
            }
            if (!ConfigItems.Any(x => x.NailingOffsetType == NailingLineOffsetType.NLEndHorizontalAtSplit_Nr9))
            {
                // Runs after the center-nailing steps, so Nr9 follows
                // HorizontalCenterNailingbyLength and Nr10 then follows Nr9.
                var ix = ConfigItems.FindIndex(x => x.NailingOffsetType == NailingLineOffsetType.HorizontalCenterNailingbyLength);
                ConfigItems.Insert(ix+1,new SheatingNailingConfigItem(NailingLineOffsetType.NLEndHorizontalAtSplit_Nr9, 0, 0, 0,
                    StorageEnum.Double, true));
            }
            if (!ConfigItems.Any(x => x.NailingOffsetType == NailingLineOffsetType.NLEndVerticalAtSplit_Nr10))
            {
                var ix = ConfigItems.FindIndex(x => x.NailingOffsetType == NailingLineOffsetType.NLEndHorizontalAtSplit_Nr9);
                ConfigItems.Insert(ix+1,new SheatingNailingConfigItem(NailingLineOffsetType.NLEndVerticalAtSplit_Nr10, 0, 0, 0,
                    StorageEnum.Double, true));
            }



            // The vertical combined item becomes left and right items; the pair below turns the
            // combined item into top and bottom items.
            ResolveSplitNailingOffsets(NailingLineOffsetType.FromSideEdge_Nr1_Vertical, NailingLineOffsetType.FromSideEdge_Nr1_Left, NailingLineOffsetType.FromSideEdge_Nr1_Right);
            ResolveSplitNailingOffsets(NailingLineOffsetType.FromSideEdge_Nr1, NailingLineOffsetType.FromSideEdge_Nr1_Top, NailingLineOffsetType.FromSideEdge_Nr1_Bottom);
            
            // Runs last so it also reaches items added or split above.
            ChangeStorageTypeToNew();
        }

        /// <summary>
        /// Replaces a combined item with two per-side items, but only if splitType1 is not present
        /// yet, so repeated calls do nothing. When origType exists, both new items are copies of it
        /// and keep its layer values. When it is absent, side-offset defaults with DoubleOrString
        /// storage are used instead.
        /// </summary>
        private void ResolveSplitNailingOffsets(NailingLineOffsetType origType, NailingLineOffsetType splitType1, NailingLineOffsetType splitType2)
        {
            var sameExists = ConfigItems.Any(x => x.NailingOffsetType == splitType1);
            if (!sameExists)
            {
                // The original is copied before its type is changed, so the later RemoveAt does
                // not remove an item that is still referenced.
                var sameBase = ConfigItems.FirstOrDefault(x => x.NailingOffsetType == origType)?.Copy();
                var left = sameBase?.Copy();

                if (sameBase == null)
                {
                    sameBase =
                        SheatingNailingConfigItem.CreateDefaultSideOffsetConfigItem(splitType1,
                            StorageEnum.DoubleOrString);
                    left =
                        SheatingNailingConfigItem.CreateDefaultSideOffsetConfigItem(splitType2,
                            StorageEnum.DoubleOrString);
                }
                else
                {
                    sameBase.NailingOffsetType = splitType1;
                    left.NailingOffsetType = splitType2;
                }

                // Inserting left and then sameBase at the same position leaves the order origType,
                // splitType1, splitType2; origType is then removed. For example, [A, Vertical, B]
                // becomes [A, Left, Right, B].
                int index = ConfigItems.FindIndex(x => x.NailingOffsetType == origType);
                ConfigItems.Insert(index+1, left);
                ConfigItems.Insert(index+1, sameBase);

                // When origType was missing, index is -1, both items go to the front, and nothing
                // is removed.
                if (index >= 0)
                {
                    ConfigItems.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Switches the listed types to DoubleOrString storage; all other items keep their storage
        /// type.
        /// </summary>
        private void ChangeStorageTypeToNew()
        {
            foreach (var configItem in ConfigItems)
            {
                switch (configItem.NailingOffsetType)
                {
                    case NailingLineOffsetType.FromSideEdge_Nr1:
                    case NailingLineOffsetType.FromSideEdge_Nr1_Vertical:
                    case NailingLineOffsetType.FromParallelSplitEdge_Nr2:
                    case NailingLineOffsetType.MinimalFromSideEdge_Nr6:
                        configItem.StorageType = StorageEnum.DoubleOrString;
                        break;
                }  
            }
        }
        /// <summary>
        /// All three layers default to 100 mm, given in feet.
        /// </summary>
        private static SheatingNailingConfigItem CreateDefaultNailingSpacingConfigItem(NailingLineOffsetType nailingOffsetType)
        {
            const double nailSpacing100mm = 0.32808399;
            return new SheatingNailingConfigItem(nailingOffsetType, nailSpacing100mm, nailSpacing100mm,
                nailSpacing100mm, StorageEnum.Double, true);
        }
        
        private static SheatingNailingConfigItem CreateDefaultOffsetAtSplitConfigItem(NailingLineOffsetType nailingOffsetType, bool visible)
        {
            return new SheatingNailingConfigItem(nailingOffsetType, 0, 0,
                0, StorageEnum.Double, visible);
        }
        private static SheatingNailingConfigItem CreateDefaultNailingByCenterConfigItem(NailingLineOffsetType nailingOffsetType)
        {
            return new SheatingNailingConfigItem(nailingOffsetType, 0, 0,
                0, StorageEnum.Double, true);
        }

        /// <summary>
        /// Public so that both InitNew and AddMissing use the same 20 mm default for all three
        /// layers.
        /// </summary>
        public static SheatingNailingConfigItem CreateDefaultFromSelfEndStudsConfigItem()
        {
            const double nailSpacing20mm = 0.0656167979;
            return new SheatingNailingConfigItem(NailingLineOffsetType.FromSelfEnd_Nr4Studs, nailSpacing20mm, nailSpacing20mm,
                nailSpacing20mm, StorageEnum.Double, true);
        }

        /// <summary>
        /// Reads the value for one offset type and layer from the first matching item. Layers 1 to
        /// 3 map to FirstLayer, SecondLayer and ThirdLayer. Any other layer number, a missing item
        /// or an exception returns 0, so callers cannot tell an unset value from a real zero.
        /// </summary>
        public double GetLayerValue(NailingLineOffsetType offsetType, int sheathingLayerNumber)
        {
            try
            {
                var configItem = ConfigItems.Find(x => x.NailingOffsetType == offsetType);
                if (configItem != null)
                {
                    if (sheathingLayerNumber == 1)
                    {
                        return configItem.FirstLayer;
                    }
                    else if (sheathingLayerNumber == 2)
                    {
                        return configItem.SecondLayer;
                    }
                    else if (sheathingLayerNumber == 3)
                    {
                        return configItem.ThirdLayer;
                    }
                }
            }
            catch
            {
                //ignored
            }

            return 0;
        }

        /// <summary>
        /// Builds the nailer filter for one layer from the rules stored on the
        /// NailersFilteringRules item, resolved against AvailableNailersFilters.
        /// </summary>
        public IFilter<Element> GetNailersFilterForLayer(int sheathingLayerNumber)
        {
            try
            {
                // When IsNullOrEmptyIList reports no available filters, no rules are evaluated and
                // the empty filter below is returned.
                if (!AvailableNailersFilters.IsNullOrEmptyIList())
                {
                    var configItem = ConfigItems.Find(x => x.NailingOffsetType == NailingLineOffsetType.NailersFilteringRules);
                    if (configItem?.NailingConfig != null)
                    {
                        return FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(configItem.NailingConfig.GetFilteringRulesForLayer(sheathingLayerNumber), AvailableNailersFilters.ToList());
                    }
                }
            }
            catch
            {
                //ignored
            }

            // Also returned when the rules item or its NailingConfig is missing, or when building
            // the filter throws.
            return new EmptyFilter<Element>();
        }
    }
}
