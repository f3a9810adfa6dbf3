/*
 * Edits one tab of holes or details as a list of rows and writes the rows back into the settings.
 * CreateRuleParameters first adds the family type rows through the shared type view model. It then
 * adds one face row per member kind, the offset rows, the common flags, and either the three
 * details flags or the three cutting flags. Each row is named after the settings property it
 * stands for, and UpdateFromRuleParameters finds rows by these names, so both methods must use the
 * same names. The write-back ends by deriving the on/off flags of the member kinds from their
 * faces.
 */
using Autodesk.Revit.DB;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.VerticalHolesVm
{
    /// <summary>
    /// One tab of holes or details put on the members of a frame: the family type, on which
    /// face of each kind of member the hole or detail goes (none leaves the kind out), the offset
    /// along the member and the rules of where they are put. A tab of details shows the rules of
    /// details, a tab of holes those of cutting. The rows are read back into the settings on
    /// request.
    /// </summary>
    public class VerticalHolesInfoVM : IRuleParameterExtendedProvider
    {
        /// <summary>
        /// The settings object is shared with the caller; UpdateFromRuleParameters writes into it
        /// directly.
        /// </summary>
        private readonly VerticalHolesInfo _info;
        private readonly CommonTypeInfoBaseVM _typeVm;
        /// <summary>
        /// Chooses between the details flags and the cutting flags at row creation.
        /// </summary>
        private readonly bool _isDetails;

        public VerticalHolesInfoVM(VerticalHolesInfo info, TypesFilter typesFilter, ConfigurationType ct, bool isDetails)
        {
            _info = info;
            _isDetails = isDetails;
            // Handles the family type rows of the same settings object.
            _typeVm = new CommonTypeInfoBaseVM(info, typesFilter, ct);
            // Copied once; a later edit of DisplayName is not written back to the settings.
            DisplayName = info.DisplayName;
        }

        public VerticalHolesInfo Info => _info;

        /// <summary>
        /// Starts empty; CreateRuleParameters replaces it with a full list.
        /// </summary>
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; private set; } =
            new ObservableCollectionEx<RuleParameterExtended>();

        public string TAG => _info.TAG;

        public string DisplayName { get; set; }

        public string GroupName => _info.GroupName;

        public StudType StudsType => _info.StudsType;

        public bool IsVisible => true;

        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache)
        {
            var rows = new ObservableCollectionEx<RuleParameterExtended>();
            // Width, depth and depth-by-core are left out, so the type rows carry only the type
            // choice under this tab's group.
            _typeVm.CreateRuleParameters(rows, doc, "", beamCache, null, false, false, false, GroupName, addWidth: false,
                addDepth: false, addDepthByCore: false);
            // Captions come from the localization key, and the English text is the fallback.
            rows.Add(Location(nameof(VerticalHolesInfo.TopInsertLocation), "globalCaptionTopPlate", "Top plate", _info.TopInsertLocation));
            rows.Add(Location(nameof(VerticalHolesInfo.BottomInsertLocation), "globalCaptionBottomPlate", "Bottom plate", _info.BottomInsertLocation));
            rows.Add(Location(nameof(VerticalHolesInfo.TopCoverInsertLocation), "globalCaptionTopCover", "Top cover", _info.TopCoverInsertLocation));
            rows.Add(Location(nameof(VerticalHolesInfo.BottomPadInsertLocation), "globalCaptionBottomPad", "Bottom pad", _info.BottomPadInsertLocation));
            rows.Add(Location(nameof(VerticalHolesInfo.NoggingInsertLocation), "globalCaptionNogging", "Nogging", _info.NoggingInsertLocation));
            rows.Add(Location(nameof(VerticalHolesInfo.AdditionalHorInsertLocation), "treeHorizontalAdditionalElements", "Additional horizontal elements", _info.AdditionalHorInsertLocation));
            rows.Add(Location(nameof(VerticalHolesInfo.HeaderInsertLocation), "globalCaptionHeader", "Header", _info.HeaderInsertLocation));
            rows.Add(Location(nameof(VerticalHolesInfo.TopSupportHeaderInsertLocation), "globalCaptionTopSupportHeader", "Top support header", _info.TopSupportHeaderInsertLocation));
            rows.Add(Location(nameof(VerticalHolesInfo.SillInsertLocation), "globalCaptionSill", "Sill", _info.SillInsertLocation));
            // OffsetFrom is an enum row like the faces, but with its own enum type.
            rows.Add(RuleParameterExtended.CreateEnumParameter(nameof(VerticalHolesInfo.OffsetFrom),
                FramingLocalizationUtils.GetString("globalCaptionOffsetFrom", "Offset from"), _info.OffsetFrom));
            // Length rows take the document, since their values are shown and read through it.
            rows.Add(RuleParameterExtended.CreateDoubleLengthParameter(nameof(VerticalHolesInfo.Offset),
                FramingLocalizationUtils.GetString("globalCaptionOffset", "Offset"), _info.Offset, doc));
            rows.Add(Flag(nameof(VerticalHolesInfo.OffsetFromLocationLine), "globalCaptionOffsetFromLocationLine", "Offset from location line", _info.OffsetFromLocationLine));
            rows.Add(RuleParameterExtended.CreateDoubleLengthParameter(nameof(VerticalHolesInfo.MinDistanceBetweenStuds),
                FramingLocalizationUtils.GetString("globalCaptionMinDistanceBetweenStuds", "Minimal distance between studs"), _info.MinDistanceBetweenStuds, doc));
            rows.Add(Flag(nameof(VerticalHolesInfo.IncludeOpenings), "globalCaptionIncludeOpenings", "Include openings", _info.IncludeOpenings));
            rows.Add(Flag(nameof(VerticalHolesInfo.FlipWorkPlane), "globalCaptionFlipWorkPlane", "Flip work plane", _info.FlipWorkPlane));
            rows.Add(Flag(nameof(VerticalHolesInfo.ConnectToWebFaces), "globalCaptionConnectToWebFaces", "Connect to web faces", _info.ConnectToWebFaces));
            rows.Add(Flag(nameof(VerticalHolesInfo.UseNestedElements), "globalCaptionUseNestedElements", "Use nested elements", _info.UseNestedElements));
            // A details tab shows only the details flags, and a holes tab only the cutting flags.
            if (_isDetails)
            {
                rows.Add(Flag(nameof(VerticalHolesInfo.AddDetailsOnlyIfVerticalElementHasLeftRight), "globalCaptionAddDetailsOnlyIfVerticalElementHasLeftRight",
                    "Only where the vertical element has members left and right", _info.AddDetailsOnlyIfVerticalElementHasLeftRight));
                rows.Add(Flag(nameof(VerticalHolesInfo.AddDetailsOnAllPlatesIfStudsAreNested), "globalCaptionAddDetailsOnAllPlatesIfStudsAreNested",
                    "On all plates where studs are nested", _info.AddDetailsOnAllPlatesIfStudsAreNested));
                rows.Add(Flag(nameof(VerticalHolesInfo.UseAddDetailsCommand), "globalCaptionUseAddDetailsCommand", "Put by the add details command only", _info.UseAddDetailsCommand));
            }
            else
            {
                rows.Add(Flag(nameof(VerticalHolesInfo.CutHoles), "globalCaptionCutHoles", "Cut holes", _info.CutHoles));
                rows.Add(Flag(nameof(VerticalHolesInfo.CutSlopedTopBottom), "globalCaptionCutSlopedTopBottom", "Cut sloped top and bottom plates", _info.CutSlopedTopBottom));
                rows.Add(Flag(nameof(VerticalHolesInfo.CutOnlySlopedTopBottom), "globalCaptionCutOnlySlopedTopBottom", "Cut only sloped top and bottom plates", _info.CutOnlySlopedTopBottom));
            }

            // The new list replaces the old one, so a second call rebuilds the rows from the
            // current settings instead of appending.
            RuleParameters = rows;
        }

        /// <summary>
        /// Writes the rows back into the settings; the on/off flags of the member kinds follow
        /// their faces (none is off). A value that does not read keeps the setting's value.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            // Each update below passes the current setting as its fallback.
            var rows = RuleParameters;
            // The type rows go back first, through the shared type view model, with the same group
            // name used at creation.
            _typeVm.UpdateFromRuleParameters(rows, doc, false, GroupName);
            _info.TopInsertLocation = rows.UpdateEnum(nameof(VerticalHolesInfo.TopInsertLocation), _info.TopInsertLocation);
            _info.BottomInsertLocation = rows.UpdateEnum(nameof(VerticalHolesInfo.BottomInsertLocation), _info.BottomInsertLocation);
            _info.TopCoverInsertLocation = rows.UpdateEnum(nameof(VerticalHolesInfo.TopCoverInsertLocation), _info.TopCoverInsertLocation);
            _info.BottomPadInsertLocation = rows.UpdateEnum(nameof(VerticalHolesInfo.BottomPadInsertLocation), _info.BottomPadInsertLocation);
            _info.NoggingInsertLocation = rows.UpdateEnum(nameof(VerticalHolesInfo.NoggingInsertLocation), _info.NoggingInsertLocation);
            _info.AdditionalHorInsertLocation = rows.UpdateEnum(nameof(VerticalHolesInfo.AdditionalHorInsertLocation), _info.AdditionalHorInsertLocation);
            _info.HeaderInsertLocation = rows.UpdateEnum(nameof(VerticalHolesInfo.HeaderInsertLocation), _info.HeaderInsertLocation);
            _info.TopSupportHeaderInsertLocation = rows.UpdateEnum(nameof(VerticalHolesInfo.TopSupportHeaderInsertLocation), _info.TopSupportHeaderInsertLocation);
            _info.SillInsertLocation = rows.UpdateEnum(nameof(VerticalHolesInfo.SillInsertLocation), _info.SillInsertLocation);
            _info.OffsetFrom = rows.UpdateEnum(nameof(VerticalHolesInfo.OffsetFrom), _info.OffsetFrom);
            // Lengths are read back through the document, just as they were shown.
            _info.Offset = rows.UpdateDoubleLength(nameof(VerticalHolesInfo.Offset), doc, _info.Offset);
            _info.OffsetFromLocationLine = rows.UpdateBoolean(nameof(VerticalHolesInfo.OffsetFromLocationLine), _info.OffsetFromLocationLine);
            _info.MinDistanceBetweenStuds = rows.UpdateDoubleLength(nameof(VerticalHolesInfo.MinDistanceBetweenStuds), doc, _info.MinDistanceBetweenStuds);
            _info.IncludeOpenings = rows.UpdateBoolean(nameof(VerticalHolesInfo.IncludeOpenings), _info.IncludeOpenings);
            _info.FlipWorkPlane = rows.UpdateBoolean(nameof(VerticalHolesInfo.FlipWorkPlane), _info.FlipWorkPlane);
            _info.ConnectToWebFaces = rows.UpdateBoolean(nameof(VerticalHolesInfo.ConnectToWebFaces), _info.ConnectToWebFaces);
            _info.UseNestedElements = rows.UpdateBoolean(nameof(VerticalHolesInfo.UseNestedElements), _info.UseNestedElements);
            // On a holes tab these three details flags have no rows, and on a details tab the
            // three cut flags have none.
            _info.AddDetailsOnlyIfVerticalElementHasLeftRight = rows.UpdateBoolean(nameof(VerticalHolesInfo.AddDetailsOnlyIfVerticalElementHasLeftRight), _info.AddDetailsOnlyIfVerticalElementHasLeftRight);
            _info.AddDetailsOnAllPlatesIfStudsAreNested = rows.UpdateBoolean(nameof(VerticalHolesInfo.AddDetailsOnAllPlatesIfStudsAreNested), _info.AddDetailsOnAllPlatesIfStudsAreNested);
            _info.UseAddDetailsCommand = rows.UpdateBoolean(nameof(VerticalHolesInfo.UseAddDetailsCommand), _info.UseAddDetailsCommand);
            _info.CutHoles = rows.UpdateBoolean(nameof(VerticalHolesInfo.CutHoles), _info.CutHoles);
            _info.CutSlopedTopBottom = rows.UpdateBoolean(nameof(VerticalHolesInfo.CutSlopedTopBottom), _info.CutSlopedTopBottom);
            _info.CutOnlySlopedTopBottom = rows.UpdateBoolean(nameof(VerticalHolesInfo.CutOnlySlopedTopBottom), _info.CutOnlySlopedTopBottom);
            // Must run after the face locations are assigned, as it derives the member on/off
            // flags from them.
            _info.UpdateOnOffByNone();
        }

        /// <summary>
        /// Builds a face row from the property name, a localized caption with its English fallback,
        /// and the current face.
        /// </summary>
        private static RuleParameterExtended Location(string name, string captionKey, string caption, InsertLocation value)
        {
            return RuleParameterExtended.CreateEnumParameter(name, FramingLocalizationUtils.GetString(captionKey, caption), value);
        }

        /// <summary>
        /// Builds an on/off row in the same way as the face rows.
        /// </summary>
        private static RuleParameterExtended Flag(string name, string captionKey, string caption, bool value)
        {
            return RuleParameterExtended.CreateBooleanParameter(name, FramingLocalizationUtils.GetString(captionKey, caption), value);
        }
    }
}
