/*
 * Builds the opening part of the framing configuration window. Both constructors turn an opening
 * configuration into one tree category of tabs and then attach the tree to TreeTabs. Each block of
 * members gets an editor tab, and for each tab an updater is queued in _modelUpdaters; when run,
 * it reads the editor's rows back and writes the resulting block into the configuration. The
 * configuration therefore changes only when those updaters run. Trimmers are handled by one paired
 * editor that supplies both the left and right tabs and writes back by itself.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// The window of an opening configuration of one kind of opening: a category of the
        /// kind (window, door or other opening) holding the tabs of the configuration's blocks of
        /// members, each edited as a custom join with the types the filter lets through.
        /// </summary>
        public DefaultFrameInfoWPF(WallOpeningType openingType, TypesFilter typesFilter, bool extendEndsEnabled,
            DefaultFrameInfo defaultFrameInfo, FrameInfoOpeningConfig openingConfig, Document doc, BeamTypesCahce beamCache,
            MainWindow window, FrameHostType ft, ConfigurationType ct, StructuralMaterialType mt)
        {
            // The kind of opening picks the tag given to every tab and to the category. Window
            // gives "WindowFraming", Door gives "DoorFraming" and any other kind gives
            // "OpeningFraming". The kind's enum name becomes the view tag.
            var tag = openingType == WallOpeningType.Window ? "WindowFraming"
                : openingType == WallOpeningType.Door ? "DoorFraming" : "OpeningFraming";
            AddOpeningBlocks(openingConfig, tag, openingType.ToString(), typesFilter, extendEndsEnabled, doc, beamCache, ct, mt);
            TreeInfo = new TreeNodesInfoVM(ft, mt);
            TreeInfo.SetTo(TreeTabs);
        }

        /// <summary>
        /// The window of the configuration of two joined openings: one category holding the tabs
        /// of the configuration's blocks of members, as for one opening.
        /// </summary>
        public DefaultFrameInfoWPF(OpeningOpeningJoinType joinType, DefaultFrameInfo defaultFrameInfo, bool extendEndsEnabled,
            JoinedOpeningConfig joinedOpeningConfig, Document doc, BeamTypesCahce beamCache, MainWindow window, FrameHostType ft,
            ConfigurationType ct, StructuralMaterialType mt, TypesFilter typesFilter)
        {
            // Joined openings always use the "OpeningFraming" tag, and the join type's name
            // becomes the view tag.
            AddOpeningBlocks(joinedOpeningConfig, "OpeningFraming", joinType.ToString(), typesFilter, extendEndsEnabled, doc, beamCache, ct, mt);
            TreeInfo = new TreeNodesInfoVM(ft, mt);
            TreeInfo.SetTo(TreeTabs);
        }

        /// <summary>
        /// One category of the blocks of an opening: kings, trimmers, the trimmers above the
        /// header and below the sill, header, top support header, sill and cripples; the block
        /// each editor ends with is put back into the configuration when the rows are read back.
        /// </summary>
        private void AddOpeningBlocks(DefaultOpeningFrameInfoBase config, string tag, string viewTag, TypesFilter typesFilter,
            bool extendEndsEnabled, Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
        {
            var tabs = new ObservableCollectionEx<IRuleParameterExtendedProvider>();

            // A local helper that captures the tab list, the tag, the filter and the document.
            // Each call then names only the block, its stud type, its side, its caption and the
            // setter that puts it back.
            void AddBlock(CustomConnectionBase block, StudType studType, bool isLeftToRight, string captionKey, string caption,
                Action<CustomConnectionBase> setBlock)
            {
                // A null block gets neither a tab nor an updater. The cripple blocks can arrive
                // here as null when their holders are null.
                if (block == null)
                {
                    return;
                }

                // The editor is given the block. When its updater runs, the setter stores whatever
                // block the editor holds at that time, whether or not it is the object passed in.
                var vm = new CustomJoinVmBase(block, extendEndsEnabled, studType, false, typesFilter, doc, isLeftToRight,
                    MainWindow.EventAggregator, null)
                {
                    DisplayName = FramingLocalizationUtils.GetString(captionKey, caption),
                    TAG = tag
                };
                vm.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
                vm.SetViewTagName(viewTag);
                tabs.Add(vm);
                // The updater is queued, not run, and the argument it receives is not used.
                _modelUpdaters.Add(d =>
                {
                    vm.UpdateCustomJoinParameters();
                    setBlock(vm.CustomConnection);
                });
            }

            // Left blocks are created with isLeftToRight true and right blocks with false. Blocks
            // with no side (header, top support header, sill and cripples) pass true.
            AddBlock(config.CustomKingType.CustomKingTypeLeft, StudType.KingStud, true, "globalCaptionKingStudLeft", "King studs left",
                b => config.CustomKingType.CustomKingTypeLeft = b);
            AddBlock(config.CustomKingType.CustomKingTypeRight, StudType.KingStud, false, "globalCaptionKingStudRight", "King studs right",
                b => config.CustomKingType.CustomKingTypeRight = b);

            // The paired trimmer editor is built from the whole configuration. Both of its tabs
            // are added, and its single updater writes back through the editor itself instead of
            // through a setter here.
            var trimmers = new CustomTrimmerLeftAndRightVm(config, MainWindow.EventAggregator);
            trimmers.CreateRuleParameters(doc, beamCache, ct, mt, false, typesFilter, extendEndsEnabled);
            tabs.Add(trimmers.LeftTrimmersVm);
            tabs.Add(trimmers.RightTrimmersVm);
            _modelUpdaters.Add(d => trimmers.UpdateCustomJoinParameters(false));

            AddBlock(config.CustomTopTrimmerType.Left, StudType.TopTrimmerStud, true, "globalCaptionTopTrimmerLeft", "Top trimmers left",
                b => config.CustomTopTrimmerType.Left = b);
            AddBlock(config.CustomTopTrimmerType.Right, StudType.TopTrimmerStud, false, "globalCaptionTopTrimmerRight", "Top trimmers right",
                b => config.CustomTopTrimmerType.Right = b);
            AddBlock(config.CustomBottomTrimmerType.Left, StudType.BottomTrimmerStud, true, "globalCaptionBottomTrimmerLeft", "Bottom trimmers left",
                b => config.CustomBottomTrimmerType.Left = b);
            AddBlock(config.CustomBottomTrimmerType.Right, StudType.BottomTrimmerStud, false, "globalCaptionBottomTrimmerRight", "Bottom trimmers right",
                b => config.CustomBottomTrimmerType.Right = b);
            AddBlock(config.CustommHeaderType, StudType.HeaderStud, true, "globalCaptionHeader", "Header",
                b => config.CustommHeaderType = b);
            AddBlock(config.CustommTopSupportHeaderType, StudType.TopSupportHeaderStud, true, "globalCaptionTopSupportHeader", "Top support header",
                b => config.CustommTopSupportHeaderType = b);
            AddBlock(config.CustomSillType, StudType.SillStud, true, "globalCaptionSill", "Sill",
                b => config.CustomSillType = b);
            // The setter is only reached when the holder was non-null, because a null holder
            // passes a null block and no updater is queued.
            AddBlock(config.TopCrippleBlock?.CustomConnection, StudType.TopCrippleStud, true, "globalCaptionTopCripple", "Top cripples",
                b => config.TopCrippleBlock.CustomConnection = b);
            AddBlock(config.BottomCrippleBlock?.CustomConnection, StudType.BottomCripleStud, true, "globalCaptionBottomCripple", "Bottom cripples",
                b => config.BottomCrippleBlock.CustomConnection = b);

            // All tabs go under one category with the same tag, and its caption is "Opening
            // Framing" for every kind of opening.
            TreeTabs.Add(new NameIRuleParameterProviderExtended(FramingLocalizationUtils.GetString("globalCaptionOpeningFraming", "Opening Framing"),
                tabs, tag));
        }
    }
}
