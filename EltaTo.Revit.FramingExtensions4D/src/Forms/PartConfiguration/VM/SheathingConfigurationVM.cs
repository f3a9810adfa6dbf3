/*
 * Holds the sheathing part settings edited in the part configuration window, opens that window,
 * and saves and loads the settings as XML files in the sheathing configuration folder. A
 * VisibilitySettings object is assigned to Visibility. It is either built from a part's layer
 * metadata or taken as the shared all-visible instance. The Visibility and HideUnusedTabs setters
 * both run ChangeSettingsVisibility, which writes IsVisible on each settings tab and then raises
 * VisibilityChanged with the flags. UpdateForOpeningModification narrows the flags to opening
 * offsets and then marks the opening entries of the part's side and layer. Persist refreshes the
 * layout layers' type info from the static active document before serialising, and Get
 * deserialises a file back, giving null on failure.
 */
using EltaTo.Repository;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using EltaTo.SplitExtentions.View;
using Autodesk.Revit.UI;
using System;
using System.ComponentModel;
using System.IO;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// The settings sets are the configuration data; Visibility and the tab filtering it drives are
    /// runtime state that only the Visibility and HideUnusedTabs setters apply.
    /// </summary>
    public class SheathingConfigurationVM : INotifyPropertyChanged, IXmlConfiguration, IConfiguration, IXmlConfigurationWithPersistance<SheathingConfigurationVM>, IConfigurationName
    {
        /// <summary>
        /// Carries one flag per settings section, layer, sheathing side and connection variant.
        /// ChangeSettingsVisibility reads a subset of them to set tab IsVisible values. The whole
        /// object is also handed to VisibilityChanged listeners, so flags this class never reads
        /// still reach the view.
        /// </summary>
        public class VisibilitySettings
        {
            /// <summary>
            /// The only flag whose default is false. HideAllExceptOpening sets it, and
            /// ChangeSettingsVisibility copies it to IsOnlyOpeningsModification on both opening
            /// offset sides.
            /// </summary>
            public bool IsOnlyOpeningVisible { get; set; }
            public bool IsInnerSheathingVisible { get; set; } = true;
            public bool IsOuterSheathingVisible { get; set; } = true;
            public bool IsFirstLayerVisible { get; set; } = true;
            public bool IsSecondLayerVisible { get; set; } = true;
            public bool IsSheathingDimensionsVisible { get; set; } = true;
            public bool IsSheathingLayoutVisible { get; set; } = true;
            public bool IsDivisionProfileVisible { get; set; } = true;
            public bool IsMarkSettingsVisible { get; set; } = true;
            public bool IsOpeningVisible { get; set; } = true;
            public bool IsLConnectionVisible { get; set; } = true;
            public bool IsVConnectionVisible { get; set; } = true;
            public bool IsTConnectionVisible { get; set; } = true;
            public bool IsEndConnectionVisible { get; set; } = true;
            public bool IsStartEndConnectionVisible { get; set; } = true;
            public bool IsStartEndStartConnectionVisible { get; set; } = true;
            public bool IsStartEndEndConnectionVisible { get; set; } = true;
            public bool IsFreeStartConnectionVisible { get; set; } = true;
            public bool IsFreeEndConnectionVisible { get; set; } = true;
            public bool IsLConnectionInnerCornerVisible { get; set; } = true;
            public bool IsLConnectionOuterCornerVisible { get; set; } = true;
            public bool IsVConnectionInnerCornerVisible { get; set; } = true;
            public bool IsVConnectionOuterCornerVisible { get; set; } = true;

            public bool IsLConnectionInnerCornerButtEndVisible { get; set; } = true;
            public bool IsLConnectionInnerCornerLongEndVisible { get; set; } = true;
            public bool IsLConnectionOuterCornerButtEndVisible { get; set; } = true;
            public bool IsLConnectionOuterCornerLongEndVisible { get; set; } = true;

            public bool IsVConnectionInnerCornerButtEndVisible { get; set; } = true;
            public bool IsVConnectionInnerCornerLongEndVisible { get; set; } = true;
            public bool IsVConnectionOuterCornerButtEndVisible { get; set; } = true;
            public bool IsVConnectionOuterCornerLongEndVisible { get; set; } = true;

            public bool IsTConnectionButtEndVisible { get; set; } = true;
            public bool IsTConnectionLongEndVisible { get; set; } = true;

            /// <summary>
            /// Private, so outside code gets flags only from part metadata or from the shared
            /// all-visible instance; GetWithAllSetToVisible uses it through an object initialiser.
            /// </summary>
            private VisibilitySettings() { }
            /// <summary>
            /// Derives the flags from the selected part's layer. Exactly one of inner/outer and
            /// exactly one of first/second is set. The section flags (dimensions, layout, division
            /// profile, marks, opening) keep their default of true.
            /// </summary>
            public VisibilitySettings(PartLayerMetadata partLayerMetadata)
            {
                // Example: an exterior part gives IsInnerSheathingVisible = false and
                // IsOuterSheathingVisible = true. Among the tab rules in ChangeSettingsVisibility,
                // only the free-end tabs read these two flags.
                IsInnerSheathingVisible = !partLayerMetadata.IsExterior;
                IsOuterSheathingVisible = partLayerMetadata.IsExterior;

                // Every tab rule in ChangeSettingsVisibility combines one of these two layer flags
                // with &&. So with hiding on, a first-layer part hides every second-layer tab, and
                // a second-layer part hides every first-layer tab.
                IsFirstLayerVisible = partLayerMetadata.IsFirstLayer;
                IsSecondLayerVisible = !partLayerMetadata.IsFirstLayer;

                // Each connection query is answered by the metadata. ChangeSettingsVisibility does
                // not read these four general connection flags; they reach the view only through
                // VisibilityChangedEventArgs.
                IsLConnectionVisible = partLayerMetadata.IsPartOnWallWithLConnection();
                IsVConnectionVisible = partLayerMetadata.IsPartOnWallWithVConnection();
                IsTConnectionVisible = partLayerMetadata.IsPartOnWallWithTConnection();
                IsEndConnectionVisible = partLayerMetadata.IsPartOnWallWithAnyEndConnection();

                // Of these five, only the start flag and the end flag feed tab rules in this
                // class. The combined start-or-end flag and the two free start/end flags go to
                // listeners only.
                IsStartEndConnectionVisible = partLayerMetadata.IsPartOnWallWithStartOrEndConnection();
                IsStartEndStartConnectionVisible = partLayerMetadata.IsPartOnWallWithStartConnection();
                IsStartEndEndConnectionVisible = partLayerMetadata.IsPartOnWallWithEndConnection();
                IsFreeStartConnectionVisible = partLayerMetadata.IsPartOnWallWithFreeStartConnection();
                IsFreeEndConnectionVisible = partLayerMetadata.IsPartOnWallWithFreeEndConnection();

                // The tab rules do not read these corner-level flags; they use the butt-end and
                // long-end flags set below instead.
                IsLConnectionInnerCornerVisible = partLayerMetadata.IsPartOnWallWithInnerCornerLConnection();
                IsLConnectionOuterCornerVisible = partLayerMetadata.IsPartOnWallWithOuterCornerLConnection();

                IsVConnectionInnerCornerVisible = partLayerMetadata.IsPartOnWallWithInnerCornerVConnection();
                IsVConnectionOuterCornerVisible = partLayerMetadata.IsPartOnWallWithOuterCornerVConnection();

                // Each of these flags gates four tabs: one per layer on both sheathing sides.
                // Example: a first-layer part where only the L inner-corner butt-end query is
                // true, with hiding on, keeps two L tabs visible. These are the first-layer butt
                // tabs of InnerCornerInnerSheatingSettings and InnerCornerOuterSheatingSettings.
                IsLConnectionInnerCornerButtEndVisible = partLayerMetadata.IsWallInnerCornerLConnectionWithButtEnd();
                IsLConnectionInnerCornerLongEndVisible = partLayerMetadata.IsWallInnerCornerLConnectionWithLongEnd();
                IsLConnectionOuterCornerButtEndVisible = partLayerMetadata.IsWallOuterCornerLConnectionWithButtEnd();
                IsLConnectionOuterCornerLongEndVisible = partLayerMetadata.IsWallOuterCornerLConnectionWithLongEnd();

                IsVConnectionInnerCornerButtEndVisible = partLayerMetadata.IsWallInnerCornerVConnectionWithButtEnd();
                IsVConnectionInnerCornerLongEndVisible = partLayerMetadata.IsWallInnerCornerVConnectionWithLongEnd();
                IsVConnectionOuterCornerButtEndVisible = partLayerMetadata.IsWallOuterCornerVConnectionWithButtEnd();
                IsVConnectionOuterCornerLongEndVisible = partLayerMetadata.IsWallOuterCornerVConnectionWithLongEnd();

                // The T connection has a single Settings block, so each of these two flags gates
                // only its first-layer and second-layer tab.
                IsTConnectionButtEndVisible = partLayerMetadata.IsWallTConnectionWithButtEnd();
                IsTConnectionLongEndVisible = partLayerMetadata.IsWallTConnectionWithLongEnd();
            }

            /// <summary>
            /// Created lazily once and then returned to every caller, so all callers share this one
            /// instance. A caller that changes its flags changes them for everyone else too.
            /// </summary>
            private static VisibilitySettings _allVisible;
            public static VisibilitySettings GetWithAllSetToVisible()
            {
                if (_allVisible is null)
                {
                    // Every flag is listed even where its default is already true.
                    // IsOnlyOpeningVisible is not listed and keeps its false default, so this
                    // instance does not switch on opening-only mode unless a caller changes it in
                    // place.
                    _allVisible = new VisibilitySettings
                    {
                        IsInnerSheathingVisible = true,
                        IsOuterSheathingVisible = true,

                        IsFirstLayerVisible = true,
                        IsSecondLayerVisible = true,

                        IsSheathingDimensionsVisible = true,
                        IsSheathingLayoutVisible = true,
                        IsDivisionProfileVisible = true,
                        IsMarkSettingsVisible = true,
                        IsOpeningVisible = true,

                        IsLConnectionVisible = true,
                        IsVConnectionVisible = true,
                        IsTConnectionVisible = true,
                        IsEndConnectionVisible = true,
                        IsStartEndConnectionVisible = true,
                        IsStartEndStartConnectionVisible = true,
                        IsStartEndEndConnectionVisible = true,
                        IsFreeStartConnectionVisible = true,
                        IsFreeEndConnectionVisible = true,

                        IsLConnectionInnerCornerVisible = true,
                        IsLConnectionOuterCornerVisible = true,

                        IsVConnectionInnerCornerVisible = true,
                        IsVConnectionOuterCornerVisible = true,

                        IsLConnectionInnerCornerButtEndVisible = true,
                        IsLConnectionInnerCornerLongEndVisible = true,
                        IsLConnectionOuterCornerButtEndVisible = true,
                        IsLConnectionOuterCornerLongEndVisible = true,

                        IsVConnectionInnerCornerButtEndVisible = true,
                        IsVConnectionInnerCornerLongEndVisible = true,
                        IsVConnectionOuterCornerButtEndVisible = true,
                        IsVConnectionOuterCornerLongEndVisible = true,

                        IsTConnectionButtEndVisible = true,
                        IsTConnectionLongEndVisible = true
                    };
                }

                return _allVisible;
            }
            /// <summary>
            /// Leaves the inner/outer and first/second flags as they are, so the opening tabs stay
            /// limited to the part's side and layer.
            /// </summary>
            public void HideAllExceptOpening()
            {
                // Example, traced through ChangeSettingsVisibility with hiding on for an exterior
                // first-layer part. The first-layer opening tabs stay visible on both sides,
                // because their rule reads only IsFirstLayerVisible and IsOpeningVisible. The
                // layout, mark, corner, T and start/end tabs all turn false. The first-layer
                // free-end butt tabs stay visible, because they follow IsOuterSheathingVisible,
                // which is left unchanged.
                IsOnlyOpeningVisible = true;

                IsSheathingDimensionsVisible = false;
                IsSheathingLayoutVisible = false;
                IsDivisionProfileVisible = false;
                IsMarkSettingsVisible = false;
                // This is set explicitly, so an instance whose opening flag was false before still
                // shows the opening tabs afterwards.
                IsOpeningVisible = true;

                // The tab rules read only the butt-end, long-end, start and end flags from this
                // group. The general flags are cleared too, so a listener receiving the object
                // sees every connection off.
                IsLConnectionVisible = false;
                IsVConnectionVisible = false;
                IsTConnectionVisible = false;
                IsEndConnectionVisible = false;
                IsStartEndConnectionVisible = false;
                IsStartEndStartConnectionVisible = false;
                IsStartEndEndConnectionVisible = false;
                IsFreeStartConnectionVisible = false;
                IsFreeEndConnectionVisible = false;

                IsLConnectionInnerCornerVisible = false;
                IsLConnectionOuterCornerVisible = false;

                IsVConnectionInnerCornerVisible = false;
                IsVConnectionOuterCornerVisible = false;

                IsLConnectionInnerCornerButtEndVisible = false;
                IsLConnectionInnerCornerLongEndVisible = false;
                IsLConnectionOuterCornerButtEndVisible = false;
                IsLConnectionOuterCornerLongEndVisible = false;

                IsVConnectionInnerCornerButtEndVisible = false;
                IsVConnectionInnerCornerLongEndVisible = false;
                IsVConnectionOuterCornerButtEndVisible = false;
                IsVConnectionOuterCornerLongEndVisible = false;

                IsTConnectionButtEndVisible = false;
                IsTConnectionLongEndVisible = false;
            }

        }

        /// <summary>
        /// Each top-level settings set is created by its property initialiser, so none is null on a
        /// fresh instance. The public setters let GetConfig replace them with other instances.
        /// </summary>
        public SheatingDimensions SheatingDimensionSettings { get; set; } = new SheatingDimensions();
        public SheatingLayoutSet SheatingLayoutSettings { get; set; } = new SheatingLayoutSet();
        public CornerConnectionSet LConnectionSettings { get; set; } = new CornerConnectionSet();
        public CornerConnectionSet VConnectionSettings { get; set; } = new CornerConnectionSet();
        public SplitSettingViewModel SplitSettings { get; set; } = new SplitSettingViewModel();
        public TConnectionSet TConnectionSettings { get; set; } = new TConnectionSet();
        public FreeEndConnectionSet FreeEndConnectionSettings { get; set; } = new FreeEndConnectionSet();

        /// <summary>
        /// Holds the window, door and opening offsets per side and layer.
        /// UpdateForOpeningModification selects these entries and ChangeSettingsVisibility shows or
        /// hides their tabs.
        /// </summary>
        public SheathingAdditionalOpeningOffsetSet AdditionalOpeningOffsets { get; set; } = new SheathingAdditionalOpeningOffsetSet();

        /// <summary>
        /// Created through the InitNew factory rather than a constructor; nothing else in this
        /// class touches it.
        /// </summary>
        public CncNailingConfiguration CncNailingSettings { get; set; } = CncNailingConfiguration.InitNew();

        public SheatingMarkSet SheatingMarkSettings { get; set; } = new SheatingMarkSet();
        /// <summary>
        /// Each constructed instance gets a new random GUID string, including the one GetConfig
        /// builds, so separately constructed instances differ.
        /// </summary>
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        /// <summary>
        /// Written only through HideUnusedTabs. Setting the field directly would skip
        /// ChangeSettingsVisibility and leave the tabs as they were.
        /// </summary>
        private bool _hideUnusedTabs = true;

        /// <summary>
        /// Every new instance starts with the shared all-visible flags until a layer-specific
        /// Visibility is assigned.
        /// </summary>
        private VisibilitySettings _visibility = VisibilitySettings.GetWithAllSetToVisible();

        /// <summary>
        /// The flags are derived from the selected part each time and are not written to the XML
        /// file.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public VisibilitySettings Visibility
        {
            get => _visibility;
            set
            {
                // There is no equality check, so reassigning the same object re-applies its flags;
                // this is how in-place flag changes reach the tabs. A null value makes
                // ChangeSettingsVisibility throw, because its opening-only assignments read the
                // flags without a HideUnusedTabs guard.
                _visibility = value;
                ChangeSettingsVisibility();
            }
        }
        /// <summary>
        /// The default is true, so tabs are filtered by Visibility unless this is turned off.
        /// </summary>
        public bool HideUnusedTabs
        {
            get => _hideUnusedTabs;
            set
            {
                // Turning this off makes every tab rule true through its !_hideUnusedTabs term and
                // sends the shared all-visible instance to listeners. Turning it back on
                // re-applies the rules from the current Visibility.
                _hideUnusedTabs = value;
                ChangeSettingsVisibility();
            }
        }

        /// <summary>
        /// All state comes from field and property initialisers. ChangeSettingsVisibility does not
        /// run here, so each tab's IsVisible keeps whatever value its settings object starts with
        /// until Visibility or HideUnusedTabs is first assigned.
        /// </summary>
        public SheathingConfigurationVM()
        {
        }

        /// <summary>
        /// Restricts the window to opening offsets for a single opening. It marks the matching
        /// window, door or opening entry as selected for the part's side, then passes the opening
        /// width to every width entry of the part's layer only.
        /// </summary>
        public void UpdateForOpeningModification(ModifyOpeningPartLayerMetadata partLayerMetadata)
        {
            // The modify-opening metadata is accepted by the general constructor. Side, layer and
            // connection flags therefore come from the same queries as for any part, and
            // HideAllExceptOpening then overrides the section and connection flags.
            var visibilitySettings = new VisibilitySettings(partLayerMetadata);

            // This must run before the assignment below. The Visibility setter applies the flags
            // to the tabs immediately, and later changes to the flags would not reach the tabs
            // until the next assignment.
            visibilitySettings.HideAllExceptOpening();
            Visibility = visibilitySettings;

            // Only the side (outer or inner) and the layer that match the part are touched.
            // Entries for the other side and the other layer keep their current state.
            if (partLayerMetadata.IsExterior)
            {
                // Opening types other than these three leave every selection unchanged.
                switch (partLayerMetadata.OpeningType)
                {
                    case SheathingOpeningType.Window:
                        // Selections are only ever set to true here. An entry selected by an
                        // earlier call on the same instance stays selected.
                        AdditionalOpeningOffsets.OuterSheathing.Window.IsSelected = true;
                        break;
                    case SheathingOpeningType.Door:
                        AdditionalOpeningOffsets.OuterSheathing.Door.IsSelected = true;
                        break;
                    case SheathingOpeningType.Opening:
                        AdditionalOpeningOffsets.OuterSheathing.Opening.IsSelected = true;
                        break;
                }

                // Example: an exterior second-layer part with OpeningType Door marks
                // OuterSheathing.Door as selected. It then calls HideWidthSettings with its
                // OpeningWidth on every entry of OuterSheathing.SecondLayerOpenings, and the
                // first-layer and inner collections are left alone.
                if (partLayerMetadata.IsFirstLayer)
                {
                    // Every entry receives the same width whatever its key, and an empty
                    // collection makes the loop do nothing.
                    foreach (var openingWidth in AdditionalOpeningOffsets.OuterSheathing.FirstLayerOpenings.Values)
                    {
                        openingWidth.HideWidthSettings(partLayerMetadata.OpeningWidth);
                    }
                }
                else
                {
                    foreach (var openingWidth in AdditionalOpeningOffsets.OuterSheathing.SecondLayerOpenings.Values)
                    {
                        openingWidth.HideWidthSettings(partLayerMetadata.OpeningWidth);
                    }
                }
            }
            else
            {
                // Mirrors the exterior branch for inner sheathing, using InnerSheathing's opening
                // entries and its layer collections.
                switch (partLayerMetadata.OpeningType)
                {
                    case SheathingOpeningType.Window:
                        AdditionalOpeningOffsets.InnerSheathing.Window.IsSelected = true;
                        break;
                    case SheathingOpeningType.Door:
                        AdditionalOpeningOffsets.InnerSheathing.Door.IsSelected = true;
                        break;
                    case SheathingOpeningType.Opening:
                        AdditionalOpeningOffsets.InnerSheathing.Opening.IsSelected = true;
                        break;
                }

                if (partLayerMetadata.IsFirstLayer)
                {
                    foreach (var openingWidth in AdditionalOpeningOffsets.InnerSheathing.FirstLayerOpenings.Values)
                    {
                        openingWidth.HideWidthSettings(partLayerMetadata.OpeningWidth);
                    }
                }
                else
                {
                    foreach (var openingWidth in AdditionalOpeningOffsets.InnerSheathing.SecondLayerOpenings.Values)
                    {
                        openingWidth.HideWidthSettings(partLayerMetadata.OpeningWidth);
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the current flags into every settings tab and then raises VisibilityChanged. It
        /// runs on every assignment to Visibility or HideUnusedTabs, so it must be re-run after any
        /// direct change to the flag objects.
        /// </summary>
        private void ChangeSettingsVisibility()
        {
            // Each tab's visibility follows the same rule. Because && binds tighter than ||, this
            // reads as !_hideUnusedTabs || (layer flag && section flag). With hiding off, every
            // tab is shown. With hiding on, a tab needs both its layer flag and its section flag.
            // For example, IsFirstLayerVisible = true and IsSheathingLayoutVisible = false hides
            // the first-layer layout tab.
            SheatingLayoutSettings.InnerSheathing.FirstLayer.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsSheathingLayoutVisible;
            SheatingLayoutSettings.InnerSheathing.SecondLayer.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsSheathingLayoutVisible;

            // Inner and outer layout tabs use identical rules because the side flags are not
            // consulted. With hiding on, the layout tabs for the part's layer are shown on both
            // sides.
            SheatingLayoutSettings.OuterSheathing.FirstLayer.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsSheathingLayoutVisible;
            // This parenthesised form is the same expression as the others, with the two operands
            // swapped.
            SheatingLayoutSettings.OuterSheathing.SecondLayer.IsVisible = !_hideUnusedTabs || (_visibility.IsSheathingLayoutVisible && _visibility.IsSecondLayerVisible);


            // Mark tabs follow the layout pattern, with IsMarkSettingsVisible as the section flag.
            SheatingMarkSettings.InnerSheathing.FirstLayer.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsMarkSettingsVisible;
            SheatingMarkSettings.InnerSheathing.SecondLayer.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsMarkSettingsVisible;

            SheatingMarkSettings.OuterSheathing.FirstLayer.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsMarkSettingsVisible;
            SheatingMarkSettings.OuterSheathing.SecondLayer.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsMarkSettingsVisible;

            // Opening tabs for all three kinds and both sides use only the layer flag and
            // IsOpeningVisible. Example: with hiding on, IsSecondLayerVisible = false and
            // IsOpeningVisible = true set the six first-layer opening tabs to true and the six
            // second-layer ones to false.
            AdditionalOpeningOffsets.InnerSheathing.Window.FirstLayer.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsOpeningVisible;
            AdditionalOpeningOffsets.InnerSheathing.Door.FirstLayer.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsOpeningVisible;
            AdditionalOpeningOffsets.InnerSheathing.Opening.FirstLayer.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsOpeningVisible;

            AdditionalOpeningOffsets.InnerSheathing.Window.SecondLayer.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsOpeningVisible;
            AdditionalOpeningOffsets.InnerSheathing.Door.SecondLayer.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsOpeningVisible;
            AdditionalOpeningOffsets.InnerSheathing.Opening.SecondLayer.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsOpeningVisible;

            AdditionalOpeningOffsets.OuterSheathing.Window.FirstLayer.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsOpeningVisible;
            AdditionalOpeningOffsets.OuterSheathing.Door.FirstLayer.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsOpeningVisible;
            AdditionalOpeningOffsets.OuterSheathing.Opening.FirstLayer.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsOpeningVisible;

            AdditionalOpeningOffsets.OuterSheathing.Window.SecondLayer.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsOpeningVisible;
            AdditionalOpeningOffsets.OuterSheathing.Door.SecondLayer.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsOpeningVisible;
            AdditionalOpeningOffsets.OuterSheathing.Opening.SecondLayer.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsOpeningVisible;

            // This is not gated by _hideUnusedTabs. The opening-only mode follows
            // IsOnlyOpeningVisible even when unused tabs are shown.
            AdditionalOpeningOffsets.OuterSheathing.IsOnlyOpeningsModification = _visibility.IsOnlyOpeningVisible;
            AdditionalOpeningOffsets.InnerSheathing.IsOnlyOpeningsModification = _visibility.IsOnlyOpeningVisible;

            // Example with hiding on: for a second-layer part with
            // IsLConnectionInnerCornerButtEndVisible = true, the first-layer butt tab becomes
            // false and the second-layer one true. If that flag is false, both become false.
            LConnectionSettings.InnerCornerInnerSheatingSettings.ButtConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsLConnectionInnerCornerButtEndVisible;
            LConnectionSettings.InnerCornerInnerSheatingSettings.ButtConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsLConnectionInnerCornerButtEndVisible;

            // Inside a corner set, the LConnection tabs follow the long-end flag and the
            // ButtConnection tabs follow the butt-end flag.
            LConnectionSettings.InnerCornerInnerSheatingSettings.LConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsLConnectionInnerCornerLongEndVisible;
            LConnectionSettings.InnerCornerInnerSheatingSettings.LConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsLConnectionInnerCornerLongEndVisible;

            LConnectionSettings.OuterCornerInnerSheatingSettings.ButtConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsLConnectionOuterCornerButtEndVisible;
            LConnectionSettings.OuterCornerInnerSheatingSettings.ButtConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsLConnectionOuterCornerButtEndVisible;

            LConnectionSettings.OuterCornerInnerSheatingSettings.LConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsLConnectionOuterCornerLongEndVisible;
            LConnectionSettings.OuterCornerInnerSheatingSettings.LConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsLConnectionOuterCornerLongEndVisible;

            // The inner-sheathing and outer-sheathing corner tabs share the same corner flags. The
            // side flags IsInnerSheathingVisible and IsOuterSheathingVisible are not used for
            // corner connections.
            LConnectionSettings.InnerCornerOuterSheatingSettings.ButtConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsLConnectionInnerCornerButtEndVisible;
            LConnectionSettings.InnerCornerOuterSheatingSettings.ButtConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsLConnectionInnerCornerButtEndVisible;

            LConnectionSettings.InnerCornerOuterSheatingSettings.LConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsLConnectionInnerCornerLongEndVisible;
            LConnectionSettings.InnerCornerOuterSheatingSettings.LConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsLConnectionInnerCornerLongEndVisible;

            LConnectionSettings.OuterCornerOuterSheatingSettings.ButtConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsLConnectionOuterCornerButtEndVisible;
            LConnectionSettings.OuterCornerOuterSheatingSettings.ButtConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsLConnectionOuterCornerButtEndVisible;

            LConnectionSettings.OuterCornerOuterSheatingSettings.LConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsLConnectionOuterCornerLongEndVisible;
            LConnectionSettings.OuterCornerOuterSheatingSettings.LConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsLConnectionOuterCornerLongEndVisible;

            // V-connection tabs repeat the L pattern with the V corner flags, over the same four
            // corner-and-side blocks.
            VConnectionSettings.InnerCornerInnerSheatingSettings.ButtConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsVConnectionInnerCornerButtEndVisible;
            VConnectionSettings.InnerCornerInnerSheatingSettings.ButtConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsVConnectionInnerCornerButtEndVisible;

            VConnectionSettings.InnerCornerInnerSheatingSettings.LConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsVConnectionInnerCornerLongEndVisible;
            VConnectionSettings.InnerCornerInnerSheatingSettings.LConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsVConnectionInnerCornerLongEndVisible;

            VConnectionSettings.OuterCornerInnerSheatingSettings.ButtConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsVConnectionOuterCornerButtEndVisible;
            VConnectionSettings.OuterCornerInnerSheatingSettings.ButtConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsVConnectionOuterCornerButtEndVisible;

            VConnectionSettings.OuterCornerInnerSheatingSettings.LConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsVConnectionOuterCornerLongEndVisible;
            VConnectionSettings.OuterCornerInnerSheatingSettings.LConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsVConnectionOuterCornerLongEndVisible;

            VConnectionSettings.InnerCornerOuterSheatingSettings.ButtConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsVConnectionInnerCornerButtEndVisible;
            VConnectionSettings.InnerCornerOuterSheatingSettings.ButtConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsVConnectionInnerCornerButtEndVisible;

            VConnectionSettings.InnerCornerOuterSheatingSettings.LConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsVConnectionInnerCornerLongEndVisible;
            VConnectionSettings.InnerCornerOuterSheatingSettings.LConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsVConnectionInnerCornerLongEndVisible;

            VConnectionSettings.OuterCornerOuterSheatingSettings.ButtConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsVConnectionOuterCornerButtEndVisible;
            VConnectionSettings.OuterCornerOuterSheatingSettings.ButtConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsVConnectionOuterCornerButtEndVisible;

            VConnectionSettings.OuterCornerOuterSheatingSettings.LConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsVConnectionOuterCornerLongEndVisible;
            VConnectionSettings.OuterCornerOuterSheatingSettings.LConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsVConnectionOuterCornerLongEndVisible;

            // The T set has one Settings block with no split by side, so one flag per end type
            // covers both of its layer tabs.
            TConnectionSettings.Settings.ButtConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsTConnectionButtEndVisible;
            TConnectionSettings.Settings.ButtConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsTConnectionButtEndVisible;

            TConnectionSettings.Settings.LConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsTConnectionLongEndVisible;
            TConnectionSettings.Settings.LConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsTConnectionLongEndVisible;

            // For start/end connections, the L tabs follow the start flag and the butt tabs follow
            // the end flag.
            FreeEndConnectionSettings.StartEndConnectionInnerSheatingSettings.LConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsStartEndStartConnectionVisible;
            FreeEndConnectionSettings.StartEndConnectionInnerSheatingSettings.ButtConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsStartEndEndConnectionVisible;

            FreeEndConnectionSettings.StartEndConnectionInnerSheatingSettings.LConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsStartEndStartConnectionVisible;
            FreeEndConnectionSettings.StartEndConnectionInnerSheatingSettings.ButtConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsStartEndEndConnectionVisible;

            FreeEndConnectionSettings.StartEndConnectionOuterSheatingSettings.LConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsStartEndStartConnectionVisible;
            FreeEndConnectionSettings.StartEndConnectionOuterSheatingSettings.ButtConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsStartEndEndConnectionVisible;

            FreeEndConnectionSettings.StartEndConnectionOuterSheatingSettings.LConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsStartEndStartConnectionVisible;
            FreeEndConnectionSettings.StartEndConnectionOuterSheatingSettings.ButtConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsStartEndEndConnectionVisible;

            // For free-end connections, the L tabs follow the inner-sheathing flag and the butt
            // tabs follow the outer-sheathing flag, instead of a connection flag.
            FreeEndConnectionSettings.FreeEndConnectionSheatingSettings.LConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsInnerSheathingVisible;
            FreeEndConnectionSettings.FreeEndConnectionSheatingSettings.ButtConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsOuterSheathingVisible;

            FreeEndConnectionSettings.FreeEndConnectionSheatingSettings.LConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsInnerSheathingVisible;
            FreeEndConnectionSettings.FreeEndConnectionSheatingSettings.ButtConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsOuterSheathingVisible;

            // The free-end-end block uses the same side-based rule as the free-end block above it,
            // so the two always change together.
            FreeEndConnectionSettings.FreeEndEndConnectionSheatingSettings.LConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsInnerSheathingVisible;
            FreeEndConnectionSettings.FreeEndEndConnectionSheatingSettings.ButtConnectionFirstLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsFirstLayerVisible && _visibility.IsOuterSheathingVisible;

            FreeEndConnectionSettings.FreeEndEndConnectionSheatingSettings.LConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsInnerSheathingVisible;
            FreeEndConnectionSettings.FreeEndEndConnectionSheatingSettings.ButtConnectionSecondLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsSecondLayerVisible && _visibility.IsOuterSheathingVisible;

            // Listeners receive the layer-specific flags only while hiding is on. Otherwise they
            // receive the shared all-visible instance, so the event matches the IsVisible values
            // set above.
            var visibility = _hideUnusedTabs ? Visibility : VisibilitySettings.GetWithAllSetToVisible();

            // Raised after every IsVisible value is written, so handlers see the final tab state.
            // Handlers run synchronously inside the Visibility or HideUnusedTabs setter, and an
            // exception thrown by a handler reaches that setter's caller.
            OnVisibilityChanged(new VisibilityChangedEventArgs(visibility));
        }

        public event EventHandler<VisibilityChangedEventArgs> VisibilityChanged;

        /// <summary>
        /// Virtual, so a subclass can intercept the notification. The null-conditional Invoke makes
        /// raising with no subscribers do nothing.
        /// </summary>
        protected virtual void OnVisibilityChanged(VisibilityChangedEventArgs eventArgs)
        {
            VisibilityChanged?.Invoke(this, eventArgs);
        }

        public class VisibilityChangedEventArgs : EventArgs
        {
            public VisibilityChangedEventArgs(VisibilitySettings visibilitySettings)
            {
                // Stores the reference, not a copy. With hiding off this is the shared all-visible
                // instance, so a handler that edits it changes the flags for every user of that
                // instance.
                VisibilitySettings = visibilitySettings;
            }

            public VisibilitySettings VisibilitySettings { get; }
        }

        /// <summary>
        /// A null dialog result counts as cancelled, like false. Only an explicit true gives
        /// Succeeded.
        /// </summary>
        public static Result ShowPartConfigurationWindow(UIApplication uiApp)
        {
            // The dialog outcome is a nullable bool, so HasValue is checked before Value is read.
            var second = TMainWindow2PartOrSheathingConfigurationShower.ShowForm<SheathingConfigurationVM>(uiApp);

            if (second.HasValue && second.Value)
            {
                return Result.Succeeded;
            }
            else
            {
                return Result.Cancelled;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;



        /// <summary>
        /// GetConfig sets this to true; otherwise an instance keeps whatever value it was given.
        /// </summary>
        public bool IsPedefinedConfig { get; set; }

        /// <summary>
        /// Builds an instance with the four L-connection corner settings initialised, empty
        /// vertical and horizontal sheet dimensions, and an empty T-connection setting. It is named
        /// "Test" and flagged as predefined.
        /// </summary>
        public static SheathingConfigurationVM GetConfig()
        {
            SheathingConfigurationVM returnValue = new SheathingConfigurationVM()
            {
                LConnectionSettings = new CornerConnectionSet()
                {
                    InnerCornerInnerSheatingSettings = new CornerConnectionSettings(),
                    InnerCornerOuterSheatingSettings = new CornerConnectionSettings(),
                    OuterCornerInnerSheatingSettings = new CornerConnectionSettings(),
                    OuterCornerOuterSheatingSettings = new CornerConnectionSettings()
                }
            };
            // Init runs on each of the four corner settings after the object initialiser has
            // created them. VConnectionSettings and the other sets keep the instances from their
            // property initialisers; only the L set, the sheet dimensions and the T set are
            // replaced.
            returnValue.LConnectionSettings.InnerCornerInnerSheatingSettings.Init();
            returnValue.LConnectionSettings.InnerCornerOuterSheatingSettings.Init();
            returnValue.LConnectionSettings.OuterCornerInnerSheatingSettings.Init();
            returnValue.LConnectionSettings.OuterCornerOuterSheatingSettings.Init();

            returnValue.ConfigurationName = "Test";
            returnValue.IsPedefinedConfig = true;
            // Replaces the default dimensions object with one whose Vertical and Horizontal each
            // hold a fresh SheetDimensions.
            returnValue.SheatingDimensionSettings = new SheatingDimensions()
            {
                Vertical = new SheetDimensions(),
                Horizontal = new SheetDimensions(),
            };
            returnValue.TConnectionSettings = new TConnectionSet()
            {
                Settings = new CornerConnectionSettings()
            };
            return returnValue;
        }


        /// <summary>
        /// Persist uses this as the file name when no name is passed.
        /// </summary>
        public string ConfigurationName { get; set; } = "";



        /// <summary>
        /// Refreshes the division-profile type info from the active document before writing, so the
        /// saved file carries the current type data. When name is empty or whitespace, the file
        /// name comes from ConfigurationName. Either way the file is "&lt;name&gt;.xml" in the
        /// sheathing configuration folder.
        /// </summary>
        public bool Persist(string name = "")
        {

            try
            {
                // UpdateDivisionProfileInfo catches its own exceptions, so a failed type refresh
                // does not make Persist return false. The file is then written with whatever type
                // info the layers already hold.
                UpdateDivisionProfileInfo();

                // Get resolves the folder through the same call, so a file saved here is found by
                // Get under the same name.
                var folderPath = GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath();
                // The folder is created on first save, so a missing folder does not stop the
                // write.
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }
                // Example: Persist("Wall A") writes "Wall A.xml" and leaves ConfigurationName
                // unchanged, so the stored ConfigurationName can differ from the file name.
                // Get("Wall A") loads the file by that file name.
                if (string.IsNullOrWhiteSpace(name))
                {
                    EltaTo.Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(folderPath, this.ConfigurationName + ".xml"));
                }
                else
                {
                    EltaTo.Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(folderPath, name + ".xml"));

                }
            }
            catch
            {
                // Any exception from resolving the path, creating the folder or serialising ends
                // up here. The details are discarded and the caller gets only false.
                return false;
            }

            // The result is true only when the write succeeded. A failed save returns false.
            return true;


        }


        /// <summary>
        /// Updates all four layout layers from the static active document. An exception stops the
        /// remaining layers and is not passed on.
        /// </summary>
        public void UpdateDivisionProfileInfo()
        {
            try
            {
                // The layers are updated in this order. Example: if the inner second layer throws,
                // the inner first layer is already updated but the two outer layers are not.
                SheatingLayoutSettings.InnerSheathing.FirstLayer.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
                SheatingLayoutSettings.InnerSheathing.SecondLayer.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
                SheatingLayoutSettings.OuterSheathing.FirstLayer.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
                SheatingLayoutSettings.OuterSheathing.SecondLayer.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Loads "&lt;name&gt;.xml" from the sheathing configuration folder. It returns null when
        /// reading or deserialising throws, or when the result is not a SheathingConfigurationVM.
        /// Visibility is not stored in the file, so a loaded instance starts with the shared
        /// all-visible flags.
        /// </summary>
        internal static SheathingConfigurationVM Get(string name)
        {

            try
            {
                // The folder is resolved inside the try, so a failure there also gives null
                // instead of an exception.
                return EltaTo.Utilities.AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(SheathingConfigurationVM), Path.Combine(GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath(), name + ".xml"), false) as SheathingConfigurationVM;
            }
            catch
            {

            }
            return null;
        }

    }
}
