/*
 * Builds the layout of the framing settings tree and applies it to the dialog. Each node carries a
 * caption, a tree icon pack URI, a visibility flag and a preview image key, and these depend on
 * the host type and the configuration. The layouts are built in layers, so the order of
 * assignments decides which value survives. The host-type constructor copies a floor or roof
 * layout in through SetTo. GetLogInfo starts from the wall layout, GetSidingInfo edits the log
 * layout, and GetVerticalSidingInfo and GetBattenInfo edit the siding layout. The tab-collection
 * overload of SetTo pushes captions, icons and visibility into the dialog tabs by tab TAG,
 * GetPreviewImage maps a tag and stud type to a preview key using Ct and Ft, and SetTabNames
 * renames parameter providers through StudTypeUtilities.
 */
using System.Linq;

using Autodesk.Revit.DB.Structure;

using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;

using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Holds twenty TreeNodeInfoVM nodes in private fields, each exposed through a read-write
    /// property. Every instance gets its own new node objects from the field initializers.
    /// SetTo(TreeNodesInfoVM) then replaces them with references that another instance also holds.
    /// </summary>
    public class TreeNodesInfoVM
    {
        /// <summary>
        /// Defaults to floor, but the parameterless constructor never changes it. Only the factory
        /// methods and the host-type constructor set Ft.
        /// </summary>
        private FrameHostType _ft = FrameHostType.FloorFrame;

        /// <summary>
        /// Has no initializer, so Ct keeps the enum's default value until a factory or SetTo
        /// assigns it. The host-type constructor sets it only for non-wall hosts, through the
        /// copied layout's value of Wood.
        /// </summary>
        private ConfigurationType ct;

        /// <summary>
        /// The four arguments are the caption, the tree icon pack URI, the tag and the preview key.
        /// The factories below overwrite the icon and preview per layout.
        /// </summary>
        private TreeNodeInfoVM _commonSettings = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionCommonSettings", ""), "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Common_Settings.png", "CommonSettings", "WallFrame");

        /// <summary>
        /// The literal caption here never reaches the tree. Both constructors run the parameterless
        /// one, which replaces it with the host string plus the localized framing caption. Its icon
        /// is the same file as the common settings node's until a factory replaces it.
        /// </summary>
        private TreeNodeInfoVM _wallFraming = new TreeNodeInfoVM("Wall Framing", "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Common_Settings.png", "WallFraming", "OpeningFrame");

        /// <summary>
        /// The window and opening nodes both start with the preview key "OpeningFrame", so a
        /// factory prefix such as "Floor" turns both into "FloorOpeningFrame".
        /// </summary>
        private TreeNodeInfoVM _windowFraming = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionWindowFraming", ""), "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Window_Framing.png", "WindowFraming", "OpeningFrame");

        /// <summary>
        /// The door node's default preview key is "DoorFraming", unlike the "OpeningFrame" key of
        /// the window and opening nodes, so GetFloorInfo turns it into "FloorDoorFraming" rather
        /// than "FloorOpeningFrame".
        /// </summary>
        private TreeNodeInfoVM _doorFraming = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionDoorFraming", ""), "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Door_Framing.png", "DoorFraming", "DoorFraming");

        /// <summary>
        /// This node's preview key is also the last fallback in GetPreviewImage, returned when a
        /// branch there throws, so changing it affects more than the opening tab.
        /// </summary>
        private TreeNodeInfoVM _openingFraming = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionOpeningFraming", ""), "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Opening_Framing.png", "OpeningFraming", "OpeningFrame");

        /// <summary>
        /// The tag stored on a node is not what the dialog matches on. SetTo(TreeTabs) finds each
        /// tab by a literal tag string and passes the node explicitly, so renaming a node tag does
        /// not rename the tab lookup, or the other way round.
        /// </summary>
        private TreeNodeInfoVM _lConnection = new TreeNodeInfoVM("L Connection", "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\L_Connections.png", "LConnection", "OpeningFrame");

        private TreeNodeInfoVM _tConnection = new TreeNodeInfoVM("T Connection", "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\T_Connections.png", "TConnection", "OpeningFrame");

        /// <summary>
        /// The key used here, "globalCaptionFreeEndConnection", is overwritten in the parameterless
        /// constructor by the value of "globalCaptionFConnection". Changing this key alone
        /// therefore has no visible effect.
        /// </summary>
        private TreeNodeInfoVM _fConnection = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionFreeEndConnection", ""), "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Free_End_Connection.png", "FConnection", "OpeningFrame");

        /// <summary>
        /// The parameterless constructor reads this same key again, so the caption from the
        /// initializer and the one from the constructor come from the same resource.
        /// </summary>
        private TreeNodeInfoVM _vConnection = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionVConnectionTree", ""), "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\V_Connections.png", "VConnection", "OpeningFrame");

        /// <summary>
        /// Wall layouts keep this ridge caption. The floor and roof factories switch it to
        /// "globalCaptionRidgeStudFloor", and their prefix pass turns its "OpeningFrame" preview
        /// into "FloorOpeningFrame" or "RoofOpeningFrame".
        /// </summary>
        private TreeNodeInfoVM _ridge = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionRidgeStud", ""), "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Ridge.png", "Ridge", "OpeningFrame");

        /// <summary>
        /// GetFloorInfo turns the preview "Nogging" into "FloorNogging". That is the same string
        /// GetPreviewImage builds for a NoggingStud on tag "Nogging" when Ct is Wood and the host
        /// is not a wall.
        /// </summary>
        private TreeNodeInfoVM _nogging = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionNogging1", ""), "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png", "Nogging", "Nogging");

        /// <summary>
        /// Shares the "Nogging" tag with the first nogging node. The tree tabs are matched to it
        /// through "Nogging2" and "Bridging2" in SetTo, not through this tag.
        /// </summary>
        private TreeNodeInfoVM _nogging2 = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionNogging2", ""), "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png", "Nogging", "Bridging");

        /// <summary>
        /// The preview key "SecondaryNoggingNotAlternating" gets the floor or roof prefix in those
        /// factories, giving for example "FloorSecondaryNoggingNotAlternating".
        /// </summary>
        private TreeNodeInfoVM _verticalNogging = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionVerticalNoggingTree", ""), "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\SecondaryNoging.png", "Nogging", "SecondaryNoggingNotAlternating");

        /// <summary>
        /// The floor and roof factories do not prefix the previews of this node, the two
        /// additional-element nodes, the vertical-holes node, the two details nodes or the brace.
        /// These nodes keep their initializer keys, such as "HorizontalServiceHoles", in those
        /// layouts.
        /// </summary>
        private TreeNodeInfoVM _cutOpenings = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabHorizontalServiceHoles", ""), "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\CutOpenings.png", "Nogging", "HorizontalServiceHoles");

        private TreeNodeInfoVM _horAdditionalElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("treeHorizontalAdditionalElements", ""), "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\AddHor.png", "Nogging", "AddHorElement");

        /// <summary>
        /// The dialog tab for this node is found by the tag "VerHoleElements" in SetTo(TreeTabs).
        /// The same tag is in the list of tabs that SetTabNames leaves unnamed.
        /// </summary>
        private TreeNodeInfoVM _vertHolesElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabVerticalServiceHoles", ""), "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalHoles.png", "Nogging", "AddVerHoles");

        /// <summary>
        /// Uses the vertical-holes icon, and shares the preview key "AddDetailsonHorizontal" with
        /// the details-on-horizontal node below.
        /// </summary>
        private TreeNodeInfoVM _detailsOnStud = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabDetailsOnStud", ""), "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalHoles.png", "Nogging", "AddDetailsonHorizontal");

        private TreeNodeInfoVM _detailsOnHorElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("tabDetailsOnHorizontal", ""), "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\DetailsOnHorizontal.png", "Nogging", "AddDetailsonHorizontal");

        /// <summary>
        /// The floor and roof factories assign this same caption key again, so this caption is the
        /// same in every layout built here.
        /// </summary>
        private TreeNodeInfoVM _verAdditionalElements = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionAdditionalStud", ""), "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\AddVer.png", "Nogging", "AddVerElement");

        /// <summary>
        /// Brace visibility is set to false by GetLogInfo and GetNailerInfo. GetSidingInfo then
        /// sets it from IsBraceVisible, and the layouts built on siding keep that value. Wall,
        /// floor and roof layouts never set it.
        /// </summary>
        private TreeNodeInfoVM _brace = new TreeNodeInfoVM(FramingLocalizationUtils.GetString("globalCaptionBracing", ""), "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Bracing.png", "Brace", "Bracing");

        /// <summary>
        /// Read only by GetPreviewImage, and only when Ct is Wood: any host other than WallFrame
        /// then selects the "Floor" prefix. Layouts built on GetLogInfo keep WallFrame here even
        /// when the factory is given a floor or roof host.
        /// </summary>
        public FrameHostType Ft
        {
            get
            {
                return _ft;
            }
            set
            {
                // Any enum value is accepted here, including host types that the constructor and
                // factories treat as a floor.
                _ft = value;
            }
        }

        /// <summary>
        /// Chooses the preview prefix in GetPreviewImage and is passed into the naming in
        /// SetTabNames. The visibility helpers take it as an argument but do not read it.
        /// </summary>
        public ConfigurationType Ct
        {
            get
            {
                return ct;
            }
            set
            {
                ct = value;
            }
        }

        /// <summary>
        /// These setters replace the node reference itself. SetTo(TreeNodesInfoVM) uses them, so
        /// the target shares node objects with the source instead of receiving copies of their
        /// values.
        /// </summary>
        public TreeNodeInfoVM CommonSettings
        {
            get
            {
                return _commonSettings;
            }
            set
            {
                _commonSettings = value;
            }
        }

        public TreeNodeInfoVM WallFraming
        {
            get
            {
                return _wallFraming;
            }
            set
            {
                _wallFraming = value;
            }
        }

        public TreeNodeInfoVM WindowFraming
        {
            get
            {
                return _windowFraming;
            }
            set
            {
                _windowFraming = value;
            }
        }

        public TreeNodeInfoVM DoorFraming
        {
            get
            {
                return _doorFraming;
            }
            set
            {
                _doorFraming = value;
            }
        }

        public TreeNodeInfoVM OpeningFraming
        {
            get
            {
                return _openingFraming;
            }
            set
            {
                _openingFraming = value;
            }
        }

        public TreeNodeInfoVM LConnection
        {
            get
            {
                return _lConnection;
            }
            set
            {
                _lConnection = value;
            }
        }

        public TreeNodeInfoVM TConnection
        {
            get
            {
                return _tConnection;
            }
            set
            {
                _tConnection = value;
            }
        }

        public TreeNodeInfoVM FConnection
        {
            get
            {
                return _fConnection;
            }
            set
            {
                _fConnection = value;
            }
        }

        public TreeNodeInfoVM VConnection
        {
            get
            {
                return _vConnection;
            }
            set
            {
                _vConnection = value;
            }
        }

        public TreeNodeInfoVM Ridge
        {
            get
            {
                return _ridge;
            }
            set
            {
                _ridge = value;
            }
        }

        public TreeNodeInfoVM Nogging
        {
            get
            {
                return _nogging;
            }
            set
            {
                _nogging = value;
            }
        }

        public TreeNodeInfoVM Nogging2
        {
            get
            {
                return _nogging2;
            }
            set
            {
                _nogging2 = value;
            }
        }

        public TreeNodeInfoVM VerticalNogging
        {
            get
            {
                return _verticalNogging;
            }
            set
            {
                _verticalNogging = value;
            }
        }

        public TreeNodeInfoVM CutOpenings
        {
            get
            {
                return _cutOpenings;
            }
            set
            {
                _cutOpenings = value;
            }
        }

        public TreeNodeInfoVM HorAdditionalElements
        {
            get
            {
                return _horAdditionalElements;
            }
            set
            {
                _horAdditionalElements = value;
            }
        }

        public TreeNodeInfoVM VertHolesElements
        {
            get
            {
                return _vertHolesElements;
            }
            set
            {
                _vertHolesElements = value;
            }
        }

        public TreeNodeInfoVM DetailsOnStud
        {
            get
            {
                return _detailsOnStud;
            }
            set
            {
                _detailsOnStud = value;
            }
        }

        public TreeNodeInfoVM DetailsOnHorElements
        {
            get
            {
                return _detailsOnHorElements;
            }
            set
            {
                _detailsOnHorElements = value;
            }
        }

        public TreeNodeInfoVM VerAdditionalElements
        {
            get
            {
                return _verAdditionalElements;
            }
            set
            {
                _verAdditionalElements = value;
            }
        }

        public TreeNodeInfoVM Brace
        {
            get
            {
                return _brace;
            }
            set
            {
                _brace = value;
            }
        }

        /// <summary>
        /// mt only chooses between the wood and the steel nogging icon and preview. It is not
        /// stored, and Ct is not derived from it.
        /// </summary>
        public TreeNodesInfoVM(FrameHostType ft, StructuralMaterialType mt = StructuralMaterialType.Wood)
        : this()
        {
            // For a host other than WallFrame and RoofFrame, SetTo overwrites this with FloorFrame
            // when the floor layout is copied in below. The Nogging icon path further down still
            // uses the original ft.
            Ft = ft;

            // Floor and roof layouts are built as separate objects and their node references are
            // then copied into this one. Wall framing keeps the field defaults.
            if(ft != FrameHostType.WallFrame)
            {
                // Any host type other than WallFrame and RoofFrame falls through to the floor
                // layout.
                if(ft == FrameHostType.RoofFrame)
                {
                    // The roof instance is dropped after SetTo. Its nodes remain only through this
                    // instance's fields, which also receive its Ct of Wood and Ft of RoofFrame.
                    GetRoofInfo().SetTo(this);
                }
                else
                {
                    // Replaces the nodes made by this instance's own initializers, together with
                    // the captions the parameterless constructor had set on them. The floor
                    // instance's nodes take their place, with their own captions.
                    GetFloorInfo().SetTo(this);
                }
            }

            // The steel branch runs after SetTo, so for floor and roof hosts its Nogging icons are
            // then replaced again by the host-specific ones set below.
            if(mt == StructuralMaterialType.Steel)
            {
                // These writes go to the nodes the fields hold now, so for floor and roof hosts
                // they change the nodes copied from the factory instance.
                _nogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Bridging.png";
                _nogging.TAG = "Nogging";

                // For a floor host this replaces "FloorNogging" from GetFloorInfo with the
                // unprefixed "Bridging". For a wall host it replaces the default "Nogging".
                _nogging.PreviewResourceImage = "Bridging";

                // For a wall host this steel icon stays, because the host-specific icons below are
                // applied only when ft is not WallFrame.
                _nogging2.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Bridging.png";
                _nogging2.TAG = "Nogging";
            }

            // Nogging2's preview key is always reset to "Bridging" here, whatever the material, so
            // any preview given to it before this line is overwritten.
            _nogging2.PreviewResourceImage = "Bridging";

            // For floor and roof hosts these Nogging icons replace both the ones copied from
            // GetFloorInfo/GetRoofInfo and the Bridging icons set for steel. The folder name comes
            // from the enum name, e.g. FrameHostType.RoofFrame gives
            // "...\Tree\RoofFrame\Noging.png", so renaming an enum member breaks the path.
            if(ft != FrameHostType.WallFrame)
            {
                // Uses the argument, not Ft. For a host that fell through to the floor layout, Ft
                // is already FloorFrame, but the folder name still comes from the enum member that
                // was passed in.
                string frameHostTypeString = ft.ToString();
                _nogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + frameHostTypeString + "\\Noging.png";
                // For floor and roof hosts this gives Nogging2 the same continuous-nogging path
                // that GetFloorInfo or GetRoofInfo already set for that folder.
                _nogging2.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + frameHostTypeString + "\\ContinuousNoging.png";
            }
        }

        /// <summary>
        /// Runs before the body of the host-type constructor and inside every factory. The captions
        /// set here are therefore the starting point that every layout edits further.
        /// </summary>
        public TreeNodesInfoVM()
        {
            // The caption depends on global state rather than on the host type given to the other
            // constructor. This constructor runs first, through ": this()", before Ft is assigned.
            _wallFraming.DisplayName = GLOBAL_STATE.GetFrameHostString() + " " + FramingLocalizationUtils.GetString("globalCaptionFraming", "");

            // For roofs the generic "<host> Framing" caption is fully replaced.
            if(GLOBAL_STATE.IsRoof())
            {
                _wallFraming.DisplayName = FramingLocalizationUtils.GetString("globalCaptionStudTopBottomPlateTreeNodeTextRoof", "");
            }

            // These localized captions replace the plain English captions that the field
            // initializers give the L and T connection nodes.
            LConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionLConnection", "");
            TConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTConnection", "");
            // This key is the same one the field initializer used for V. Of the four nodes, only
            // the L, T and F captions actually change here.
            VConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionVConnectionTree", "");
            FConnection.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFConnection", "");
        }

        /// <summary>
        /// Builds the floor layout. The caller copies the nodes into its own instance with SetTo,
        /// so every change made here reaches the dialog.
        /// </summary>
        public static TreeNodesInfoVM GetFloorInfo()
        {
            // A fresh instance is used so the field defaults can be reprefixed once. Applying the
            // prefix to an already prefixed instance would give keys such as
            // "FloorFloorOpeningFrame".
            TreeNodesInfoVM nodeInfo = new TreeNodesInfoVM();
            // SetTo copies both values to the caller, so a floor host ends up with Ft FloorFrame
            // and Ct Wood. With those values GetPreviewImage uses the "Floor" prefix.
            nodeInfo.Ft = FrameHostType.FloorFrame;
            nodeInfo.Ct = ConfigurationType.Wood;

            // Every icon here comes from the FloorFrame folder. That is the same folder name
            // ft.ToString() gives in the host-type constructor for a FloorFrame host.
            nodeInfo.CommonSettings.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Common_Settings.png";
            nodeInfo.WallFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Wall_Framing.png";
            nodeInfo.WindowFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Window_Framing.png";
            nodeInfo.DoorFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Door_Framing.png";
            nodeInfo.OpeningFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Opening_Framing.png";
            nodeInfo.LConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\L_Connections.png";
            nodeInfo.TConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\T_Connections.png";
            nodeInfo.FConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Free_End_Connection.png";
            nodeInfo.VConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\V_Connections.png";
            nodeInfo.Ridge.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Ridge.png";
            nodeInfo.Nogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Noging.png";
            nodeInfo.Nogging2.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\ContinuousNoging.png";
            // In floor layouts the vertical nogging node shares the continuous-nogging icon with
            // Nogging2.
            nodeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\ContinuousNoging.png";
            nodeInfo.Brace.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\Bracing.png";
            nodeInfo.HorAdditionalElements.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\AddHor.png";
            nodeInfo.VerAdditionalElements.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\AddVer.png";
            nodeInfo.CutOpenings.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\CutOpenings.png";
            nodeInfo.DetailsOnHorElements.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\DetailsOnHorizontal.png";
            // Details on stud reuses the details-on-horizontal icon.
            nodeInfo.DetailsOnStud.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\DetailsOnHorizontal.png";
            nodeInfo.VertHolesElements.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\FloorFrame\\VerticalHoles.png";

            // Set directly because the prefix pass below skips this node. It gives
            // "FloorWallFrame" in place of the initializer's "WallFrame".
            nodeInfo.CommonSettings.PreviewResourceImage = "FloorWallFrame";

            // Assigns the same caption key the initializer already used.
            nodeInfo.VerAdditionalElements.DisplayName = FramingLocalizationUtils.GetString("globalCaptionAdditionalStud", "");
            // The floor-specific resource keys replace the wall captions of the details and
            // service-hole nodes. GetRoofInfo uses these same floor keys.
            nodeInfo.DetailsOnStud.DisplayName = FramingLocalizationUtils.GetString("tabDetailsOnStudFloor", "");
            nodeInfo.DetailsOnHorElements.DisplayName = FramingLocalizationUtils.GetString("tabDetailsOnHorizontalFloor", "");
            nodeInfo.CutOpenings.DisplayName = FramingLocalizationUtils.GetString("tabHorizontalServiceHolesFloor", "");
            nodeInfo.VertHolesElements.DisplayName = FramingLocalizationUtils.GetString("tabVerticalServiceHolesFloor", "");

            // Only these six nodes get an explicit visibility. All other nodes keep what the
            // TreeNodeInfoVM constructor gave them. Window and ridge are shown, and door and the
            // L, T and V connections are hidden.
            nodeInfo.WindowFraming.IsVisible = true;
            nodeInfo.DoorFraming.IsVisible = false;
            nodeInfo.Ridge.IsVisible = true;
            nodeInfo.LConnection.IsVisible = false;
            nodeInfo.TConnection.IsVisible = false;
            nodeInfo.VConnection.IsVisible = false;

            // Replaces the wall ridge caption "globalCaptionRidgeStud" with the floor variant.
            // Roofs reuse this key.
            nodeInfo.Ridge.DisplayName = FramingLocalizationUtils.GetString("globalCaptionRidgeStudFloor", "");

            // The prefix turns the default preview keys into floor variants, e.g. "OpeningFrame"
            // becomes "FloorOpeningFrame" and "Nogging" becomes "FloorNogging".
            string pref = "Floor";
            nodeInfo.WallFraming.PreviewResourceImage = pref + nodeInfo.WallFraming.PreviewResourceImage;
            nodeInfo.WindowFraming.PreviewResourceImage = pref + nodeInfo.WindowFraming.PreviewResourceImage;
            nodeInfo.DoorFraming.PreviewResourceImage = pref + nodeInfo.DoorFraming.PreviewResourceImage;
            nodeInfo.OpeningFraming.PreviewResourceImage = pref + nodeInfo.OpeningFraming.PreviewResourceImage;
            nodeInfo.LConnection.PreviewResourceImage = pref + nodeInfo.LConnection.PreviewResourceImage;
            nodeInfo.TConnection.PreviewResourceImage = pref + nodeInfo.TConnection.PreviewResourceImage;
            nodeInfo.FConnection.PreviewResourceImage = pref + nodeInfo.FConnection.PreviewResourceImage;
            nodeInfo.VConnection.PreviewResourceImage = pref + nodeInfo.VConnection.PreviewResourceImage;
            nodeInfo.Ridge.PreviewResourceImage = pref + nodeInfo.Ridge.PreviewResourceImage;
            nodeInfo.Nogging.PreviewResourceImage = pref + nodeInfo.Nogging.PreviewResourceImage;
            // Nogging2 becomes "FloorBridging" here. When this layout is reached through the
            // host-type constructor, that constructor resets it to "Bridging" afterwards.
            nodeInfo.Nogging2.PreviewResourceImage = pref + nodeInfo.Nogging2.PreviewResourceImage;
            // VerticalNogging becomes "FloorSecondaryNoggingNotAlternating".
            nodeInfo.VerticalNogging.PreviewResourceImage = pref + nodeInfo.VerticalNogging.PreviewResourceImage;
            // The brace preview is left without the prefix, so it keeps its default key "Bracing".
            nodeInfo.Brace.PreviewResourceImage = nodeInfo.Brace.PreviewResourceImage;

            // Each call returns a new instance with its own nodes, so two calls never share node
            // objects.
            return nodeInfo;
        }

        /// <summary>
        /// Mirrors GetFloorInfo with roof icons and a "Roof" preview prefix. The captions and
        /// visibility use the same floor resource keys.
        /// </summary>
        public static TreeNodesInfoVM GetRoofInfo()
        {
            TreeNodesInfoVM nodeInfo = new TreeNodesInfoVM();
            // SetTo copies Ft RoofFrame to the caller. With Ct Wood, GetPreviewImage still picks
            // the "Floor" prefix for a roof, while the preview keys stored here use "Roof".
            nodeInfo.Ft = FrameHostType.RoofFrame;
            nodeInfo.Ct = ConfigurationType.Wood;

            // The icons come from the RoofFrame folder, the same name ft.ToString() gives in the
            // host-type constructor for a RoofFrame host.
            nodeInfo.CommonSettings.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\Common_Settings.png";
            nodeInfo.WallFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\Wall_Framing.png";
            nodeInfo.WindowFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\Window_Framing.png";
            nodeInfo.DoorFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\Door_Framing.png";
            nodeInfo.OpeningFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\Opening_Framing.png";
            nodeInfo.LConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\L_Connections.png";
            nodeInfo.TConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\T_Connections.png";
            nodeInfo.FConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\Free_End_Connection.png";
            nodeInfo.VConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\V_Connections.png";
            nodeInfo.Ridge.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\Ridge.png";
            nodeInfo.Nogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\Noging.png";
            nodeInfo.Nogging2.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\ContinuousNoging.png";
            nodeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\ContinuousNoging.png";
            nodeInfo.Brace.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\Bracing.png";
            nodeInfo.HorAdditionalElements.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\AddHor.png";
            nodeInfo.VerAdditionalElements.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\AddVer.png";
            nodeInfo.CutOpenings.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\CutOpenings.png";
            nodeInfo.DetailsOnHorElements.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\DetailsOnHorizontal.png";
            nodeInfo.DetailsOnStud.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\DetailsOnHorizontal.png";
            nodeInfo.VertHolesElements.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\RoofFrame\\VerticalHoles.png";

            // Gives "RoofWallFrame", because the prefix pass below skips this node.
            nodeInfo.CommonSettings.PreviewResourceImage = "RoofWallFrame";

            nodeInfo.VerAdditionalElements.DisplayName = FramingLocalizationUtils.GetString("globalCaptionAdditionalStud", "");
            // These captions use the floor resource keys, so roof and floor layouts show the same
            // text for these nodes.
            nodeInfo.DetailsOnStud.DisplayName = FramingLocalizationUtils.GetString("tabDetailsOnStudFloor", "");
            nodeInfo.DetailsOnHorElements.DisplayName = FramingLocalizationUtils.GetString("tabDetailsOnHorizontalFloor", "");
            nodeInfo.CutOpenings.DisplayName = FramingLocalizationUtils.GetString("tabHorizontalServiceHolesFloor", "");
            nodeInfo.VertHolesElements.DisplayName = FramingLocalizationUtils.GetString("tabVerticalServiceHolesFloor", "");

            // Same visibility as the floor layout: window and ridge shown, door and the L, T and V
            // connections hidden.
            nodeInfo.WindowFraming.IsVisible = true;
            nodeInfo.DoorFraming.IsVisible = false;
            nodeInfo.Ridge.IsVisible = true;
            nodeInfo.LConnection.IsVisible = false;
            nodeInfo.TConnection.IsVisible = false;
            nodeInfo.VConnection.IsVisible = false;

            nodeInfo.Ridge.DisplayName = FramingLocalizationUtils.GetString("globalCaptionRidgeStudFloor", "");

            // For example, "Bridging" becomes "RoofBridging" and "OpeningFrame" becomes
            // "RoofOpeningFrame".
            string pref = "Roof";
            nodeInfo.WallFraming.PreviewResourceImage = pref + nodeInfo.WallFraming.PreviewResourceImage;
            nodeInfo.WindowFraming.PreviewResourceImage = pref + nodeInfo.WindowFraming.PreviewResourceImage;
            nodeInfo.DoorFraming.PreviewResourceImage = pref + nodeInfo.DoorFraming.PreviewResourceImage;
            nodeInfo.OpeningFraming.PreviewResourceImage = pref + nodeInfo.OpeningFraming.PreviewResourceImage;
            nodeInfo.LConnection.PreviewResourceImage = pref + nodeInfo.LConnection.PreviewResourceImage;
            nodeInfo.TConnection.PreviewResourceImage = pref + nodeInfo.TConnection.PreviewResourceImage;
            nodeInfo.FConnection.PreviewResourceImage = pref + nodeInfo.FConnection.PreviewResourceImage;
            nodeInfo.VConnection.PreviewResourceImage = pref + nodeInfo.VConnection.PreviewResourceImage;
            nodeInfo.Ridge.PreviewResourceImage = pref + nodeInfo.Ridge.PreviewResourceImage;
            nodeInfo.Nogging.PreviewResourceImage = pref + nodeInfo.Nogging.PreviewResourceImage;
            // Nogging2 becomes "RoofBridging", which the host-type constructor resets to
            // "Bridging" when the layout is reached that way.
            nodeInfo.Nogging2.PreviewResourceImage = pref + nodeInfo.Nogging2.PreviewResourceImage;
            nodeInfo.VerticalNogging.PreviewResourceImage = pref + nodeInfo.VerticalNogging.PreviewResourceImage;
            nodeInfo.Brace.PreviewResourceImage = nodeInfo.Brace.PreviewResourceImage;

            return nodeInfo;
        }

        /// <summary>
        /// Log layouts always start from the wall layout, whatever host type is passed in. The ft
        /// argument is not read here.
        /// </summary>
        public static TreeNodesInfoVM GetLogInfo(FrameHostType ft)
        {
            // Going through the host-type constructor also applies its Nogging2 preview reset to
            // "Bridging", which is then overwritten below.
            TreeNodesInfoVM nodeInfo = new TreeNodesInfoVM(FrameHostType.WallFrame);
            // Ft stays WallFrame from the constructor, and the siding, vertical siding and batten
            // factories inherit that value for every host.
            nodeInfo.Ct = ConfigurationType.WoodLog;

            // The icons of this layout come from the Log folder.
            nodeInfo.CommonSettings.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Common_Settings.png";
            nodeInfo.CommonSettings.PreviewResourceImage = "LogWallFrame";

            nodeInfo.WallFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Wall_Framing.png";

            nodeInfo.WindowFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Window_Framing.png";
            // The window, opening, nogging and connection nodes all end up sharing the single
            // "LogOpeningFrame" preview.
            nodeInfo.WindowFraming.PreviewResourceImage = "LogOpeningFrame";

            nodeInfo.DoorFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Door_Framing.png";
            nodeInfo.DoorFraming.PreviewResourceImage = "LogOpeningFrame";

            nodeInfo.OpeningFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Opening_Framing.png";
            nodeInfo.OpeningFraming.PreviewResourceImage = "LogOpeningFrame";

            nodeInfo.LConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\L_Connections.png";
            nodeInfo.TConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\T_Connections.png";
            nodeInfo.FConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Free_End_Connection.png";
            nodeInfo.VConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\V_Connections.png";
            nodeInfo.Ridge.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Ridge.png";

            // Replaces the wood default "Nogging" with the shared log opening preview.
            nodeInfo.Nogging.PreviewResourceImage = "LogOpeningFrame";
            nodeInfo.Nogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Noging.png";
            nodeInfo.Nogging2.PreviewResourceImage = "LogOpeningFrame";
            nodeInfo.Nogging2.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Noging.png";
            nodeInfo.VerticalNogging.PreviewResourceImage = "LogOpeningFrame";
            // Uses SecondaryNoging.png from the Log folder rather than a continuous-nogging icon.
            nodeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\SecondaryNoging.png";

            // A literal caption, not a resource lookup, so it does not change with the interface
            // language. GetSidingInfo replaces it.
            nodeInfo.Nogging.DisplayName = "Wood Log";

            nodeInfo.Brace.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\Bracing.png";
       
            // Brace and ridge are hidden here. GetSidingInfo later sets both again from
            // IsConcreteVisible.
            nodeInfo.Brace.IsVisible = false;
            nodeInfo.Ridge.IsVisible = false;

            // All four connection nodes are shown, unlike the floor and roof layouts, which hide
            // L, T and V.
            nodeInfo.LConnection.IsVisible = true;
            nodeInfo.TConnection.IsVisible = true;
            nodeInfo.VConnection.IsVisible = true;
            nodeInfo.FConnection.IsVisible = true;
            // Among the hole, detail and additional-element nodes, only the two additional-element
            // nodes stay visible.
            nodeInfo.CutOpenings.IsVisible = false;
            nodeInfo.HorAdditionalElements.IsVisible = true;
            nodeInfo.DetailsOnStud.IsVisible = false;
            nodeInfo.VerAdditionalElements.IsVisible = true;
            nodeInfo.VertHolesElements.IsVisible = false;
            nodeInfo.DetailsOnHorElements.IsVisible = false;

            // This replaces the "LogOpeningFrame" preview set earlier for the door node, so the
            // door node always opens the cut bottom plate preview.
            nodeInfo.DoorFraming.PreviewResourceImage = "LogWallFraming_Bottom_Plate_Cut";
            // Until here the connection nodes still held the initializer key "OpeningFrame".
            nodeInfo.LConnection.PreviewResourceImage = "LogOpeningFrame";
            nodeInfo.TConnection.PreviewResourceImage = "LogOpeningFrame";
            nodeInfo.FConnection.PreviewResourceImage = "LogOpeningFrame";
            nodeInfo.VConnection.PreviewResourceImage = "LogOpeningFrame";
            // This replaces the Log-folder Nogging2 icon set above with the generic tree icon.
            nodeInfo.Nogging2.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png";

            return nodeInfo;
        }

        /// <summary>
        /// Nailer layouts are also always built on the wall layout, with the configuration taken
        /// from the caller. The ft argument is not read.
        /// </summary>
        public static TreeNodesInfoVM GetNailerInfo(FrameHostType ft, ConfigurationType cf)
        {
            // Passes no material, so the default Wood is used, the steel branch never runs, and
            // Nogging2's preview is "Bridging".
            TreeNodesInfoVM nodeInfo = new TreeNodesInfoVM(FrameHostType.WallFrame);
            // Ct comes from the caller, so GetPreviewImage's prefix for this layout depends on the
            // configuration passed. A Wood value on this wall host gives no prefix.
            nodeInfo.Ct = cf;

            nodeInfo.CommonSettings.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Common_Settings.png";
            // Only the common settings preview changes. Every other node keeps its wall preview,
            // for example "OpeningFrame" for the window and opening nodes.
            nodeInfo.CommonSettings.PreviewResourceImage = "NailerWallFrame";

            // The icons of this layout come from the Nail folder.
            nodeInfo.WallFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Wall_Framing.png";

            nodeInfo.WindowFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Window_Framing.png";

            nodeInfo.DoorFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Door_Framing.png";

            nodeInfo.OpeningFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Opening_Framing.png";

            nodeInfo.LConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\L_Connections.png";
            nodeInfo.TConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\T_Connections.png";
            nodeInfo.FConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Free_End_Connection.png";
            nodeInfo.VConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\V_Connections.png";
            nodeInfo.Ridge.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Ridge.png";

            nodeInfo.Nogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Noging.png";
            // Both nogging nodes use the same Nail-folder icon.
            nodeInfo.Nogging2.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Noging.png";
            nodeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\SecondaryNoging.png";

            nodeInfo.Brace.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Nail\\Bracing.png";

            // The brace is hidden whatever the global settings are, unlike the first nogging node
            // below.
            nodeInfo.Brace.IsVisible = false;
            // The first nogging node is hidden only in the concrete tool, unless OPEN_ALL_TREE is
            // set. See IsConcreteVisible.
            nodeInfo.Nogging.IsVisible = IsHorizontalNoggingVisible(nodeInfo.Ct);
            // The second nogging node is shown in every case, while the first depends on
            // IsConcreteVisible.
            nodeInfo.Nogging2.IsVisible = true;
            nodeInfo.TConnection.IsVisible = false;
            nodeInfo.DetailsOnStud.IsVisible = false;
            nodeInfo.CutOpenings.IsVisible = false;
            // Among the hole, detail and additional-element nodes, only the two additional-element
            // nodes stay visible, as in the log layout.
            nodeInfo.HorAdditionalElements.IsVisible = true;
            nodeInfo.VerAdditionalElements.IsVisible = true;
            nodeInfo.VertHolesElements.IsVisible = false;
            nodeInfo.DetailsOnHorElements.IsVisible = false;

            // The last assignment wins, so the T connection node always ends up visible.
            nodeInfo.TConnection.IsVisible = true;

            return nodeInfo;
        }

        /// <summary>
        /// Builds on the siding layout for the same host, then replaces the configuration and the
        /// previews. Because of that, for floor and roof hosts the flooring icons and captions set
        /// in GetSidingInfo remain unless they are overwritten here.
        /// </summary>
        public static TreeNodesInfoVM GetVerticalSidingInfo(FrameHostType ft)
        {
            // Inherits Ft WallFrame from GetLogInfo and every visibility flag from GetSidingInfo.
            // This method changes no IsVisible flag.
            TreeNodesInfoVM nodeInfo = GetSidingInfo(ft);
            // Changing Ct here leaves in place the visibility computed with Siding. Only
            // GetPreviewImage sees the new value, which selects the "VerticalSiding" prefix.
            nodeInfo.Ct = ConfigurationType.VerticalSiding;

            nodeInfo.CommonSettings.PreviewResourceImage = "VerticalSidingWallFrame";
            // The opening and three connection nodes share one preview. The window and V
            // connection nodes keep "LogOpeningFrame" from the layouts this one builds on.
            nodeInfo.OpeningFraming.PreviewResourceImage = "VerticalSidingOpeningFrame";
            nodeInfo.FConnection.PreviewResourceImage = "VerticalSidingOpeningFrame";
            nodeInfo.LConnection.PreviewResourceImage = "VerticalSidingOpeningFrame";
            nodeInfo.TConnection.PreviewResourceImage = "VerticalSidingOpeningFrame";
            // This is the same key GetPreviewImage builds for a BottomStud with tag
            // "Bottom_Plate_Cut" when Ct is VerticalSiding: "VerticalSiding" +
            // "WallFraming_Bottom_Plate_Cut".
            nodeInfo.DoorFraming.PreviewResourceImage = "VerticalSidingWallFraming_Bottom_Plate_Cut";

            // For floor and roof hosts this replaces the flooring icon that GetSidingInfo gave
            // Nogging2.
            nodeInfo.Nogging2.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png";

            // The nogging previews stay on the log key, so these nodes do not follow the
            // "VerticalSiding" prefix used for the other previews.
            nodeInfo.Nogging.PreviewResourceImage = "LogOpeningFrame";
            nodeInfo.Nogging2.PreviewResourceImage = "LogOpeningFrame";
            nodeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalSiding\\Noging.png";

            // Only this second icon assignment takes effect.
            nodeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalSiding\\VerticalNoging.png";
            // The common settings node reuses the vertical nogging icon.
            nodeInfo.CommonSettings.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalSiding\\VerticalNoging.png";

            return nodeInfo;
        }

        /// <summary>
        /// Builds on the log layout and then changes it. Floor and roof hosts get icons from
        /// "&lt;Floor|Roof&gt;_Flooring" folders, while wall hosts keep the log icons.
        /// </summary>
        public static TreeNodesInfoVM GetSidingInfo(FrameHostType ft)
        {
            // Starts from the log layout. A wall host therefore keeps the Log icons, the
            // connection visibility and Ft WallFrame unless a step below changes them.
            TreeNodesInfoVM nodeInfo = GetLogInfo(ft);
            nodeInfo.Ct = ConfigurationType.Siding;

            // For floor and roof hosts the branch below replaces this with "FlooringWallFrame".
            nodeInfo.CommonSettings.PreviewResourceImage = "SidingWallFrame";

            // The second argument is the fallback text used when the resource key is missing.
            nodeInfo.Nogging.DisplayName = FramingLocalizationUtils.GetString("enumFrameLayerTypeSiding", "Roofing");
            // Set for every host. For floor and roof the branch replaces it with the longitudinal
            // flooring caption, and GetBattenInfo replaces it again.
            nodeInfo.VerticalNogging.DisplayName = FramingLocalizationUtils.GetString("globalCaptionVerticalSiding", "");

            // Any host type other than WallFrame uses the floor branch, and only RoofFrame
            // switches the folder to "Roof".
            if(ft != FrameHostType.WallFrame)
            {
                // With ft FloorFrame the icon folders are "Floor_Flooring" and, for three nodes at
                // the end of the branch, "FloorFrame".
                string flooring = "Floor" ;

                if(ft == FrameHostType.RoofFrame)
                {
                    flooring = "Roof";
                }

                // For example, a roof host gives "...\Tree\Roof_Flooring\Common_Settings.png".
                nodeInfo.CommonSettings.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Flooring\\Common_Settings.png";
                nodeInfo.CommonSettings.PreviewResourceImage = "FlooringWallFrame";

                nodeInfo.WallFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Flooring\\Wall_Framing.png";

                nodeInfo.WindowFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Flooring\\Window_Framing.png";
                // Window, door and opening previews switch to the shared log opening key. For the
                // door this replaces the cut bottom plate key from GetLogInfo.
                nodeInfo.WindowFraming.PreviewResourceImage = "LogOpeningFrame";

                nodeInfo.DoorFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Flooring\\Door_Framing.png";
                nodeInfo.DoorFraming.PreviewResourceImage = "LogOpeningFrame";

                nodeInfo.OpeningFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Flooring\\Opening_Framing.png";
                nodeInfo.OpeningFraming.PreviewResourceImage = "LogOpeningFrame";

                nodeInfo.LConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Flooring\\L_Connections.png";
                nodeInfo.TConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Flooring\\T_Connections.png";
                nodeInfo.FConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Flooring\\Free_End_Connection.png";
                nodeInfo.VConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Flooring\\V_Connections.png";
                nodeInfo.Ridge.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Flooring\\Ridge.png";

                nodeInfo.Nogging.PreviewResourceImage = "LogOpeningFrame";
                // Both nogging nodes reuse the flooring common settings icon, and the vertical
                // nogging node gets FLFlooring.png.
                nodeInfo.Nogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Flooring\\Common_Settings.png";
                nodeInfo.Nogging2.PreviewResourceImage = "LogOpeningFrame";
                nodeInfo.Nogging2.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Flooring\\Common_Settings.png";
                nodeInfo.VerticalNogging.PreviewResourceImage = "LogOpeningFrame";
                nodeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Flooring\\FLFlooring.png";

                // A literal caption, not a resource lookup, for the second nogging node in floor
                // and roof siding.
                nodeInfo.Nogging2.DisplayName = "Flooring";

                nodeInfo.Brace.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Flooring\\Bracing.png";

                nodeInfo.CommonSettings.PreviewResourceImage = "FlooringWallFrame";

                // Floor and roof siding shows wall, window, F connection, Nogging2 and vertical
                // nogging, and hides door and the L, T and V connections. The brace flag set here
                // is replaced after the branch.
                nodeInfo.WallFraming.IsVisible = true;
                nodeInfo.WindowFraming.IsVisible = true;
                nodeInfo.DoorFraming.IsVisible = false;
                nodeInfo.LConnection.IsVisible = false;
                nodeInfo.FConnection.IsVisible = true;
                // Ct is Siding at this point, since it was assigned above. A caller that changes
                // Ct afterwards does not re-evaluate these flags.
                nodeInfo.Ridge.IsVisible = IsRidgeVisible(nodeInfo.Ct);
                nodeInfo.VConnection.IsVisible = false;
                nodeInfo.TConnection.IsVisible = false;
                nodeInfo.Nogging2.IsVisible = true;
                nodeInfo.Brace.IsVisible = false;

                nodeInfo.VerticalNogging.IsVisible = true;
                // Uses the same concrete-tool rule as the ridge and the brace.
                nodeInfo.Nogging.IsVisible = IsHorizontalNoggingVisible(nodeInfo.Ct);

                nodeInfo.VerticalNogging.DisplayName = FramingLocalizationUtils.GetString("glocalCaptionLongitudinalFlooring", "");
                // These captions replace the ones set before the branch.
                nodeInfo.Nogging.DisplayName = FramingLocalizationUtils.GetString("glocalCaptionTransverseFlooring", "");

                // These three icons come from the "<Floor|Roof>Frame" folders, not from the
                // "_Flooring" folders used for the other nodes.
                nodeInfo.VerAdditionalElements.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring+ "Frame\\AddVer.png";
                nodeInfo.HorAdditionalElements.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "Frame\\AddHor.png";
                nodeInfo.CutOpenings.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "Frame\\CutOpenings.png";
            }
            else
            {
                ///VerticalSiding
                nodeInfo.VerticalNogging.PreviewResourceImage = "VerticalSidingOpeningFrame";
                // This icon is replaced again three lines below.
                nodeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalSiding\\Noging.png";

                // Wall siding gives Nogging2 the unprefixed "NoggingNotAlternating" preview and
                // the generic tree icon, replacing the log values.
                nodeInfo.Nogging2.PreviewResourceImage = "NoggingNotAlternating";
                nodeInfo.Nogging2.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png";
                nodeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\VerticalSiding\\VerticalNoging.png";

                nodeInfo.DoorFraming.PreviewResourceImage = "LogWallFraming_Bottom_Plate_Cut";

                nodeInfo.LConnection.PreviewResourceImage = "LogOpeningFrame";
                nodeInfo.TConnection.PreviewResourceImage = "LogOpeningFrame";
                nodeInfo.FConnection.PreviewResourceImage = "LogOpeningFrame";
                nodeInfo.VConnection.PreviewResourceImage = "LogOpeningFrame";

                // Wall siding shows the L, F and T connections. V keeps the visible flag from
                // GetLogInfo.
                nodeInfo.LConnection.IsVisible = true;
                nodeInfo.FConnection.IsVisible = true;
                nodeInfo.Ridge.IsVisible = IsRidgeVisible(nodeInfo.Ct);
                nodeInfo.TConnection.IsVisible = true;
            }

            // These settings apply to every host type and override the same flags set inside
            // either branch.
            nodeInfo.CutOpenings.IsVisible = true;

            // This repeats the ridge rule from both branches, so ridge visibility depends only on
            // IsConcreteVisible.
            nodeInfo.Ridge.IsVisible = IsRidgeVisible(nodeInfo.Ct);

            // For every host the two additional-element nodes are shown, and the details and
            // vertical-holes nodes are hidden. These match the log values.
            nodeInfo.HorAdditionalElements.IsVisible = true;
            nodeInfo.VerAdditionalElements.IsVisible = true;
            // Replaces the brace flag from GetLogInfo or from the floor branch, so brace
            // visibility depends only on IsConcreteVisible.
            nodeInfo.Brace.IsVisible = IsBraceVisible(nodeInfo.Ct);
            nodeInfo.DetailsOnStud.IsVisible = false;
            nodeInfo.VertHolesElements.IsVisible = false;
            nodeInfo.DetailsOnHorElements.IsVisible = false;

            return nodeInfo;
        }

        /// <summary>
        /// The configuration argument is not used. All three visibility rules give the same result
        /// as IsConcreteVisible.
        /// </summary>
        static bool IsRidgeVisible(ConfigurationType ct)
        {
            return IsConcreteVisible();
        }
        static bool IsBraceVisible(ConfigurationType ct)
        {
            return IsConcreteVisible();
        }
        static bool IsHorizontalNoggingVisible(ConfigurationType ct)
        {
            return IsConcreteVisible();
        }

        /// <summary>
        /// Метод возвращает/позволяет не скрывать элементы в дереве при тестировании - меняя только глобальные настройки
        /// </summary>
        /// <returns></returns>
        public static bool IsConcreteVisible()
        {
            // True outside the concrete tool. Inside it, the result is true only while
            // GLOBAL_SETTINGS.OPEN_ALL_TREE is set.
            return !GLOBAL_STATE.IsConcreteTool() || GLOBAL_SETTINGS.OPEN_ALL_TREE;
        }

        /// <summary>
        /// Builds on the siding layout, so for floor and roof hosts the flooring visibility and
        /// captions come along unless they are replaced here. Ct is changed only after
        /// GetSidingInfo has already evaluated the visibility rules with Siding.
        /// </summary>
        public static TreeNodesInfoVM GetBattenInfo(FrameHostType ft)
        {
            // Inherits Ft WallFrame and every visibility flag from GetSidingInfo, including brace
            // and cut openings. Only the flags written in the branches below change.
            TreeNodesInfoVM nodeInfo = GetSidingInfo(ft);
            nodeInfo.Ct = ConfigurationType.Batting;
            
            // The same key GetSidingInfo already set for wall hosts. Floor and roof hosts get
            // "BattenWallFrame" below.
            nodeInfo.CommonSettings.PreviewResourceImage = "SidingWallFrame";

            // This default caption is replaced in both branches below.
            nodeInfo.Nogging.DisplayName = "Roofing";

            // The opening, nogging and connection previews all start from "BattenOpeningFrame".
            // That is also what GetPreviewImage returns when Ct is Batting and the tag is outside
            // the opening and door cases with an unlisted stud type.
            nodeInfo.WindowFraming.PreviewResourceImage = "BattenOpeningFrame";
            nodeInfo.DoorFraming.PreviewResourceImage = "BattenOpeningFrame";
            nodeInfo.OpeningFraming.PreviewResourceImage = "BattenOpeningFrame";
            nodeInfo.Nogging.PreviewResourceImage = "BattenOpeningFrame";
            nodeInfo.Nogging2.PreviewResourceImage = "BattenOpeningFrame";
            nodeInfo.VerticalNogging.PreviewResourceImage = "BattenOpeningFrame";

            nodeInfo.LConnection.PreviewResourceImage = "BattenOpeningFrame";
            nodeInfo.TConnection.PreviewResourceImage = "BattenOpeningFrame";
            nodeInfo.FConnection.PreviewResourceImage = "BattenOpeningFrame";
            nodeInfo.VConnection.PreviewResourceImage = "BattenOpeningFrame";

            if(ft != FrameHostType.WallFrame)
            {
                // With ft RoofFrame the icons come from "Roof_Batten", and the vertical nogging
                // icon from "RoofFrame".
                string flooring = "Floor";

                if (ft == FrameHostType.RoofFrame)
                {
                    flooring = "Roof";
                }

                nodeInfo.CommonSettings.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Batten\\Common_Settings.png";

                nodeInfo.WallFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Batten\\Wall_Framing.png";

                nodeInfo.WindowFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Batten\\Window_Framing.png";

                nodeInfo.DoorFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Batten\\Door_Framing.png";

                nodeInfo.OpeningFraming.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Batten\\Opening_Framing.png";

                nodeInfo.LConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Batten\\L_Connections.png";
                nodeInfo.TConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Batten\\T_Connections.png";
                nodeInfo.FConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Batten\\Free_End_Connection.png";
                nodeInfo.VConnection.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Batten\\V_Connections.png";
                nodeInfo.Ridge.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Batten\\Ridge.png";

                // Both nogging nodes use the same Batten-folder icon.
                nodeInfo.Nogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Batten\\Noging.png";
                nodeInfo.Nogging2.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Batten\\Noging.png";
                // The vertical nogging icon comes from the "<Floor|Roof>Frame" folder, not from
                // "_Batten".
                nodeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "Frame\\ContinuousNoging.png";

                nodeInfo.Brace.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\" + flooring + "_Batten\\Bracing.png";

                nodeInfo.CommonSettings.PreviewResourceImage = "BattenWallFrame";

                // A literal caption for floor and roof battens; the wall branch uses localized
                // ones instead.
                nodeInfo.Nogging.DisplayName = "Batten";

                // These previews replace the "BattenOpeningFrame" values set above for floor and
                // roof hosts only. VConnection keeps its earlier value.
                nodeInfo.LConnection.PreviewResourceImage = "BattenFreeEnd";
                nodeInfo.TConnection.PreviewResourceImage = "BattenFreeEnd";
                nodeInfo.FConnection.PreviewResourceImage = "BattenFreeEnd";

                // Floor and roof battens hide the L and T connections and Nogging2, and show the F
                // connection and vertical nogging. The other flags stay as GetSidingInfo left
                // them.
                nodeInfo.WallFraming.IsVisible = true;
                nodeInfo.LConnection.IsVisible = false;
                nodeInfo.FConnection.IsVisible = true;
                nodeInfo.Ridge.IsVisible = IsRidgeVisible(nodeInfo.Ct);
                nodeInfo.TConnection.IsVisible = false;
                nodeInfo.Nogging2.IsVisible = false;

                nodeInfo.VerticalNogging.IsVisible = true;
            }
            else
            {
                ///HorizontalNailer
                nodeInfo.VerticalNogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Log\\SecondaryNoging.png";

                // On walls the two nogging nodes become the first and second horizontal nailer.
                nodeInfo.Nogging.DisplayName = FramingLocalizationUtils.GetString("globalCaptionHorizontalNailer", "");
                nodeInfo.Nogging2.DisplayName = FramingLocalizationUtils.GetString("globalCaptionHorizontalNailer2", "");

                // This icon is replaced at once by the next line.
                nodeInfo.Nogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png";
                nodeInfo.Nogging.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\HorizontalNailer\\Noging.png";
                // The common settings node shares the horizontal nailer icon with the first
                // nogging node.
                nodeInfo.CommonSettings.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\HorizontalNailer\\Noging.png"; ;
                // Nogging2 keeps the generic tree icon that GetSidingInfo's wall branch already
                // gave it.
                nodeInfo.Nogging2.ResourceImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\Tree\\Noging.png";

                // Only wall battens get this preview. Floor and roof battens keep
                // "BattenWallFrame".
                nodeInfo.CommonSettings.PreviewResourceImage = "HorizontalNailerWallFrame";

                // Wall battens show the L and F connections. T stays visible from GetSidingInfo's
                // wall branch.
                nodeInfo.LConnection.IsVisible = true;
                nodeInfo.FConnection.IsVisible = true;
                nodeInfo.Ridge.IsVisible = IsRidgeVisible(nodeInfo.Ct);
            }

            // Runs for every host type and replaces the vertical siding caption inherited from
            // GetSidingInfo.
            nodeInfo.VerticalNogging.DisplayName = FramingLocalizationUtils.GetString("globalCaptionVerticalNoggingTree", "");

            return nodeInfo;
        }

        /// <summary>
        /// Copies references, not copies of nodes. Afterwards both instances share the same node
        /// objects, so a later change to a node through either instance is seen by both. A null
        /// target is ignored.
        /// </summary>
        public void SetTo(TreeNodesInfoVM TreeInfo)
        {
            if (TreeInfo != null)
            {
                // Ct and Ft are copied along with the nodes, so the target takes on the source's
                // configuration and host type. The host-type constructor depends on this for floor
                // and roof layouts.
                TreeInfo.Ct = this.Ct;
                TreeInfo.Ft = this.Ft;

                // Each assignment goes through the target's property setter and replaces its node
                // reference. Nodes the target held before are no longer reachable through it.
                TreeInfo.CommonSettings = CommonSettings;
                TreeInfo.WallFraming = WallFraming;
                TreeInfo.WindowFraming = WindowFraming;
                TreeInfo.DoorFraming = DoorFraming;
                TreeInfo.OpeningFraming = OpeningFraming;
                TreeInfo.LConnection = LConnection;
                TreeInfo.TConnection = TConnection;
                TreeInfo.FConnection = FConnection;
                TreeInfo.VConnection = VConnection;
                TreeInfo.Ridge = Ridge;
                TreeInfo.Nogging = Nogging;
                TreeInfo.Nogging2 = Nogging2;
                TreeInfo.VerticalNogging = VerticalNogging;
                TreeInfo.Brace = Brace;
                TreeInfo.CutOpenings = CutOpenings;
                TreeInfo.HorAdditionalElements = HorAdditionalElements;
                TreeInfo.VerAdditionalElements = VerAdditionalElements;
                TreeInfo.VertHolesElements = VertHolesElements;
                TreeInfo.DetailsOnHorElements = DetailsOnHorElements;
                TreeInfo.DetailsOnStud = DetailsOnStud;
            }
        }

        /// <summary>
        /// Ставит в список представлений необходимые значения
        /// </summary>
        /// <param name="TreeTabs"></param>
        internal void SetTo(ObservableCollectionEx<NameIRuleParameterProviderExtended> TreeTabs)
        {
            // Each tag has its own try block, so a failing lookup skips only that tag. If TreeTabs
            // is null, every lookup throws and nothing changes. FirstOrDefault updates only the
            // first tab with a tag, and later duplicates are left as they are. A null element met
            // before the match throws on x.TAG and skips that tag. A tag with no tab gives null,
            // which the single-tab SetTo ignores. Tabs whose tags are not listed here, such as
            // "AdditionalDetails", are never touched.
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "CommonSettings"), CommonSettings);
            }
            catch {}

            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "WallFraming"), WallFraming);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "WindowFraming"), WindowFraming);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "DoorFraming"), DoorFraming);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "OpeningFraming"), OpeningFraming);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "LConnection"), LConnection);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "TConnection"), TConnection);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "FConnection"), FConnection);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VConnection"), VConnection);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Ridge"), Ridge);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Nogging"), Nogging);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Nogging2"), Nogging2);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VerticalNogging"), VerticalNogging);
            }
            catch { }
            try
            {
                // The "Bridging" and "Bridging2" tabs reuse the two nogging nodes, so they show
                // the same caption, icon and visibility as the "Nogging" and "Nogging2" tabs.
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Bridging"), Nogging);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Bridging2"), Nogging2);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "CutOpenings"), CutOpenings);
            }
            catch { }

            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "Brace"), Brace);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "HorAdditionalElements"), HorAdditionalElements);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VerAdditionalElements"), VerAdditionalElements);
            }
            catch { }
            try
            {
                // The tab tag "VerHoleElements" differs from the property name VertHolesElements.
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "VerHoleElements"), VertHolesElements);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "DetailsOnHorElements"), DetailsOnHorElements);
            }
            catch { }
            try
            {
                SetTo(TreeTabs.FirstOrDefault(x => x.TAG == "DetailsOnStud"), DetailsOnStud);
            }
            catch { }
        }

        /// <summary>
        /// Ставит для одного элемента данные из структуры
        /// </summary>
        /// <param name="realNode"></param>
        /// <param name="nodeInfo"></param>
        void SetTo(NameIRuleParameterProviderExtended realNode, TreeNodeInfoVM nodeInfo)
        {
            // The caption and icon are written before the visibility. If something throws partway,
            // the catch keeps whatever was already written.
            try
            {
                if(realNode != null)
                {
                    // A null nodeInfo throws here, before any tab property is written.
                    realNode.Name = nodeInfo.DisplayName;
                    realNode.ImageResourceName = nodeInfo.ResourceImage;
                    // While every node is forced open, the visibility computed here is not applied
                    // and the tab keeps its current state.
                    if (!GLOBAL_SETTINGS.OPEN_ALL_TREE)
                    {
                        realNode.IsVisible = nodeInfo.IsVisible;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Maps a tab tag and stud kind to a preview key. The prefix depends on the configuration,
        /// e.g. Batting with KingStud under "DoorFraming" gives "BattenDoorFraming_King_Studs".
        /// </summary>
        public string GetPreviewImage(string tag, StudType studType)
        {
            // Stays empty for configurations the switch does not list, so the stud keys below are
            // returned bare, for example "WindowFraming_Header".
            string pref = "";

            // Wood on a wall, and any configuration not listed here, gets no prefix. Roofs with
            // Wood get "Floor" here, not "Roof".
            switch (Ct)
            {
                // VerticalSiding gets its own prefix while Siding shares the log one. This matches
                // the "VerticalSiding…" and "Log…" keys that GetVerticalSidingInfo and
                // GetSidingInfo store.
                case ConfigurationType.VerticalSiding:
                    pref = "VerticalSiding";
                    break;
                case ConfigurationType.WoodLog:
                // Siding shares the log previews.
                case ConfigurationType.Siding:        
                    pref = "Log";
                    break;
                // The enum member is Batting but the prefix is "Batten", matching the
                // "BattenOpeningFrame" keys set in GetBattenInfo.
                case ConfigurationType.Batting:
                    pref = "Batten";
                    break;
                case ConfigurationType.Wood:
                    // Example: Ct Wood with Ft RoofFrame gives "Floor", so a window header becomes
                    // "FloorWindowFraming_Header", although GetRoofInfo stores "Roof" keys.
                    if(Ft != FrameHostType.WallFrame)
                    {
                        pref = "Floor";
                    }
                    break;
            }

            // Every branch of this switch returns, so the line after the catch is reached only
            // when a branch throws, for example when the window or door node is null. A null tag
            // does not throw; it goes to the default case.
            try
            {
                switch (tag)
                {
                    case "OpeningFraming":
                    case "WindowFraming":

                        switch (studType)
                        {
                            case StudType.HeaderStud:
                            case StudType.TopSupportHeaderStud:
                                return pref + "WindowFraming_Header"; // Header Stud
                            case StudType.KingStud:
                                return pref + "WindowFraming_King_Studs"; // King Stud
                            case StudType.SillStud:
                                return pref + "WindowFraming_Sill"; // Sill Stud
                            case StudType.TrimmerStud:
                                return pref + "WindowFraming_Trimmer_Studs"; // Trimmer Stud
                            case StudType.TopTrimmerStud:
                                return pref + "WindowFraming_Top_Trimmer_Studs"; // Top Trimmer Stud
                            case StudType.BottomCripleStud:
                                return pref + "WindowFraming_Bottom_Cripple_Studs";
                            case StudType.TopCrippleStud:
                                return pref + "WindowFraming_Top_Cripple_Studs"; // Cripple Stud
                            case StudType.BottomTrimmerStud:
                                return pref + "WindowFraming_Bottom_Trimmer_Studs";
                            // Stud kinds not listed fall back to the window node's preview, not
                            // the opening node's preview.
                            default:
                                // The node's own key is returned as stored, without adding pref.
                                return WindowFraming.PreviewResourceImage;
                        }

                    case "DoorFraming":

                        switch (studType)
                        {
                            case StudType.HeaderStud:
                            case StudType.TopSupportHeaderStud:
                                return pref + "DoorFraming_Header"; // Header Stud
                            case StudType.KingStud:
                                return pref + "DoorFraming_King_Studs"; // King Stud
                            case StudType.SillStud:
                                // Door sills use the window sill preview.
                                return pref + "WindowFraming_Sill"; // Sill Stud
                            case StudType.TrimmerStud:
                                return pref + "DoorFraming_Trimmer_Studs"; // Trimmer Stud
                            case StudType.TopTrimmerStud:
                                return pref + "DoorFraming_Top_Trimmer_Studs"; // Top Trimmer Stud
                            case StudType.TopCrippleStud:
                                return pref + "DoorFraming_Top_Cripple_Studs"; // Cripple Stud
                            case StudType.BottomTrimmerStud:
                            case StudType.BottomCripleStud:
                            default:
                                // Bottom trimmer and bottom cripple studs fall back to the door
                                // node's preview, like any stud kind not listed.
                                return DoorFraming.PreviewResourceImage;
                        }

                    default:
                        
                        switch (studType)
                        {
                            case StudType.BottomStud:
                                // Bottom Stud // Bottom Plate Cut

                                if(tag == "Bottom_Plate_Cut")
                                {
                                    // Example: Ct Siding gives "LogWallFraming_Bottom_Plate_Cut",
                                    // the same key GetLogInfo stores on the door node.
                                    return pref + "WallFraming_Bottom_Plate_Cut"; // Вырезанная нижняя обвязка
                                }
                                else if(tag == "Bottom_Plate__Not_Cut")
                                {
                                    return pref + "WallFraming_Bottom_Plate__Not_Cut"; // Нижняя обвязка без выреза
                                }
                                else
                                {
                                    // Any other tag, including null, selects the plain bottom
                                    // plate key.
                                    return pref + "WallFraming_Bottom_Plate"; // Нижняя обвязка
                                }

                            case StudType.VerticalStud:
                                return pref + "WallFraming_Vertical_Stud"; // Вертикальный стэнчион
                            case StudType.TopStud:
                                return  pref + "WallFraming_Top_Plate"; // Top Plate
                            case StudType.NoggingStud:
                                // For nogging studs the tag itself is the preview key, e.g.
                                // "Bridging" with the "Batten" prefix gives "BattenBridging".
                                return pref + tag;
                            default:
                                // Example: Ct Batting gives "BattenOpeningFrame", and Ct Wood on a
                                // wall gives the bare "OpeningFrame".
                                return pref + "OpeningFrame";
                        }
                }

            }
            catch { }
            ///OpeningFrame
            return OpeningFraming.PreviewResourceImage;
        }

        /// <summary>
        /// Walks every tab and its parameter providers and rewrites provider captions from the stud
        /// type, the current Ct and the material. Tabs, providers and nested providers that keep
        /// their own captions are filtered out by tag. Errors are caught per tab, so a failing
        /// provider stops only the rest of that tab. The nested loop has its own catch, which stops
        /// only that provider's nested names.
        /// </summary>
        public void SetTabNames(ObservableCollectionEx<NameIRuleParameterProviderExtended> treeTabs, StructuralMaterialType mt)
        {
            try
            {
                if (treeTabs != null)
                {
                    foreach (NameIRuleParameterProviderExtended tab in treeTabs)
                    {
                        try
                        {
                            // Tabs with these tags and tabs with no providers keep their names.
                            if(tab?.RuleParamProvider != null && tab.TAG != "DetailsOnHorElements" && tab.TAG != "VerHoleElements" && tab.TAG != "DetailsOnStud" && tab.TAG != "AdditionalDetails" && tab.TAG != "HorAdditionalElements")
                            {
                                foreach (IRuleParameterExtendedProvider provider in tab.RuleParamProvider)
                                {
                                    // A "CustomDisplayName" provider is skipped entirely,
                                    // including any nested providers it holds.
                                    if (provider.TAG != "CustomDisplayName")
                                    {
                                        // Providers with these tags keep their own captions, but
                                        // their nested providers are still renamed below.
                                        if (provider.TAG != "CustomHeaderSill" && provider.TAG != "JoinedOpeningBottomTrimmer" && provider.TAG != "JoinedTrimmerCustomType")
                                        {
                                            // The group name is the fallback caption when the stud
                                            // type gives none. Because this instance's Ct is
                                            // passed, the same tabs can get different captions
                                            // after Ct changes.
                                            provider.DisplayName = GetTabName(Ct, provider.TAG, provider.GroupName, provider.StudsType, mt);

                                            // DisplayName was just reassigned from GetTabName, so
                                            // the suffix goes onto a fresh name rather than onto
                                            // the previous caption, and repeated calls do not
                                            // stack suffixes.
                                            if (provider is NoggingInfoVM)
                                            {
                                                // Appends a Roman numeral from the index. The method
                                                // name suggests the first index adds nothing, but
                                                // its behavior is not shown.
                                                provider.DisplayName += NoggingInfoVM.GetRomanNumberFromIndexSkipFirst((provider as NoggingInfoVM).Index);
                                            }

                                            if (provider is NoggingBlockVm)
                                            {
                                                // The two type checks are independent, so a provider
                                                // matching both would get both suffixes.
                                                provider.DisplayName += (provider as NoggingBlockVm).GetIndexString();
                                            }
                                        }

                                        // Nested providers inside collection-valued parameters get
                                        // the same naming rule, one level deep.
                                        if(provider is DoubleTabOpeningRuleParameterProviderBase)
                                        {
                                            try
                                            {
                                                // Only parameters whose value is an
                                                // ObservableCollectionEx of providers are searched.
                                                // Other parameter values are left alone, and deeper
                                                // levels are not visited.
                                                foreach (RuleParameterExtended dProv in (provider as DoubleTabOpeningRuleParameterProviderBase).RuleParameters)
                                                {
                                                    if (dProv.ValueObject is ObservableCollectionEx<IRuleParameterExtendedProvider> collectionP)
                                                    {
                                                        foreach (IRuleParameterExtendedProvider subP in collectionP)
                                                        {
                                                            if (subP != null)
                                                            {
                                                                // The nested filter skips only "CustomHeaderSill"
                                                                // and "CustomDisplayName". Nested providers tagged
                                                                // "JoinedOpeningBottomTrimmer" or
                                                                // "JoinedTrimmerCustomType" are therefore renamed,
                                                                // unlike at the top level.
                                                                if (subP.TAG != "CustomHeaderSill" && subP.TAG != "CustomDisplayName")
                                                                {
                                                                    subP.DisplayName = GetTabName(Ct, subP.TAG, subP.GroupName, subP.StudsType, mt);

                                                                    if (subP is NoggingInfoVM)
                                                                    {
                                                                        subP.DisplayName += NoggingInfoVM.GetRomanNumberFromIndexSkipFirst((subP as NoggingInfoVM).Index);
                                                                    }

                                                                    if (subP is NoggingBlockVm)
                                                                    {
                                                                        subP.DisplayName += (subP as NoggingBlockVm).GetIndexString();
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            catch { }
                                        }
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the stud-kind name for this configuration and material. It falls back to the
        /// provider's group name when the stud kind is INVALID, when the lookup throws, or when the
        /// name is blank.
        /// </summary>
        private string GetTabName(ConfigurationType ct, string tabTag, string defaultValue, StudType st, StructuralMaterialType mt)
        {
            try
            {
                if (st != StudType.INVALID)
                {
                    string name = StudTypeUtilities.GetEnumName(st, ct, mt, tabTag);
                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        return name;
                    }
                }
            }
            catch { }

            // The fallback is whatever group name the caller passed, which may itself be empty or
            // null.
            return defaultValue;
        }
    }
}
