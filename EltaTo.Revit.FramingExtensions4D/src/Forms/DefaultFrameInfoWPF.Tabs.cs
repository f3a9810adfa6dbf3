using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit.ViewModel;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// The window of the settings a frame's studs are split with: one category holding the
        /// one tab of the settings, captioned as the caller asks. The tab is handed back so the
        /// caller reads the edits into the settings when the window closes.
        /// </summary>
        public DefaultFrameInfoWPF(StudSplitSettings splitSettings, TotalFrame frame, Document doc, int mode, MainWindow window,
            FrameHostType ft, FormShowReason formShowReason, string tabCaption, out SplitStudSettingsVm splitStudSettingsVm)
        {
            Frame = frame;
            var vm = new SplitStudSettingsVm(splitSettings, doc, tabCaption);
            splitStudSettingsVm = vm;
            AddTreeTab(tabCaption, vm, vm.UpdateFromRuleParameters);
        }

        /// <summary>
        /// The window of the settings of a vertical block: one category holding the one tab of
        /// the block's members, captioned as the caller asks, its types offered by the frame's
        /// types filter for the material. The tab is handed back so the caller reads the edits
        /// into the settings when the window closes.
        /// </summary>
        public DefaultFrameInfoWPF(AdditionalVerticalBlockSettings settings, TotalFrame frame, Document doc, int mode, MainWindow window,
            BeamTypesCahce beamCache, FrameHostType ft, StructuralMaterialType mt, string tabCaption,
            out AdditionalVerticalBlockVm additionalVerticalBlockVm)
        {
            Frame = frame;
            var vm = new AdditionalVerticalBlockVm(settings, frame.CommonWallFrameInfo.Filter, doc, MainWindow.EventAggregator, tabCaption);
            vm.CreateCustomJoinRuleParameters(beamCache, frame.GetConfigurationType(), mt, false);
            additionalVerticalBlockVm = vm;
            AddTreeTab(tabCaption, vm, d => vm.UpdateFromRuleParameters());
        }

        /// <summary>
        /// The window of one T join of a frame: one category holding the join's tab, built from
        /// the join's own configuration, its types offered by the frame's types filter.
        /// </summary>
        public DefaultFrameInfoWPF(TJoinInfo tJoinInfo, TotalFrame totalWallFrame, Document doc, int mode, MainWindow window,
            BeamTypesCahce beamCache, FrameHostType ft)
        {
            Frame = totalWallFrame;
            var vm = new TJoinInfoVm(totalWallFrame.CommonWallFrameInfo.Filter,
                totalWallFrame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, MainWindow.EventAggregator);
            vm.CreateRuleParameters(tJoinInfo, doc, totalWallFrame, beamCache, totalWallFrame.GetConfigurationType());
            AddTreeTab(FramingLocalizationUtils.GetString("globalCaptionTConnection", "T Connection"), vm,
                d => vm.UpdateFromRuleParameters(tJoinInfo, d), "TConnection");
        }

        /// <summary>
        /// The window of one end of a frame: one category holding the end's tab, a V join tab for
        /// the ends of V joins and an L join tab for every other end, built from the end's own
        /// connection and limited to the members of the end's profile.
        /// </summary>
        public DefaultFrameInfoWPF(EndFrameSegment endSegment, TotalFrame totalWallFrame, Document doc, int mode, MainWindow window,
            BeamTypesCahce beamCache, FrameHostType ft)
        {
            Frame = totalWallFrame;
            var ct = totalWallFrame.GetConfigurationType();
            var filter = totalWallFrame.CommonWallFrameInfo.Filter;
            var extendEnds = totalWallFrame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;
            if (IsVJoin(endSegment.JoinType))
            {
                var vm = new VJoinInfoVm(endSegment.ConnectionConfig, endSegment.JoinType, filter, extendEnds, MainWindow.EventAggregator);
                vm.CreateRuleParameters(endSegment, doc, totalWallFrame.DefaultFrameInfo, beamCache, ct);
                AddTreeTab(FramingLocalizationUtils.GetString("globalCaptionVConnectionTree", "V Connection"), vm,
                    d => vm.UpdateFromRuleParameters(endSegment), "VConnection");
            }
            else
            {
                var vm = new LJoinInfoVm(endSegment.ConnectionConfig, endSegment.JoinType, filter, extendEnds, MainWindow.EventAggregator);
                vm.CreateRuleParameters(endSegment, doc, totalWallFrame, beamCache, ct);
                AddTreeTab(FramingLocalizationUtils.GetString("globalCaptionLConnection", "L Connection"), vm,
                    d => vm.UpdateFromRuleParameters(), "LConnection");
            }
        }

        private static bool IsVJoin(WallJoinType joinType)
        {
            switch (joinType)
            {
                case WallJoinType.V:
                case WallJoinType.VI:
                case WallJoinType.VFE:
                case WallJoinType.VFI:
                case WallJoinType.VNone:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The window of one brace of a frame: one category holding the brace's tab, its types
        /// offered by the frame's types filter and its ends extended where the frame's formulas
        /// are on.
        /// </summary>
        public DefaultFrameInfoWPF(BracingInfo bracingInfo, TotalFrame totalWallFrame, Document doc, int mode, MainWindow window,
            BeamTypesCahce beamCache, FrameHostType ft)
        {
            Frame = totalWallFrame;
            var ct = totalWallFrame.GetConfigurationType();
            var vm = new BracingInfoVM(bracingInfo, totalWallFrame.CommonWallFrameInfo.Filter, ct,
                totalWallFrame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements);
            vm.CreateRuleParameters(doc, beamCache, ct);
            AddTreeTab(FramingLocalizationUtils.GetString("globalCaptionBracing"), vm, vm.UpdateFromRuleParameters);
        }

        /// <summary>
        /// The window of one group of braces of a frame: one category holding the tab of the
        /// group's settings, whose rows follow why the window is shown; lengths in the
        /// document's units.
        /// </summary>
        public DefaultFrameInfoWPF(BraceGroup braceGroup, TotalFrame totalWallFrame, Document doc, int mode, MainWindow window,
            BeamTypesCahce beamCache, FrameHostType ft, FormShowReason formShowReason)
        {
            Frame = totalWallFrame;
            var ct = totalWallFrame.GetConfigurationType();
            var vm = new BraceGroupSettingsVM(braceGroup.Settings, formShowReason, totalWallFrame.CommonWallFrameInfo.Filter, ct,
                totalWallFrame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements);
            vm.CreateRuleParameters(doc, "", beamCache, ct);
            AddTreeTab(FramingLocalizationUtils.GetString("globalCaptionBracing"), vm, vm.UpdateFromRuleParameters);
        }

        /// <summary>
        /// The window of one additional vertical element of a frame: one category holding its
        /// tab, with the rows of a placed element when it is modified and, where asked, the button
        /// that picks the element its start offset is measured from.
        /// </summary>
        public DefaultFrameInfoWPF(AdditionalVerticalInfo additionalVerticalElementInfo, TotalFrame totalWallFrame, Document doc, int mode,
            MainWindow window, BeamTypesCahce beamCache, FrameHostType ft, bool isModify, AdditionalElementType additionalElementType,
            bool showSelectStartOffsetElementButton)
        {
            Frame = totalWallFrame;
            AdditionlVertElementInfo = additionalVerticalElementInfo;
            var ct = totalWallFrame.GetConfigurationType();
            VerAdditionalElementInfoVm = new VerAdditionalElementVM(additionalVerticalElementInfo, ct, totalWallFrame.CommonWallFrameInfo.Filter);
            VerAdditionalElementInfoVm.CreateRuleParameters(doc, beamCache, ct, GLOBAL_STATE.GetCurrentStructuralMaterialType(),
                additionalElementType, MainWindow.EventAggregator, isModify, showSelectStartOffsetElementButton);
            AddTreeTab(FramingLocalizationUtils.GetString("globalCaptionAdditionalStud"), VerAdditionalElementInfoVm,
                d => VerAdditionalElementInfoVm.UpdateFromRuleParameters(d));
        }

        /// <summary>
        /// The window of one additional horizontal element of a frame: one category holding its
        /// tab, whose rows follow why the window is shown (a configuration, the type of elements
        /// about to be placed, or a placed element).
        /// </summary>
        public DefaultFrameInfoWPF(AdditionalElementCreateData additionalElementInfo, TotalFrame totalWallFrame, Document doc, int mode,
            MainWindow window, BeamTypesCahce beamCache, FrameHostType ft, FormShowReason formShowReason)
        {
            Frame = totalWallFrame;
            AdditionlElementInfo = additionalElementInfo;
            HorAdditionalElementInfoVm = new HorAdditionalElementVM(additionalElementInfo, totalWallFrame.CommonWallFrameInfo.Filter,
                totalWallFrame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, totalWallFrame.GetConfigurationType(), totalWallFrame)
            {
                showReason = formShowReason
            };
            HorAdditionalElementInfoVm.CreateRuleParameters(doc, beamCache, GLOBAL_STATE.GetCurrentStructuralMaterialType());
            AddTreeTab(FramingLocalizationUtils.GetString("treeHorizontalAdditionalElements"), HorAdditionalElementInfoVm,
                HorAdditionalElementInfoVm.UpdateFromRuleParameters);
        }

        /// <summary>
        /// Adds a category holding one tab, tagged with the tab's tag unless another is given,
        /// and keeps how the tab's rows are read back into its settings.
        /// </summary>
        private void AddTreeTab(string caption, IRuleParameterExtendedProvider tab, Action<Document> updateFromRuleParameters,
            string tag = null)
        {
            TreeTabs.Add(new NameIRuleParameterProviderExtended(caption,
                new ObservableCollectionEx<IRuleParameterExtendedProvider> { tab }, tag ?? tab.TAG));
            _modelUpdaters.Add(updateFromRuleParameters);
        }

        /// <summary>
        /// The categories of the window's list, each with the tabs it shows; the list binds to it.
        /// </summary>
        public ObservableCollectionEx<NameIRuleParameterProviderExtended> TreeTabs { get; } =
            new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

        /// <summary>
        /// The names, images and previews of the categories for the edited kind of host.
        /// </summary>
        public TreeNodesInfoVM TreeInfo { get; set; }

        /// <summary>
        /// The frame the window edits; null where a saved configuration is edited.
        /// </summary>
        public TotalFrame Frame { get; set; }

        /// <summary>
        /// The details configuration the window edits; null for the other configurations.
        /// </summary>
        public FrameDetailsConfiguration DetailsConfiguration { get; set; }

        /// <summary>
        /// The tab of the configuration's common settings (configuration type, material, ...).
        /// </summary>
        public CommonFramingSettingsVM CommonSettingsVm { get; set; }

        /// <summary>
        /// The tabs of the T joins, with their add and remove of joins.
        /// </summary>
        public TJoinsVmManager TJoinsManager { get; set; }

        /// <summary>
        /// The additional horizontal element the window edits, and its tab.
        /// </summary>
        public AdditionalElementCreateData AdditionlElementInfo { get; set; }

        public HorAdditionalElementVM HorAdditionalElementInfoVm { get; set; }

        /// <summary>
        /// The additional vertical element the window edits, and its tab.
        /// </summary>
        public AdditionalVerticalInfo AdditionlVertElementInfo { get; set; }

        public VerAdditionalElementVM VerAdditionalElementInfoVm { get; set; }
    }
}
