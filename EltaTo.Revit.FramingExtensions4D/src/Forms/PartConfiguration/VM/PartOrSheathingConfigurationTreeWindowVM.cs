/*
 * Builds the navigation tree for a part or sheathing configuration window: each tree node owns a
 * list of tabs, and each tab and node is bound to one section of the configuration object passed
 * to the constructor. The constructor stores that object, subscribes to its PropertyChanged event
 * and then calls InitTabs. InitTabs chooses one of two builders by the object's runtime type, and
 * the chosen builder adds the nodes to the inherited TreeNodes collection. Each builder also
 * attaches a VisibilityChanged handler that shows or hides its nodes and tabs later.
 * SettingsChanged runs once after building and again on every property change, asking each tab
 * through reflection to refresh its images. Floor frames hide the L, V and T nodes and the
 * start–end tabs unless OPEN_ALL_TREE is set.
 */
using Ac.Mui;
using EltaTo.CollectionExtensions;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.Repository.Configuration;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.F;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Shared;
using EltaTo.SplitExtentions;
using EltaTo.Utilities.ErrorLogUtils;
using EltaTo.Wpf.Extensions.ObservableCollections;
using System;
using System.ComponentModel;
using System.Text;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// Tree view model for editing a configuration of type T; T must be a reference type with a
    /// public parameterless constructor that implements both XML configuration interfaces, and only
    /// PartConfigurationVM or SheathingConfigurationVM instances produce nodes.
    /// </summary>
    public class PartOrSheathingConfigurationTreeWindowVM<T> : TreeWindowVM
        where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()

    {
        

        /// <summary>
        /// Tree icon folder for part configurations, chosen from two global flags each time it is
        /// read, so a change to the host type or tool after construction affects icons built later.
        /// Example: FloorFrame with the steel tool gives the ImagesFloorMetal folder, and any other
        /// host type with the wood tool gives the plain Images folder.
        /// </summary>
        private static string TreeImagesBasePathPartConf
        {
            get
            {
                // Floor frames get their own metal or wood icon set; every other host type falls
                // through to the general pair below.
                if (GLOBAL_STATE.FRAME_HOST_TYPE == Classes.DataClasses.FrameHostType.FloorFrame)
                {
                    return GLOBAL_STATE.IsSteelTool() ? "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\ImagesFloorMetal\\Tree\\" : "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\ImagesFloorWood\\Tree\\";
                }

                return GLOBAL_STATE.IsSteelTool() ? "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\ImagesM\\Tree\\" : "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tree\\";
            }
        }

        /// <summary>
        /// Same four-way choice as the part icon path, but the folders sit directly under Resources
        /// rather than under NonSheathingParts, so sheathing trees use a separate icon set.
        /// </summary>
        private static string TreeImagesBasePathSheathingConf
        {
            get
            {
                if (GLOBAL_STATE.FRAME_HOST_TYPE == Classes.DataClasses.FrameHostType.FloorFrame)
                {
                    return GLOBAL_STATE.IsSteelTool() ? "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\ImagesFloorMetal\\Tree\\" : "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\ImagesFloorWood\\Tree\\";
                }
                return GLOBAL_STATE.IsSteelTool() ? "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\ImagesM\\Tree\\" : "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tree\\";
            }
        }

        /// <summary>
        /// The argument may be null; it is passed both to the base class and to the local property.
        /// Subscribing before InitTabs means no property change raised while the tree is being
        /// built is missed.
        /// </summary>
        public PartOrSheathingConfigurationTreeWindowVM(T effectiveConfigurationVm = null) : base(effectiveConfigurationVm)
        {
            EffectiveConfigurationVm = effectiveConfigurationVm;

            // When T does not raise PropertyChanged, tab images are refreshed only once, by the
            // explicit call at the end of InitTabs.
            if (EffectiveConfigurationVm is INotifyPropertyChanged observableEffectiveConfVm)
            {
                observableEffectiveConfVm.PropertyChanged += SettingsChanged;
            }

            InitTabs();
        }

        /// <summary>
        /// Set once in the constructor and read by InitTabs and SettingsChanged; the refresh logic
        /// passes this same instance to each tab.
        /// </summary>
        public T EffectiveConfigurationVm { get; }

        

        /// <summary>
        /// Builds all tree nodes once during construction, then performs the first image refresh.
        /// </summary>
        private void InitTabs()
        {
            // This flag gates the L, V and T connection nodes and the start–end connection tabs,
            // both when they are first built and inside the VisibilityChanged handlers, which
            // capture it.
            bool isVisibleTreeOrTab = true;

            try
            {
                // Example: a FloorFrame host with OPEN_ALL_TREE false sets the flag to false, so
                // those connection nodes start hidden and stay hidden whatever the configuration
                // later reports. Any other host type leaves them visible.
                if (GLOBAL_STATE.FRAME_HOST_TYPE == Classes.DataClasses.FrameHostType.FloorFrame && !GLOBAL_SETTINGS.OPEN_ALL_TREE)
                {
                    isVisibleTreeOrTab = false;
                }

                // Pattern match on the runtime type. A null configuration or any other type
                // matches neither case, so this method adds no nodes.
                switch (EffectiveConfigurationVm)
                {
                    case PartConfigurationVM partConfigurationVm:
                        InitTabsPartConfiguration(partConfigurationVm, isVisibleTreeOrTab);
                        break;
                    case SheathingConfigurationVM sheathingConfigVm:
                        InitTabsSheathingConfiguration(sheathingConfigVm, isVisibleTreeOrTab);
                        break;
                }

                // Runs after the nodes exist, so every tab gets its first image refresh even if
                // the configuration never raises PropertyChanged.
                SettingsChanged(null,null);


            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown, so the window can still open with
                // whatever nodes were added before the failure.
                ErrorLogger.LogError(e);
            }
        }

        /// <summary>
        /// Builds ten nodes in this order: dimensions, layout, division profile, mark, opening, L,
        /// V, free end, T and CNC nailing. Most tabs are generic image tabs built from a name, a
        /// localized caption, a pack URI folder of images and a further name. Nodes and tabs are
        /// captured by the VisibilityChanged handler at the end.
        /// </summary>
        private void InitTabsPartConfiguration(PartConfigurationVM partConfigurationVm, bool isVisibleTreeOrTab)
        {
            // Called before any tab is bound to a section of the configuration.
            partConfigurationVm.InitDisplayAttributes();
            //SHEATHING DIMENSIONS

            GenericMouseMoveChangeImageTabProviderBase sheathingTabProvider = new GenericMouseMoveChangeImageTabProviderBase(
                    "SheathingDimensionsTree_Tab1",
                    Localization.GetString("globalCaptionPartDimensions"),
                    "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\SheatingDimensions\\",
                    "SheathingDimensionsTree_Tab1");
            // The tab and its node reference the same settings object, so edits made through the
            // tab are seen through the node's Data as well.
            sheathingTabProvider.Data = partConfigurationVm.SheatingDimensionSettings;

            // The node caption uses the same localization key as the tab caption.
            string P1G1GTabPartDimensions = Localization.GetString("globalCaptionPartDimensions");
            var P1G1GTabsPartDimensions = new ObservableCollectionEx<ITreeViewTabProvider>() { sheathingTabProvider };
            var sheathingDimensions = new TreeViewNodeProvider(P1G1GTabPartDimensions, P1G1GTabsPartDimensions, "SheatingDimensions");
            // Tree icon path is the host-dependent folder plus a file name. Example: a non-floor
            // wood host gives the NonSheathingParts Images Tree folder followed by
            // SheathingDimensionsTree.png. The tab image folders above are fixed and do not change
            // with host type.
            sheathingDimensions.ImageResourceName = TreeImagesBasePathPartConf + "SheathingDimensionsTree.png";
            sheathingDimensions.Data = partConfigurationVm.SheatingDimensionSettings;
            TreeNodes.Add(sheathingDimensions);
            //SHEATHING LAYOUT -SINGLE

            GenericMouseMoveChangeImageTabProviderBase sheathingLayoutTab =
                new GenericMouseMoveChangeImageTabProviderBase(
                    "SheathingLayoutTabSingleLayer",
                    FramingLocalizationUtils.GetString("globalCaptionPartLayout", ""),
                    "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\SheathingLayout\\",
                    "Sheathing_LayoutTree_Tab1");
            // The single-layer layout tab edits the layout settings, while the split tab added
            // next edits SplitSettings.
            sheathingLayoutTab.Data = partConfigurationVm.SheatingLayoutSettings;

            //SHEATHING LAYOUT - SPLIT

            SplitSettingsTabProvider splitSettingsTab = new SplitSettingsTabProvider();

            // The split tab needs a SplitSettings instance to bind to, so a missing one is created
            // here before binding; the new instance becomes part of the configuration being
            // edited.
            if (partConfigurationVm.SplitSettings.SplitS == null)
            {
                partConfigurationVm.SplitSettings.SplitS = new SplitSettings();
            }

            splitSettingsTab.Data = partConfigurationVm.SplitSettings;

            string p1G2GTabPartLayout = Localization.GetString("globalCaptionPartLayout");
            // Tab order in this collection is the order the tabs appear under the node: layout
            // first, then split.
            var p1G2GTabsPartLayout = new ObservableCollectionEx<ITreeViewTabProvider>() { sheathingLayoutTab, splitSettingsTab };

            var layoutNode = new TreeViewNodeProvider(p1G2GTabPartLayout, p1G2GTabsPartLayout, "SheathingLayout");
            layoutNode.ImageResourceName = TreeImagesBasePathPartConf + "SheathingLayoutTree.png";
            // The layout node's Data is the layout settings, not the split settings, even though
            // the node also shows the split tab.
            layoutNode.Data = partConfigurationVm.SheatingLayoutSettings;

            TreeNodes.Add(layoutNode);

            //DIVISION PROFILE
            //DIVISION PROFILE - SINGLE

            GenericMouseMoveChangeImageTabProviderBase divisionProfileSingleTab =
                new GenericMouseMoveChangeImageTabProviderBase(
                    "DivisionProfileSingleLayerTab",
                    FramingLocalizationUtils.GetString("globalCaptionPartLayout", ""),
                    "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\SheathingLayout\\",
                    "Sheathing_LayoutTree_Tab1");
            // The division profile tab is bound to the same SheatingLayoutSettings object as the
            // layout tab, so both tabs edit one shared object.
            divisionProfileSingleTab.Data =
                partConfigurationVm.SheatingLayoutSettings;

            string p1G3GTabDivisionProfile = Localization.GetString("globalCaptionDivisionProfile");
            var p1G3GTabsDivisionProfile = new ObservableCollectionEx<ITreeViewTabProvider>()
                { divisionProfileSingleTab };

            var divisionProfile = new TreeViewNodeProvider(p1G3GTabDivisionProfile, p1G3GTabsDivisionProfile, "DivisionProfile");
            // The division profile node reuses the layout icon and the same Data object as the
            // layout node.
            divisionProfile.ImageResourceName = TreeImagesBasePathPartConf + "SheathingLayoutTree.png";
            divisionProfile.Data = partConfigurationVm.SheatingLayoutSettings;

            TreeNodes.Add(divisionProfile);

            //SHEATHING MARK - SINGLE

            GenericMouseMoveChangeImageTabProviderBase sheathingMarkSingleTab = new GenericMouseMoveChangeImageTabProviderBase(
                "SheatingMarkTabSingleLayer",
                FramingLocalizationUtils.GetString("globalCaptionSheathingMark", ""),
                "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\Mark\\",
                "Sheathing_MarkTree_Tab1");

            // The mark tab and node both bind to SheatingMarkSettings.
            sheathingMarkSingleTab.Data = partConfigurationVm.SheatingMarkSettings;

            string p1G4GTabSheathingMark = Localization.GetString("globalCaptionSheathingMark");
            var p1G4GTabsSheathingMark = new ObservableCollectionEx<ITreeViewTabProvider>() { sheathingMarkSingleTab };

            var markNode = new TreeViewNodeProvider(p1G4GTabSheathingMark, p1G4GTabsSheathingMark, "SheathingMark");
            // The mark node also reuses the layout icon file.
            markNode.ImageResourceName = TreeImagesBasePathPartConf + "SheathingLayoutTree.png";
            markNode.Data = partConfigurationVm.SheatingMarkSettings;

            TreeNodes.Add(markNode);
            //OPENING

            GenericMouseMoveChangeImageTabProviderBase openingSingleTab = new GenericMouseMoveChangeImageTabProviderBase(
                "AdditionalOpeningOffsetTabTabSingleLayer",
                FramingLocalizationUtils.GetString("globalCaptionOpening", ""),
                "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\Opening\\",
                "Sheathing_OpeningTree_Tab1");
            // The opening tab and node both bind to OpeningsSettings.
            openingSingleTab.Data = partConfigurationVm.OpeningsSettings;

            string p1G5GTabOpening = Localization.GetString("globalCaptionOpening");
            var p1G5GTabsOpening = new ObservableCollectionEx<ITreeViewTabProvider>() { openingSingleTab };

            var additionalOpeningOffsets = new TreeViewNodeProvider(p1G5GTabOpening, p1G5GTabsOpening, "Opening");
            additionalOpeningOffsets.ImageResourceName = TreeImagesBasePathPartConf + "OpeningTree.png";
            additionalOpeningOffsets.Data = partConfigurationVm.OpeningsSettings;

            TreeNodes.Add(additionalOpeningOffsets);

            //L - OUTTER CORNER INNER

            GenericMouseMoveChangeImageTabProviderBase lOuterCornerTab =
                new GenericMouseMoveChangeImageTabProviderBase(
                    "PartConnectionSettingsTabSingleLayer",
                    Localization.GetString("globalCaptionOuterCorner"),
                    "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\L\\Outer-Corner-Inner-Sheating\\",
                    "LConnectionTree_Tab1");
            // The L connection tabs each bind to one corner sub-object, while the node binds to
            // the whole L connection settings.
            lOuterCornerTab.Data = partConfigurationVm.LConnectionSettings.OuterCorner;

            //L - Inner Corner Inner Sheating

            GenericMouseMoveChangeImageTabProviderBase lInnerCornerTab =
                new GenericMouseMoveChangeImageTabProviderBase(
                    "PartConnectionSettingsTabSingleLayer", Localization.GetString("globalCaptionInnerInnerCorner"),
                    "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\L\\Inner-Corner-Inner-Sheating\\", "LConnectionTree_Tab2");

            // Bound to the inner corner settings of the same L connection object as the tab above.
            lInnerCornerTab.Data = partConfigurationVm.LConnectionSettings.InnerCorner;

            string p1G6GTabLCapt = Localization.GetString("globalCaptionLConnection");
            // Inner corner is listed before outer corner, so it appears first even though it was
            // created second.
            var p1G6GTabsL = new ObservableCollectionEx<ITreeViewTabProvider>() { lInnerCornerTab, lOuterCornerTab };

            var lConnectionNode = new TreeViewNodeProvider(p1G6GTabLCapt, p1G6GTabsL, "LOutterCornerInner");
            lConnectionNode.ImageResourceName = TreeImagesBasePathPartConf + "LConnectionTree.png";
            lConnectionNode.Data = partConfigurationVm.LConnectionSettings;
            // Initial visibility depends only on the host flag; the VisibilityChanged handler
            // later combines the flag with the configuration's own L visibility.
            lConnectionNode.IsVisible = isVisibleTreeOrTab;

            TreeNodes.Add(lConnectionNode);

            //V - Outter Corner Inner Sheathing

            GenericMouseMoveChangeImageTabProviderBase vOuterCornerTab =
                new GenericMouseMoveChangeImageTabProviderBase(
                    "PartConnectionSettingsTabSingleLayer",
                    Localization.GetString("globalCaptionOuterCorner"),
                    "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\V\\Outer-Corner-Inner-Sheating\\",
                    "LConnectionTree_Tab1");

            // The V connection tabs use their own V image folders, but the same tab name and image
            // names as the L tabs.
            vOuterCornerTab.Data = partConfigurationVm.VConnectionSettings.OuterCorner;

            //Inner Innter Sheating

            GenericMouseMoveChangeImageTabProviderBase vInnerCornerTab = new GenericMouseMoveChangeImageTabProviderBase(
                "PartConnectionSettingsTabSingleLayer",
                Localization.GetString("globalCaptionInnerInnerCorner"),
                "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\V\\Inner-Corner-Inner-Sheating\\",
                "LConnectionTree_Tab2");

            vInnerCornerTab.Data = partConfigurationVm.VConnectionSettings.InnerCorner;

            string p1G7GTabVConnection = Localization.GetString("globalCaptionVConnectionTree");
            // As with L, inner corner comes first in the tab list.
            var p1G7GTabsV = new ObservableCollectionEx<ITreeViewTabProvider>() { vInnerCornerTab, vOuterCornerTab };

            var vConnectionNode = new TreeViewNodeProvider(p1G7GTabVConnection, p1G7GTabsV, "LOutterCornerInner");
            vConnectionNode.ImageResourceName = TreeImagesBasePathPartConf + "VConnectionTree.png";
            vConnectionNode.Data = partConfigurationVm.VConnectionSettings;
            // Gated by the host flag in the same way as the L node.
            vConnectionNode.IsVisible = isVisibleTreeOrTab;

            TreeNodes.Add(vConnectionNode);
            //F


            GenericMouseMoveChangeImageTabProviderBase freeStartEndInnerTab =
                new GenericMouseMoveChangeImageTabProviderBase(
                    "PartConnectionSettingsTabSingleLayer",
                    Localization.GetString("globalCaptionStartEndConnection"),
                    "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\EndConnection\\Start-End-Connection-Inner\\", "EndConnectionTree_Tab1");

            // The start–end tab binds to one of three sub-objects of the free end settings; the
            // other two tabs bind to the free start and free end objects.
            freeStartEndInnerTab.Data = partConfigurationVm.FreeEndConnectionSettings.StartEndConnectionSheatingSettings;
            // Only this tab of the free end node is gated by the host flag; the node itself and
            // the two free start and free end tabs are not.
            freeStartEndInnerTab.IsVisible = isVisibleTreeOrTab;

            GenericMouseMoveChangeImageTabProviderBase totallyFreeStartTab = new GenericMouseMoveChangeImageTabProviderBase(
                "PartConnectionSingleSettingsTabSingleLayer",
                FramingLocalizationUtils.GetString("globalCaptionFreeEndStart", ""),
                "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\EndConnection\\Free-End-Outer-Inner\\",
                "EndConnectionTree_Tab3");

            totallyFreeStartTab.Data = partConfigurationVm.FreeEndConnectionSettings.FreeEndConnectionSheatingSettings;

            GenericMouseMoveChangeImageTabProviderBase totallyFreeEndTab =
                new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSingleSettingsTabSingleLayer",
                    Localization.GetString("globalCaptionFreeEndEnd"),
                    "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\EndConnection\\Free-End-End-Outer-Inner\\", "EndConnectionTree_Tab4");

            totallyFreeEndTab.Data = partConfigurationVm.FreeEndConnectionSettings.FreeEndEndConnectionSheatingSettings;


            string p1G8GFreeEnd = Localization.GetString("globalCaptionFreeEndConnection");
            // Three tabs in order: start–end, free start, free end.
            var p1G8GTabsF = new ObservableCollectionEx<ITreeViewTabProvider>()
                { freeStartEndInnerTab, totallyFreeStartTab, totallyFreeEndTab, };

            var freeConnectionNode = new TreeViewNodeProvider(p1G8GFreeEnd, p1G8GTabsF, "FConnection");
            freeConnectionNode.ImageResourceName = TreeImagesBasePathPartConf + "EndConnectionTree.png";

            // The free end node is not gated by the host flag, so on floor frames it stays
            // available with only its start–end tab hidden.
            freeConnectionNode.Data = partConfigurationVm.FreeEndConnectionSettings;
            TreeNodes.Add(freeConnectionNode);

            //T

            GenericMouseMoveChangeImageTabProviderBase tConnectionTab =
                new GenericMouseMoveChangeImageTabProviderBase(
                    "PartConnectionSettingsTabSingleLayer",
                    Localization.GetString("globalCaptionTConnection"),
                    "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images\\Tabs\\T\\",
                    "TConnectionTree_Tab1");
            // The T tab binds to the whole T connection settings object, the same object as the
            // node.
            tConnectionTab.Data = partConfigurationVm.TConnectionSettings;

            string p1G9GTabTConnection = Localization.GetString("globalCaptionTConnection");
            var p1G9GTabsT = new ObservableCollectionEx<ITreeViewTabProvider>() { tConnectionTab };

            var tConnectionNode = new TreeViewNodeProvider(p1G9GTabTConnection, p1G9GTabsT, "TConnection");
            tConnectionNode.ImageResourceName = TreeImagesBasePathPartConf + "TConnectionTree.png";
            tConnectionNode.Data = partConfigurationVm.TConnectionSettings;
            // Gated by the host flag like the L and V nodes.
            tConnectionNode.IsVisible = isVisibleTreeOrTab;

            TreeNodes.Add(tConnectionNode);

            // The CNC tab is a dedicated class rather than the generic image tab, so its caption
            // is set through DisplayName.
            CncNailingTab cncTab = new Tabs.Cnc.CncNailingTab();
            cncTab.DisplayName = Localization.GetString("globalCaptionPartCncNailing");
            cncTab.Data = partConfigurationVm.CncNailingSettings;

            string P1G10GTabCncNailing = Localization.GetString("globalCaptionPartCncNailing");
            var P1G10GTabCnc = new ObservableCollectionEx<ITreeViewTabProvider>() { cncTab };

            var cncNode = new TreeViewNodeProvider(P1G10GTabCncNailing, P1G10GTabCnc, "SheathingCncNailing");
            cncNode.ImageResourceName = TreeImagesBasePathPartConf + "SheathingLayoutTree.png";
            // The CNC node's Data is the layout settings, while its tab edits CncNailingSettings.
            cncNode.Data = partConfigurationVm.SheatingLayoutSettings;
            // The CNC node depends only on OPEN_ALL_TREE, whatever the host type. The handler
            // below never touches it, so this initial value stays in force.
            cncNode.IsVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE;

            TreeNodes.Add(cncNode);
            //SUB TREE INIT


            TreeNodes.ForEachExt(x => { x.SetVerticalListViewItems(); });

            //CHECK IF THE TREEVIEW NEEDS TO CHANGE BECAUSE OF THE TOOL MODE

            partConfigurationVm.VisibilityChanged += delegate(object sender, PartConfigurationVM.VisibilityChangedEventArgs args)
            {
                // Runs on each VisibilityChanged raised by the part configuration and updates the
                // nodes and tabs captured from this method. Example: on a floor frame with
                // OPEN_ALL_TREE false, IsLConnectionVisible true still leaves the L node hidden
                // because the captured flag is false.
                PartConfigurationVM.VisibilitySettings vm = args.VisibilitySettings;

                // Dimensions, layout, division profile, mark and opening follow the configuration
                // directly, with no host gating.
                sheathingDimensions.IsVisible = vm.IsSheathingDimensionsVisible;
                layoutNode.IsVisible = vm.IsSheathingLayoutVisible;
                divisionProfile.IsVisible = vm.IsDivisionProfileVisible;
                markNode.IsVisible = vm.IsMarkSettingsVisible;

                additionalOpeningOffsets.IsVisible = vm.IsOpeningVisible;
                // L, V and T nodes combine the host flag with the configuration; their corner tabs
                // follow the configuration only and are reached only through their node.
                lConnectionNode.IsVisible = isVisibleTreeOrTab && vm.IsLConnectionVisible;
                lOuterCornerTab.IsVisible = vm.IsLConnectionOuterCornerVisible;
                lInnerCornerTab.IsVisible = vm.IsLConnectionInnerCornerVisible;

                vConnectionNode.IsVisible = isVisibleTreeOrTab && vm.IsVConnectionVisible;
                vOuterCornerTab.IsVisible = vm.IsVConnectionOuterCornerVisible;
                vInnerCornerTab.IsVisible = vm.IsVConnectionInnerCornerVisible;
                tConnectionNode.IsVisible = isVisibleTreeOrTab && vm.IsTConnectionVisible;

                // The free end node follows IsEndConnectionVisible alone.
                freeConnectionNode.IsVisible = vm.IsEndConnectionVisible;

                // The start–end tab keeps the host gate applied at construction, so a floor frame
                // without OPEN_ALL_TREE never shows it.
                freeStartEndInnerTab.IsVisible = isVisibleTreeOrTab && vm.IsStartEndConnectionVisible;
                totallyFreeStartTab.IsVisible = vm.IsFreeStartConnectionVisible;
                totallyFreeEndTab.IsVisible = vm.IsFreeEndConnectionVisible;
            };
        }

        /// <summary>
        /// Builds the sheathing tree with the same node order and CNC node as the part tree. It
        /// uses dedicated tab classes, and each section has separate inner and outer sheathing
        /// tabs. The handler at the end combines inner or outer sheathing visibility with each
        /// section's own flag.
        /// </summary>
        private void InitTabsSheathingConfiguration(SheathingConfigurationVM sheathingConfigVm, bool isVisibleTreeOrTab)
        {
            // Each settings section prepares its display attributes before binding. Dimensions and
            // L pass false and V passes true; T, free end, layout, mark and opening offsets use
            // the parameterless call.
            sheathingConfigVm.SheatingDimensionSettings.InitDisplayAttributes(false);
            sheathingConfigVm.LConnectionSettings.InitDisplayAttributes(false);
            sheathingConfigVm.VConnectionSettings.InitDisplayAttributes(true);
            sheathingConfigVm.TConnectionSettings.InitDisplayAttributes();
            sheathingConfigVm.FreeEndConnectionSettings.InitDisplayAttributes();
            sheathingConfigVm.SheatingLayoutSettings.InitDisplayAttributes();
            sheathingConfigVm.SheatingMarkSettings.InitDisplayAttributes();
            sheathingConfigVm.AdditionalOpeningOffsets.InitDisplayAttributes();

            // Dedicated tab class bound to the dimension settings; the handler below toggles this
            // tab together with its node.
            SheatingDimensionsTabProvider sheathingTabProvider = new Tabs.SheatingDimensionsTabProvider();
            sheathingTabProvider.Data = sheathingConfigVm.SheatingDimensionSettings;

            string p1G1GTabSheathingDimensions = Localization.GetString("globalCaptionSheatingDimensions");
            var p1G1GTabsSheathingDimensions = new ObservableCollectionEx<ITreeViewTabProvider>() { sheathingTabProvider };

            var sheathingDimensions = new TreeViewNodeProvider(p1G1GTabSheathingDimensions, p1G1GTabsSheathingDimensions, "SheatingDimensions");
            // Icons come from the sheathing folder set, which differs from the part folder set by
            // the NonSheathingParts segment.
            sheathingDimensions.ImageResourceName = TreeImagesBasePathSheathingConf + "SheathingDimensionsTree.png";
            sheathingDimensions.Data = sheathingConfigVm.SheatingDimensionSettings;

            TreeNodes.Add(sheathingDimensions);

            //SHEATHING LAYOUT - SINGLE

            SheatingLayoutInnerTabProvider layoutInnerTabProvider = new SheatingLayoutInnerTabProvider();
            // Layout and division profile tabs share the same InnerSheathing and OuterSheathing
            // objects, so one edit shows up on both nodes.
            layoutInnerTabProvider.Data = sheathingConfigVm.SheatingLayoutSettings.InnerSheathing;

            SheatingLayoutOuterTabProvider layoutOuterTabProvider = new SheatingLayoutOuterTabProvider();
            layoutOuterTabProvider.Data = sheathingConfigVm.SheatingLayoutSettings.OuterSheathing;

            DivisionProfileInnerTabProvider divisionProfileInnerTabProvider = new DivisionProfileInnerTabProvider();
            divisionProfileInnerTabProvider.Data = sheathingConfigVm.SheatingLayoutSettings.InnerSheathing;

            DivisionProfileOuterTabProvider divisionProfileOuterTabProvider = new DivisionProfileOuterTabProvider();
            divisionProfileOuterTabProvider.Data = sheathingConfigVm.SheatingLayoutSettings.OuterSheathing;


            string p1G2GSheathingLayout = Localization.GetString("globalCaptionSheathingLayout");
            // The layout node lists the inner tab before the outer tab; the division profile
            // collection below keeps the same order.
            var p1G2GTabsSheathingLayout = new ObservableCollectionEx<ITreeViewTabProvider>() { layoutInnerTabProvider, layoutOuterTabProvider };

            string p1G3GDivisionProfile = Localization.GetString("globalCaptionDivisionProfile");
            var p1G3GTabsDivisionProfile = new ObservableCollectionEx<ITreeViewTabProvider>()
                { divisionProfileInnerTabProvider, divisionProfileOuterTabProvider };

            var layoutNode = new TreeViewNodeProvider(p1G2GSheathingLayout, p1G2GTabsSheathingLayout, "SheathingLayout");
            layoutNode.ImageResourceName = TreeImagesBasePathSheathingConf + "SheathingLayoutTree.png";
            // The layout and division profile nodes both use SheatingLayoutSettings as Data and
            // the same icon file.
            layoutNode.Data = sheathingConfigVm.SheatingLayoutSettings;

            TreeNodes.Add(layoutNode);
            
            var divisionProfileNode = new TreeViewNodeProvider(p1G3GDivisionProfile, p1G3GTabsDivisionProfile, "DivisionProfile");
            divisionProfileNode.ImageResourceName = TreeImagesBasePathSheathingConf + "SheathingLayoutTree.png";
            divisionProfileNode.Data = sheathingConfigVm.SheatingLayoutSettings;

            TreeNodes.Add(divisionProfileNode);

            //SHEATHING MARK

            SheatingMarkInnerTabProvider markInnerTab = new SheatingMarkInnerTabProvider();
            // The mark tabs split into inner and outer sub-objects of the mark settings, while the
            // node binds to the whole mark settings object.
            markInnerTab.Data = sheathingConfigVm.SheatingMarkSettings.InnerSheathing;

            SheatingMarkOuterTabProvider markOuterTab = new SheatingMarkOuterTabProvider();
            markOuterTab.Data = sheathingConfigVm.SheatingMarkSettings.OuterSheathing;

            string p1G4GSheatingMark = Localization.GetString("globalCaptionSheathingMark");
            var p1G4GTabsSheathingMark = new ObservableCollectionEx<ITreeViewTabProvider>() { markInnerTab, markOuterTab };

            var markNode = new TreeViewNodeProvider(p1G4GSheatingMark, p1G4GTabsSheathingMark, "SheathingMark");
            markNode.ImageResourceName = TreeImagesBasePathSheathingConf + "SheathingLayoutTree.png";
            markNode.Data = sheathingConfigVm.SheatingMarkSettings;

            TreeNodes.Add(markNode);

            //ADDITIONAL OPENING OFFSET
            AdditionalOpeningOffsetInnerTabProvider offsetInner = new Tabs.Layout.AdditionalOpeningOffsetInnerTabProvider();
            // Opening offsets are also split into inner and outer sheathing tabs.
            offsetInner.Data = sheathingConfigVm.AdditionalOpeningOffsets.InnerSheathing;

            AdditionalOpeningOffsetOutterTabProvider offsetOuter = new AdditionalOpeningOffsetOutterTabProvider();
            offsetOuter.Data = sheathingConfigVm.AdditionalOpeningOffsets.OuterSheathing;

            string p1G5GOpening = Localization.GetString("globalCaptionOpening");
            var p1G5GTabsOpening = new ObservableCollectionEx<ITreeViewTabProvider>() { offsetInner, offsetOuter };

            var additionalOpeningOffsets = new TreeViewNodeProvider(p1G5GOpening, p1G5GTabsOpening, "Opening");
            additionalOpeningOffsets.ImageResourceName = TreeImagesBasePathSheathingConf + "OpeningTree.png";
            additionalOpeningOffsets.Data = sheathingConfigVm.AdditionalOpeningOffsets;
            TreeNodes.Add(additionalOpeningOffsets);

            //L

            LOutterCornerInnerTabProvider lOuterCornerInnerTab = new LOutterCornerInnerTabProvider();
            // Four L tabs, one for each pairing of outer or inner corner with inner or outer
            // sheathing, each bound to its own sub-object.
            lOuterCornerInnerTab.Data = sheathingConfigVm.LConnectionSettings.OuterCornerInnerSheatingSettings;

            LOuterCornerOuterTabProvider lOuterCornerOuterTab = new LOuterCornerOuterTabProvider();
            lOuterCornerOuterTab.Data = sheathingConfigVm.LConnectionSettings.OuterCornerOuterSheatingSettings;

            LInnerCornerOuterTabProvider lInnerCornerOuterTab = new LInnerCornerOuterTabProvider();
            lInnerCornerOuterTab.Data = sheathingConfigVm.LConnectionSettings.InnerCornerOuterSheatingSettings;

            LInnerCornerInnerTabProvider lInnerCornerInnerTab = new LInnerCornerInnerTabProvider();
            lInnerCornerInnerTab.Data = sheathingConfigVm.LConnectionSettings.InnerCornerInnerSheatingSettings;


            // The T tab is created here but only added to the T node further down; tree order
            // follows the Add calls, not the order objects are created.
            ConnectionTabProvider tConnectionTab = new Tabs.ConnectionTabProvider();
            // Unlike the part tree, the T tab binds to the Settings sub-object while the T node
            // keeps the whole T connection settings.
            tConnectionTab.Data = sheathingConfigVm.TConnectionSettings.Settings;

            string p1G6GLCaptTree = Localization.GetString("globalCaptionLConnection");
            var p1G6GTabsLConnection = new ObservableCollectionEx<ITreeViewTabProvider>()
                { lOuterCornerInnerTab, lInnerCornerInnerTab, lOuterCornerOuterTab, lInnerCornerOuterTab };

            // Tab order is outer-inner, inner-inner, outer-outer, inner-outer, so both inner
            // sheathing tabs come before the outer ones.
            var lConnectionNode = new TreeViewNodeProvider(p1G6GLCaptTree, p1G6GTabsLConnection, "LOutterCornerInner");
            lConnectionNode.ImageResourceName = TreeImagesBasePathSheathingConf + "LConnectionTree.png";
            lConnectionNode.Data = sheathingConfigVm.LConnectionSettings;
            // Host-gated like the part L node.
            lConnectionNode.IsVisible = isVisibleTreeOrTab;

            TreeNodes.Add(lConnectionNode);

            //V

            GenericMouseMoveChangeImageTabProviderBase vOuterCornerInnerTab =
                new GenericMouseMoveChangeImageTabProviderBase(
                    "PartConnectionSettingsTab", Localization.GetString("globalCaptionOuterInnerSheating"),
                    "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\V\\Outer-Corner-Inner-Sheating\\",
                    "LConnectionTree_Tab1");
            // The V tabs here use the generic tab with the non-part Images folders and a different
            // tab name from the part tree's V tabs.
            vOuterCornerInnerTab.Data = sheathingConfigVm.VConnectionSettings.OuterCornerInnerSheatingSettings;

            GenericMouseMoveChangeImageTabProviderBase vOuterCornerOuterTab =
                new GenericMouseMoveChangeImageTabProviderBase(
                    "PartConnectionSettingsTab", Localization.GetString("globalCaptionOuterOutterSheating"),
                    "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\V\\Outer-Corner-Outer-Sheating\\",
                    "LConnectionTree_Tab3");
            // Outer corner with outer sheathing; its image name differs from the inner sheathing
            // tabs.
            vOuterCornerOuterTab.Data = sheathingConfigVm.VConnectionSettings.OuterCornerOuterSheatingSettings;

            GenericMouseMoveChangeImageTabProviderBase vInnerConerOuterTab =
                new GenericMouseMoveChangeImageTabProviderBase(
                    "PartConnectionSettingsTab", Localization.GetString("globalCaptionInnerOuterSheating"),
                    "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\V\\Inner-Corner-Outer-Sheating\\",
                    "LConnectionTree_Tab4");
            // Inner corner with outer sheathing, bound to its own V sub-object.
            vInnerConerOuterTab.Data = sheathingConfigVm.VConnectionSettings.InnerCornerOuterSheatingSettings;

            GenericMouseMoveChangeImageTabProviderBase vInnerCornerInnerTab = new GenericMouseMoveChangeImageTabProviderBase(
                "PartConnectionSettingsTab", Localization.GetString("globalCaptionInnerInnerSheating"),
                "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\V\\Inner-Corner-Inner-Sheating\\",
                "LConnectionTree_Tab2");
            // Inner corner with inner sheathing, the fourth of the V pairings.
            vInnerCornerInnerTab.Data = sheathingConfigVm.VConnectionSettings.InnerCornerInnerSheatingSettings;




            string p1G7GTabV = Localization.GetString("globalCaptionVConnectionTree");
            // Same inner-first order as the L node, which differs from the order in which the V
            // tabs were created.
            var p1G7GTabsVConnection = new ObservableCollectionEx<ITreeViewTabProvider>()
                { vOuterCornerInnerTab, vInnerCornerInnerTab, vOuterCornerOuterTab, vInnerConerOuterTab };

            var vConnectionNode = new TreeViewNodeProvider(p1G7GTabV, p1G7GTabsVConnection, "LOutterCornerInner");
            vConnectionNode.ImageResourceName = TreeImagesBasePathSheathingConf + "VConnectionTree.png";
            vConnectionNode.Data = sheathingConfigVm.VConnectionSettings;
            // Host-gated like the L node.
            vConnectionNode.IsVisible = isVisibleTreeOrTab;

            TreeNodes.Add(vConnectionNode);

            //F

            FreeStartEndInner freeStartEndInnerTab = new FreeStartEndInner();
            // Start–end tabs exist for both inner and outer sheathing, and both are host-gated at
            // construction.
            freeStartEndInnerTab.Data = sheathingConfigVm.FreeEndConnectionSettings.StartEndConnectionInnerSheatingSettings;
            freeStartEndInnerTab.IsVisible = isVisibleTreeOrTab;

            FreeStartEndOuter freeStartEndOuterTab = new FreeStartEndOuter();
            freeStartEndOuterTab.Data = sheathingConfigVm.FreeEndConnectionSettings.StartEndConnectionOuterSheatingSettings;
            freeStartEndOuterTab.IsVisible = isVisibleTreeOrTab;

            FreeEndStartTabProvider totallyFreeStartTabProvider = new FreeEndStartTabProvider();
            // The free start and free end tabs are shared by both sheathing sides and are not
            // host-gated.
            totallyFreeStartTabProvider.Data = sheathingConfigVm.FreeEndConnectionSettings.FreeEndConnectionSheatingSettings;

            FreeEndEndTabProvider totallyFreeEndTabProvider = new FreeEndEndTabProvider();
            totallyFreeEndTabProvider.Data = sheathingConfigVm.FreeEndConnectionSettings.FreeEndEndConnectionSheatingSettings;


            string p1G8GFreeEnd = Localization.GetString("globalCaptionFreeEndConnection");
            // Four tabs: start–end inner, start–end outer, free start, free end.
            var p1G8GTabsFreeEnd = new ObservableCollectionEx<ITreeViewTabProvider>()
                { freeStartEndInnerTab, freeStartEndOuterTab, totallyFreeStartTabProvider, totallyFreeEndTabProvider };

            var freeConnectionNode = new TreeViewNodeProvider(p1G8GFreeEnd, p1G8GTabsFreeEnd, "FConnection");
            freeConnectionNode.ImageResourceName = TreeImagesBasePathSheathingConf + "EndConnectionTree.png";

            freeConnectionNode.Data = sheathingConfigVm.FreeEndConnectionSettings;
            TreeNodes.Add(freeConnectionNode);

            //T

            

            string p1G9GTabT = Localization.GetString("globalCaptionTConnection");
            // The T node's only tab is the one created earlier next to the L tabs.
            var p1G9GTabsTConnection = new ObservableCollectionEx<ITreeViewTabProvider>() { tConnectionTab };

            var tConnectionNode = new TreeViewNodeProvider(p1G9GTabT, p1G9GTabsTConnection, "TConnection");
            tConnectionNode.ImageResourceName = TreeImagesBasePathSheathingConf + "TConnectionTree.png";
            tConnectionNode.Data = sheathingConfigVm.TConnectionSettings;
            // Host-gated like L and V.
            tConnectionNode.IsVisible = isVisibleTreeOrTab;

            TreeNodes.Add(tConnectionNode);

            CncNailingTab cncTab = new Tabs.Cnc.CncNailingTab();
            // Bound to the sheathing CNC nailing settings; no DisplayName is assigned here.
            cncTab.Data = sheathingConfigVm.CncNailingSettings;

            string p1G10GCmcNailSheathConf = Localization.GetString("globalCaptionSheathingCncNailing");
            var P1G10GTabsCncNailSheath = new ObservableCollectionEx<ITreeViewTabProvider>() { cncTab };

            var sheathingCncNodeConf = new TreeViewNodeProvider(p1G10GCmcNailSheathConf, P1G10GTabsCncNailSheath,
                "SheathingCncNailing");
            sheathingCncNodeConf.ImageResourceName = TreeImagesBasePathSheathingConf + "SheathingLayoutTree.png";
            sheathingCncNodeConf.Data = sheathingConfigVm.SheatingLayoutSettings;
            // Visible only with OPEN_ALL_TREE; the handler below never changes it.
            sheathingCncNodeConf.IsVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE;

            TreeNodes.Add(sheathingCncNodeConf);

            //SUB TREE INIT

            TreeNodes.ForEachExt(x => { x.SetVerticalListViewItems(); });

            sheathingConfigVm.VisibilityChanged += delegate(object sender, SheathingConfigurationVM.VisibilityChangedEventArgs args)
            {
                // Runs on each VisibilityChanged raised by the sheathing configuration.
                // Sheathing-side tabs need both their side and their section flag. Example: inner
                // visible, outer hidden and L outer corner visible shows the outer-corner
                // inner-sheathing tab and hides the outer-corner outer-sheathing tab.
                var vm = args.VisibilitySettings;

                // The dimensions tab and node are toggled together by the same flag.
                sheathingTabProvider.IsVisible = vm.IsSheathingDimensionsVisible;
                sheathingDimensions.IsVisible = vm.IsSheathingDimensionsVisible;
                
                layoutNode.IsVisible = vm.IsSheathingLayoutVisible;
                // Layout, division profile, mark and opening tabs follow only the inner or outer
                // sheathing flag; their nodes follow the section flag.
                layoutInnerTabProvider.IsVisible = vm.IsInnerSheathingVisible;
                layoutOuterTabProvider.IsVisible = vm.IsOuterSheathingVisible;

                divisionProfileNode.IsVisible = vm.IsDivisionProfileVisible;
                divisionProfileInnerTabProvider.IsVisible = vm.IsInnerSheathingVisible;
                divisionProfileOuterTabProvider.IsVisible = vm.IsOuterSheathingVisible;

                markNode.IsVisible = vm.IsMarkSettingsVisible;
                markInnerTab.IsVisible = vm.IsInnerSheathingVisible;
                markOuterTab.IsVisible = vm.IsOuterSheathingVisible;

                additionalOpeningOffsets.IsVisible = vm.IsOpeningVisible;
                offsetInner.IsVisible = vm.IsInnerSheathingVisible;
                offsetOuter.IsVisible = vm.IsOuterSheathingVisible;

                // Connection nodes keep the host gate, and their corner tabs combine sheathing
                // side with corner type.
                lConnectionNode.IsVisible = isVisibleTreeOrTab && vm.IsLConnectionVisible;
                lOuterCornerInnerTab.IsVisible = vm.IsInnerSheathingVisible && vm.IsLConnectionOuterCornerVisible;
                lInnerCornerInnerTab.IsVisible = vm.IsInnerSheathingVisible && vm.IsLConnectionInnerCornerVisible;
                lOuterCornerOuterTab.IsVisible = vm.IsOuterSheathingVisible && vm.IsLConnectionOuterCornerVisible;
                lInnerCornerOuterTab.IsVisible = vm.IsOuterSheathingVisible && vm.IsLConnectionInnerCornerVisible;

                vConnectionNode.IsVisible = isVisibleTreeOrTab && vm.IsVConnectionVisible;
                vOuterCornerInnerTab.IsVisible = vm.IsInnerSheathingVisible && vm.IsVConnectionOuterCornerVisible;
                vInnerCornerInnerTab.IsVisible = vm.IsInnerSheathingVisible && vm.IsVConnectionInnerCornerVisible;

                vOuterCornerOuterTab.IsVisible = vm.IsOuterSheathingVisible && vm.IsVConnectionOuterCornerVisible;
                vInnerConerOuterTab.IsVisible = vm.IsOuterSheathingVisible && vm.IsVConnectionInnerCornerVisible;

                freeConnectionNode.IsVisible = vm.IsEndConnectionVisible;
                // Start–end tabs need three conditions: the host flag, the start–end flag and
                // their sheathing side. With inner sheathing hidden, only the outer start–end tab
                // can appear.
                freeStartEndInnerTab.IsVisible = isVisibleTreeOrTab && vm.IsStartEndConnectionVisible && vm.IsInnerSheathingVisible;
                freeStartEndOuterTab.IsVisible = isVisibleTreeOrTab && vm.IsStartEndConnectionVisible && vm.IsOuterSheathingVisible;
                // Free start and free end tabs ignore both the host flag and the sheathing side.
                totallyFreeStartTabProvider.IsVisible = vm.IsFreeStartConnectionVisible;
                totallyFreeEndTabProvider.IsVisible = vm.IsFreeEndConnectionVisible;
                tConnectionNode.IsVisible = isVisibleTreeOrTab && vm.IsTConnectionVisible;
            };

        }

        /// <summary>
        /// Handles every PropertyChanged from the configuration and the explicit call from
        /// InitTabs. It ignores sender and event arguments, so any property change refreshes every
        /// tab of every node, whether or not that node is visible.
        /// </summary>
        private void SettingsChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Tabs take part by exposing a public method with this name; a tab without one is
                // skipped.
                const string imagesTabsRefreshMethodName = "RefreshTabImages";

                // The outer catch ends the whole refresh on a failure while enumerating, for
                // example if a node's tab collection cannot be read.
                foreach (var item in TreeNodes)
                {
                    foreach (var tab in item.TabsProvider)
                    {
                        //change colors
                        try
                        {
                            // GetMethod with only a name finds public methods and throws
                            // AmbiguousMatchException when several overloads share the name; the
                            // inner catch then skips just that tab.
                            var m = tab.GetType().GetMethod(imagesTabsRefreshMethodName);

                            if (m != null)
                            {
                                // Refreshes happen only for the two supported configuration types,
                                // matching the two builders in InitTabs.
                                if (EffectiveConfigurationVm is PartConfigurationVM || EffectiveConfigurationVm is SheathingConfigurationVM)
                                {
                                    // The configuration is passed as the single argument. A
                                    // signature that does not accept it makes Invoke throw, and
                                    // the inner catch lets the loop continue with the next tab.
                                    m.Invoke(tab, new object[] { EffectiveConfigurationVm });
                                }
                            }
                        }
                        catch 
                        {
                            //ignored
                        }
                    }
                }

            }
            catch
            {
                //ignored
            }

        }

    }
}
