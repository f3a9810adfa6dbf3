/*
 * Holds one paneling configuration as an XML-serializable view model made of settings objects for
 * sheathing dimensions, layout, L/V/T and free-end connections, splitting, marks, quality marks,
 * CNC nailing and opening offsets. Setting Visibility or HideUnusedTabs recomputes the IsVisible
 * flag of each connection layer and raises VisibilityChanged so the window can show or hide its
 * tabs. Files that still carry the old AdditionalOpeningOffsets element are read through a shim
 * property and turned into OpeningsSettings by MigrateObsoleteOpeningOffsetsSettings, which has to
 * run before OpeningsSettings is used. Persist and Get write and read "<name>.xml" in the
 * split-parts configuration folder, and both report any failure as false or null instead of
 * throwing.
 */
using EltaTo.Repository;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Split;
using EltaTo.SplitExtentions;
using EltaTo.SplitExtentions.View;
using EltaTo.Utilities.AppDomainUtils;
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using Ac.Mui;
using EltaTo.Utilities;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class PartConfigurationVM : INotifyPropertyChanged, IXmlConfiguration, IXmlConfigurationWithPersistance<PartConfigurationVM>, IConfigurationName
    {
        private bool _IsPedefinedConfig;
        /// <summary>
        /// Raised from ChangeSettingsVisibility each time Visibility or HideUnusedTabs is assigned,
        /// so listeners can add or remove tabs.
        /// </summary>
        public event EventHandler<VisibilityChangedEventArgs> VisibilityChanged;

        /// <summary>
        /// Every settings object starts with a default instance, so a new configuration, and an XML
        /// file that lacks one of these elements, still have non-null settings to bind to.
        /// </summary>
        public SheatingDimensions SheatingDimensionSettings { get; set; } = new SheatingDimensions();
        public SheathingLayout SheatingLayoutSettings { get; set; } = new SheathingLayout();
        /// <summary>
        /// L and V connections use a set type with inner and outer corners, each holding a long-end
        /// and a butt-end layer, while T connections (below) use one settings object with just
        /// those two layers.
        /// </summary>
        public SingleLayerCornerConnectionSet LConnectionSettings { get; set; } = new SingleLayerCornerConnectionSet();
        public SingleLayerCornerConnectionSet VConnectionSettings { get; set; } = new SingleLayerCornerConnectionSet();
        public SingleLayerCornerConnectionSettings TConnectionSettings { get; set; } = new SingleLayerCornerConnectionSettings();
        public SingleLayerFreeEndConnectionSet FreeEndConnectionSettings { get; set; } = new SingleLayerFreeEndConnectionSet();
        public SplitSettingViewModel SplitSettings { get; set; } = new SplitSettingViewModel();
        public SheathingMarks SheatingMarkSettings { get; set; } = new SheathingMarks();
        public SheathingQualityMarks SheathingQualityMarkSettings { get; set; } = new SheathingQualityMarks();
        public CncNailingConfiguration CncNailingSettings { get; set; } = CncNailingConfiguration.InitNew();

        /// <summary>
        /// Not written to XML. It is filled only through the obsolete setter below while an old
        /// file is read, and it is used only when OpeningsSettings is built from it.
        /// </summary>
        [XmlIgnore]
        public SheathingOpeningLayerSettings AdditionalOpeningOffsets { get; private set; }

        [XmlElement("AdditionalOpeningOffsets")]
        public SheathingOpeningLayerSettings ObsoleteAdditionalOpeningOffsets
        {
            // Returning null makes XmlSerializer leave the old element out when saving, so the
            // element is read from old files but never written again.
            get => null;
            set
            {
                AdditionalOpeningOffsets = value;
            }
        }
        /// <summary>
        /// Null in a new configuration or a file that has no openings element, until
        /// MigrateObsoleteOpeningOffsetsSettings builds it; reading from the repository and
        /// InitDisplayAttributes both run it.
        /// </summary>
        public PanelingAdditionalOpeningOffset OpeningsSettings { get; set; }

        /// <summary>
        /// Starts as the shared cached instance from GetWithAllSetToVisible, so every tab is shown
        /// until a Visibility is assigned.
        /// </summary>
        private VisibilitySettings _visibility = VisibilitySettings.GetWithAllSetToVisible();
        private bool _hideUnusedTabs = true;

        /// <summary>
        /// Kept out of XML, so a loaded configuration shows every tab until a caller assigns a
        /// Visibility built from the part's metadata.
        /// </summary>
        [XmlIgnore]
        public VisibilitySettings Visibility { get => _visibility; set { _visibility = value; ChangeSettingsVisibility(); } }

        /// <summary>
        /// This property is serialized, so its setter also runs while XML is read and recomputes
        /// the layer flags at that point.
        /// </summary>
        public bool HideUnusedTabs { get => _hideUnusedTabs; set { _hideUnusedTabs = value; ChangeSettingsVisibility(); } }

        /// <summary>
        /// Each layer's IsVisible is "!_hideUnusedTabs || flag". For example, with hiding on and
        /// IsTConnectionButtEndVisible false, the T butt layer is hidden; with hiding off, every
        /// layer is visible whatever the flags say.
        /// </summary>
        private void ChangeSettingsVisibility()
        {
            // OpeningsSettings can still be null here if migration has not run yet, so it is
            // updated only when present.
            if (OpeningsSettings != null)
            {
                OpeningsSettings.IsOnlyOpeningsModification = Visibility.IsOnlyOpeningVisible;
            }
            LConnectionSettings.InnerCorner.LConnectionLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsLConnectionInnerCornerLongEndVisible;
            LConnectionSettings.InnerCorner.ButtConnectionLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsLConnectionInnerCornerButtEndVisible;
            LConnectionSettings.OuterCorner.LConnectionLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsLConnectionOuterCornerLongEndVisible;
            LConnectionSettings.OuterCorner.ButtConnectionLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsLConnectionOuterCornerButtEndVisible;
            VConnectionSettings.InnerCorner.LConnectionLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsVConnectionInnerCornerLongEndVisible;
            VConnectionSettings.InnerCorner.ButtConnectionLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsVConnectionInnerCornerButtEndVisible;
            VConnectionSettings.OuterCorner.LConnectionLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsVConnectionOuterCornerLongEndVisible;
            VConnectionSettings.OuterCorner.ButtConnectionLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsVConnectionOuterCornerButtEndVisible;
            TConnectionSettings.LConnectionLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsTConnectionLongEndVisible;
            TConnectionSettings.ButtConnectionLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsTConnectionButtEndVisible;
            FreeEndConnectionSettings.StartEndConnectionSheatingSettings.LConnectionLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsStartEndStartConnectionVisible;
            FreeEndConnectionSettings.StartEndConnectionSheatingSettings.ButtConnectionLayerSettings.IsVisible = !_hideUnusedTabs || _visibility.IsStartEndEndConnectionVisible;

            // When hiding is off, listeners get the all-visible set and not the stored Visibility.
            // Every tab then appears, and the stored flags still apply once hiding is turned back
            // on.
            var visibilitySettingsToSend = _hideUnusedTabs ? Visibility : VisibilitySettings.GetWithAllSetToVisible();
            OnVisibilityChanged(new VisibilityChangedEventArgs(visibilitySettingsToSend));
        }

        protected virtual void OnVisibilityChanged(VisibilityChangedEventArgs eventArgs)
        {
            VisibilityChanged?.Invoke(this, eventArgs);
        }

        public class VisibilityChangedEventArgs : EventArgs
        {
            public VisibilityChangedEventArgs(VisibilitySettings visibilitySettings)
            {
                VisibilitySettings = visibilitySettings;
            }

            public VisibilitySettings VisibilitySettings { get; }
        }
        /// <summary>
        /// Holds one visibility flag per tab and connection layer. Every flag defaults to true
        /// except IsOnlyOpeningVisible.
        /// </summary>
        public class VisibilitySettings
        {
            private static VisibilitySettings _allVisible;
            /// <summary>
            /// Private, and used only to build the cached all-visible instance.
            /// </summary>
            private VisibilitySettings()
            {
            }
            /// <summary>
            /// Sets only the connection-related flags from the wall joins of the part. Sheathing
            /// dimensions, layout, division profile, marks and opening keep their default true, and
            /// IsOnlyOpeningVisible stays false.
            /// </summary>
            public VisibilitySettings(PartLayerMetadata partLayerMetadata)
            {
                IsLConnectionVisible = partLayerMetadata.IsPartOnWallWithLConnection();
                IsVConnectionVisible = partLayerMetadata.IsPartOnWallWithVConnection();
                IsTConnectionVisible = partLayerMetadata.IsPartOnWallWithTConnection();
                IsEndConnectionVisible = partLayerMetadata.IsPartOnWallWithAnyEndConnection();

                IsLConnectionInnerCornerVisible = partLayerMetadata.IsPartOnWallWithInnerCornerLConnection();
                IsLConnectionOuterCornerVisible = partLayerMetadata.IsPartOnWallWithOuterCornerLConnection();
                IsVConnectionInnerCornerVisible = partLayerMetadata.IsPartOnWallWithInnerCornerVConnection();
                IsVConnectionOuterCornerVisible = partLayerMetadata.IsPartOnWallWithOuterCornerVConnection();
                IsStartEndConnectionVisible = partLayerMetadata.IsPartOnWallWithStartOrEndConnection();
                IsFreeStartConnectionVisible = partLayerMetadata.IsPartOnWallWithFreeStartConnection();
                IsFreeEndConnectionVisible = partLayerMetadata.IsPartOnWallWithFreeEndConnection();
                IsStartEndStartConnectionVisible = partLayerMetadata.IsPartOnWallWithStartConnection();
                IsStartEndEndConnectionVisible = partLayerMetadata.IsPartOnWallWithEndConnection();

                IsLConnectionInnerCornerButtEndVisible = partLayerMetadata.IsWallInnerCornerLConnectionWithButtEnd();
                IsLConnectionInnerCornerLongEndVisible = partLayerMetadata.IsWallInnerCornerLConnectionWithLongEnd();
                IsLConnectionOuterCornerButtEndVisible = partLayerMetadata.IsWallOuterCornerLConnectionWithButtEnd();
                IsLConnectionOuterCornerLongEndVisible = partLayerMetadata.IsWallOuterCornerLConnectionWithLongEnd();
                IsVConnectionInnerCornerButtEndVisible = partLayerMetadata.IsWallInnerCornerVConnectionWithButtEnd();
                IsVConnectionInnerCornerLongEndVisible = partLayerMetadata.IsWallInnerCornerVConnectionWithLongEnd();
                IsVConnectionOuterCornerButtEndVisible = partLayerMetadata.IsWallOuterCornerVConnectionWithButtEnd();
                IsVConnectionOuterCornerLongEndVisible = partLayerMetadata.IsWallOuterCornerVConnectionWithLongEnd();
                IsTConnectionButtEndVisible = partLayerMetadata.IsWallTConnectionWithButtEnd();
                IsTConnectionLongEndVisible = partLayerMetadata.IsWallTConnectionWithLongEnd();
            }
            /// <summary>
            /// Creates one shared instance lazily and returns that same object on every call, so a
            /// change made to it is seen by every caller that holds it.
            /// </summary>
            public static VisibilitySettings GetWithAllSetToVisible()
            {
                return _allVisible ?? (_allVisible = new VisibilitySettings()
                {
                    IsSheathingDimensionsVisible = true,
                    IsSheathingLayoutVisible = true,
                    IsDivisionProfileVisible = true,
                    IsMarkSettingsVisible = true,
                    IsOpeningVisible = true,
                    IsLConnectionVisible = true,
                    IsVConnectionVisible = true,
                    IsTConnectionVisible = true,
                    IsEndConnectionVisible = true,

                    IsLConnectionInnerCornerVisible = true,
                    IsLConnectionOuterCornerVisible = true,
                    IsVConnectionInnerCornerVisible = true,
                    IsVConnectionOuterCornerVisible = true,
                    IsStartEndConnectionVisible = true,
                    IsStartEndStartConnectionVisible = true,
                    IsStartEndEndConnectionVisible = true,
                    IsFreeStartConnectionVisible = true,
                    IsFreeEndConnectionVisible = true,

                    IsLConnectionInnerCornerButtEndVisible = true,
                    IsLConnectionInnerCornerLongEndVisible = true,
                    IsLConnectionOuterCornerButtEndVisible = true,
                    IsLConnectionOuterCornerLongEndVisible = true,
                    IsVConnectionInnerCornerButtEndVisible = true,
                    IsVConnectionInnerCornerLongEndVisible = true,
                    IsVConnectionOuterCornerButtEndVisible = true,
                    IsVConnectionOuterCornerLongEndVisible = true,
                    IsTConnectionButtEndVisible = true,
                    IsTConnectionLongEndVisible = true,
                });
            }

            /// <summary>
            /// Leaves only IsOpeningVisible and IsOnlyOpeningVisible set and clears every other
            /// flag, including those the metadata constructor derived. Under HideUnusedTabs this
            /// hides every connection layer.
            /// </summary>
            public void HideAllExceptOpening()
            {
                IsOnlyOpeningVisible = true;
                IsSheathingDimensionsVisible = false;
                IsSheathingLayoutVisible = false;
                IsDivisionProfileVisible = false;
                IsMarkSettingsVisible = false;
                IsOpeningVisible = true;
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

            /// <summary>
            /// The only flag defaulting to false. ChangeSettingsVisibility copies it into
            /// OpeningsSettings.IsOnlyOpeningsModification.
            /// </summary>
            public bool IsOnlyOpeningVisible { get; set; }
            public bool IsSheathingDimensionsVisible { get; set; } = true;
            public bool IsSheathingLayoutVisible { get; set; } = true;
            public bool IsDivisionProfileVisible { get; set; } = true;
            public bool IsMarkSettingsVisible { get; set; } = true;
            public bool IsOpeningVisible { get; set; } = true;
            public bool IsLConnectionVisible { get; set; } = true;
            public bool IsVConnectionVisible { get; set; } = true;
            public bool IsTConnectionVisible { get; set; } = true;
            public bool IsEndConnectionVisible { get; set; } = true;

            public bool IsLConnectionInnerCornerVisible { get; set; } = true;
            public bool IsLConnectionOuterCornerVisible { get; set; } = true;
            public bool IsVConnectionInnerCornerVisible { get; set; } = true;
            public bool IsVConnectionOuterCornerVisible { get; set; } = true;
            public bool IsStartEndConnectionVisible { get; set; } = true;
            public bool IsStartEndStartConnectionVisible { get; set; } = true;
            public bool IsStartEndEndConnectionVisible { get; set; } = true;
            public bool IsFreeStartConnectionVisible { get; set; } = true;
            public bool IsFreeEndConnectionVisible { get; set; } = true;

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
        }

        /// <summary>
        /// A fresh random GUID is made for each instance. It is replaced by the stored value when
        /// XML is read and by a new one when the configuration is renamed as edited.
        /// </summary>
        public string GUID { get => _GUID; set => _GUID = value; }
        public string ConfigurationName { get => _configurationName; set => _configurationName = value; }
        public bool IsPedefinedConfig
        {
            get => _IsPedefinedConfig;
            set => _IsPedefinedConfig = value;
        }

        private string _GUID = Guid.NewGuid().ToString();
        private string _configurationName = "";
        /// <summary>
        /// The parameterless constructor is what XmlSerializer uses; all state comes from the field
        /// and property initializers.
        /// </summary>
        public PartConfigurationVM()
        {
        }

        public static Autodesk.Revit.UI.Result ShowPartConfigurationWindow(Autodesk.Revit.UI.UIApplication uiApp)
        {
            var result = TMainWindow2PartOrSheathingConfigurationShower.ShowForm<PartConfigurationVM>(uiApp);

            // The dialog result is a nullable bool, and only a true result maps to Succeeded;
            // false or no result gives Cancelled.
            return result.HasValue && result.Value ? Autodesk.Revit.UI.Result.Succeeded : Autodesk.Revit.UI.Result.Cancelled;

        }

        /// <summary>
        /// OpeningsSettings must already be built, for example by InitDisplayAttributes, because
        /// the switch dereferences it without a null check.
        /// </summary>
        public void UpdateForOpeningModification(ModifyOpeningPartLayerMetadata modifyOpeningPartLayerMetadata)
        {
            var visibilitySettings = new VisibilitySettings(modifyOpeningPartLayerMetadata);
            visibilitySettings.HideAllExceptOpening();
            // Assigning Visibility reruns ChangeSettingsVisibility, which sets
            // IsOnlyOpeningsModification and tells the window to show only the opening tab.
            Visibility = visibilitySettings;
            // Marks the matching opening type as selected and passes it the opening width. The
            // other types' selection is left as it is, and an unknown type changes no opening
            // settings, although the visibility above has already been applied.
            switch (modifyOpeningPartLayerMetadata.OpeningType)
            {
                case SheathingOpeningType.Window:
                    OpeningsSettings.Window.IsSelected = true;
                    OpeningsSettings.Window.HideWidthSettings(modifyOpeningPartLayerMetadata.OpeningWidth);
                    break;
                case SheathingOpeningType.Door:
                    OpeningsSettings.Door.IsSelected = true;
                    OpeningsSettings.Door.HideWidthSettings(modifyOpeningPartLayerMetadata.OpeningWidth);
                    break;
                case SheathingOpeningType.Opening:
                    OpeningsSettings.Opening.IsSelected = true;
                    OpeningsSettings.Opening.HideWidthSettings(modifyOpeningPartLayerMetadata.OpeningWidth);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Assigns localized captions and image keys to each settings group. The bool passed to
        /// each group's own InitDisplayAttributes differs between L and V connections and is
        /// interpreted inside those types.
        /// </summary>
        public void InitDisplayAttributes()
        {
            SheatingDimensionSettings.InitDisplayAttributes(true);

            LConnectionSettings.InitDisplayAttributes(false);

            VConnectionSettings.InitDisplayAttributes(true);

            FreeEndConnectionSettings.InitDisplayAttributes();
            TConnectionSettings.InitDisplayAttributes(false);
            // The T connection's long-end layer is given the T-connected-wall caption and image in
            // place of whatever its own InitDisplayAttributes set.
            TConnectionSettings.LConnectionLayerSettings.DisplayName = Localization.GetString("globalCaptionTConnectedWall");
            TConnectionSettings.LConnectionLayerSettings.DisplayImage = "T1";

            SheatingLayoutSettings.DisplayName = Localization.GetString("globalCaptionPartLayout");
            SheatingLayoutSettings.DisplayImage = "I1";
            SheatingLayoutSettings.AttachFreelyUiGroup = new UiGroupCaption();
            SheatingLayoutSettings.AttachToStudsUiGroup = new UiGroupCaption();
            SheatingLayoutSettings.AttachToStudsUiGroup.DisplayImage = "AttachToStud";
            SheatingLayoutSettings.AttachFreelyUiGroup.DisplayImage = "FreeSplit";


            SheatingMarkSettings.DisplayName = Localization.GetString("globalCaptionSheathingMark");
            SheatingMarkSettings.DisplayImage = "I1";

            // This must run before the next lines, since OpeningsSettings can still be null on a
            // new or old-format configuration.
            MigrateObsoleteOpeningOffsetsSettings();
            OpeningsSettings.DisplayName = Localization.GetString("globalCaptionOpening");
            OpeningsSettings.DisplayImage = "I1";
            // Window offsets are shown for walls or roofs, door offsets only for walls, and
            // generic opening offsets always.
            OpeningsSettings.Window.IsVisible = GLOBAL_STATE.IsWallOrRoof();
            OpeningsSettings.Door.IsVisible = GLOBAL_STATE.IsWall();
            OpeningsSettings.Opening.IsVisible = true;
        }

        /// <summary>
        /// Does nothing once OpeningsSettings exists, so repeated calls are harmless and never
        /// overwrite migrated or loaded values.
        /// </summary>
        public void MigrateObsoleteOpeningOffsetsSettings()
        {
            if (OpeningsSettings == null)
            {
                // AdditionalOpeningOffsets is set only when the file came from the old format that
                // carried it; otherwise the default offsets are used.
                OpeningsSettings = new PanelingAdditionalOpeningOffset((AdditionalOpeningOffsets ?? new SheathingOpeningLayerSettings()).Offset);
                // The same three layout values are copied into the window, door and opening
                // settings. A null layout value becomes its type default through
                // GetValueOrDefault, for example 0 for a number or false for a bool.
                OpeningsSettings.Window.AddObsoleteOpeningOffsets(SheatingLayoutSettings.MinimalWidthOfOpeningForSplit.GetValueOrDefault(), SheatingLayoutSettings.HorizontalSplitOnOpeningSide.GetValueOrDefault(), SheatingLayoutSettings.SplitVerticallyNearOpeningType.GetValueOrDefault());
                OpeningsSettings.Door.AddObsoleteOpeningOffsets(SheatingLayoutSettings.MinimalWidthOfOpeningForSplit.GetValueOrDefault(), SheatingLayoutSettings.HorizontalSplitOnOpeningSide.GetValueOrDefault(), SheatingLayoutSettings.SplitVerticallyNearOpeningType.GetValueOrDefault());
                OpeningsSettings.Opening.AddObsoleteOpeningOffsets(SheatingLayoutSettings.MinimalWidthOfOpeningForSplit.GetValueOrDefault(), SheatingLayoutSettings.HorizontalSplitOnOpeningSide.GetValueOrDefault(), SheatingLayoutSettings.SplitVerticallyNearOpeningType.GetValueOrDefault());
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Saves under the given name, or under ConfigurationName when the name is blank; ".xml" is
        /// added either way. A failed save returns false.
        /// </summary>
        public bool Persist(string name = "")
        {
            try
            {
                // The division profile type info is refreshed from the current document first so
                // the saved XML carries it. That method swallows its own errors, so a failure
                // there never stops the save.
                UpdateDivisionProfileInfo();
                var filePath = GLOBAL_PARAMETERS.GetSplitPartsConfigPath();

                // The target folder is created on first save.
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }

                if (string.IsNullOrWhiteSpace(name))
                {
                    // With a blank name the file name comes from ConfigurationName, so an empty
                    // ConfigurationName gives a file called just ".xml".
                    ApplicationData.SerializeXmlWithPath(this, Path.Combine(filePath, ConfigurationName + ".xml"));
                }
                else
                {
                    ApplicationData.SerializeXmlWithPath(this, Path.Combine(filePath, name + ".xml"));
                }

            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads from the static current document, and any exception is swallowed so callers such
        /// as Persist and UpdateDivisionProfileType carry on.
        /// </summary>
        public void UpdateDivisionProfileInfo()
        {
            try
            {
                SheatingLayoutSettings.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
            }
            catch
            {
                // ignored
            }
        }


        /// <summary>
        /// Reads "&lt;name&gt;.xml" from the same folder Persist writes to. A missing file, a read
        /// error or a root of another type (through "as") all give null.
        /// </summary>
        internal static PartConfigurationVM Get(string name)
        {
            try
            {
                var filePath = GLOBAL_PARAMETERS.GetSplitPartsConfigPath();
                return ApplicationData.DeserializeXmlFromPath(typeof(PartConfigurationVM), Path.Combine(filePath, name + ".xml"), false) as PartConfigurationVM;
            }
            catch
            {
            }
            return null;
        }
    }
}
