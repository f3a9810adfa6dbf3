using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// Settings of the framing tool: how members are created, joined, cut, split and numbered. A
    /// configuration's wall frame carries its own copy, which a frame takes over; the user's copy
    /// is kept in ToolSettings.xml.
    /// </summary>
    public partial class ToolSettings
    {
        private const string ConfigFileName = "ToolSettings.xml";

        /// <summary>
        /// Default longest timber in feet (about 6 m), used where an older file has none.
        /// </summary>
        private const double DefaultMaximumLegthOfTimber = 20;

        /// <summary>
        /// Framing members are created with their automatic joins switched off.
        /// </summary>
        public bool? DissallowJoins { get; set; } = true;

        public bool FrameLayersByCurrentLayerProfile { get; set; }

        public TopBottomPlateOnFacePlaneRotation RotatePlateByHostFace { get; set; }

        public bool EnableFormulasForWoodElements { get; set; }

        public bool UseAdditionalFormulasRoof { get; set; }

        public bool EnableMainAssemblyAndCopiesSystem { get; set; }

        public bool? AutoAllignCripplesWithStuds { get; set; } = false;

        /// <summary>
        /// When set, the studs are laid from the openings by these options instead of from the
        /// frame's ends.
        /// </summary>
        public StudsBetweenOpeningOptions StudsBetweenOpenings { get; set; }

        public bool AutoAllignCriplesWithNearestLeftStud { get; set; }

        public bool? MitterTopBottomPlates { get; set; } = false;

        public OpeningSizeLimits OpeningSizeLimits { get; set; } = new OpeningSizeLimits();

        /// <summary>
        /// What becomes of a cripple that crosses a king or a trimmer: deleted, or moved clear.
        /// </summary>
        public ElementIntersectsBoundingBoxResolveType ElementIntersectsBboxResolveType { get; set; }

        public bool ApplyMitterOffToWallToolMitterTopBottomPlates { get; set; }

        public bool SpecialMiterPerpendicularPlates { get; set; }

        /// <summary>
        /// Members between the top and bottom plates are coped to them (or cut where coping does
        /// not apply).
        /// </summary>
        public bool UseCopingOrCutting { get; set; }

        public double CopingDistance { get; set; }

        /// <summary>
        /// The longest timber: studs are split at this length.
        /// </summary>
        public double? MaximumLegthOfTimber { get; set; } = DefaultMaximumLegthOfTimber;

        /// <summary>
        /// The shortest piece left after the last split of a stud.
        /// </summary>
        public double MinimumLegthOfTimberSplit { get; set; }

        public double SplitStudGap { get; set; }

        public double MinimalSidingWithLastRow { get; set; }

        public bool AllowFirstLastSpacingBiggerThenStudSpacing { get; set; }

        public bool AllowBraceAnOpeningIntersection { get; set; }

        public bool EnableTopSlopedOffset { get; set; }

        public bool WriteLeftRightToRightSideRotateType { get; set; }

        public RightSideRotateType RIGHT_SIDE_ROTATE_TYPE { get; set; } = RightSideRotateType.Rotate;

        public bool SortNumberElementsWithFrameCommand { get; set; }

        public bool SortNumberPartsWithFrameCommand { get; set; }

        public bool SeparateJoinedOpeningsFmModules { get; set; }

        public bool RecalculateVConnections { get; set; }

        public bool CutPartHostWithFrameElements { get; set; }

        public bool CopyParametersFromHost { get; set; }

        public bool ConnectHeadersToInternalKingStuds { get; set; } = true;

        public bool ConnectTopSupportHeadersToInternalKingStuds { get; set; } = true;

        public bool ConnectLongNoggingToInternalOpeningElement { get; set; }

        public bool AutomaticallyLoadTypesByNameFromLibrary { get; set; }

        public bool AllowToCreateNewTypes { get; set; }

        /// <summary>
        /// The member types of configurations are found by their ids, not by their names.
        /// </summary>
        public bool FindTypesById { get; set; }

        public bool BottomPlateAllowOnlyOnSloped { get; set; }

        public bool BottomPlateAllowOnlyOnHorizontal { get; set; }

        public bool BottomPadAllowOnlyOnSloped { get; set; }

        public bool BottomPadAllowOnlyOnHorizontal { get; set; }

        public bool TopPlateAllowOnlyOnSloped { get; set; }

        public bool TopPlateAllowOnlyOnHorizontal { get; set; }

        public bool TopCoverAllowOnlySloped { get; set; }

        public bool TopCoverAllowOnlyOnHorizontal { get; set; }

        public NoggingToPlateLimits NoggingToPlateLimits { get; set; } = new NoggingToPlateLimits();

        /// <summary>
        /// Members shorter than this are not placed, for the stud types listed in
        /// DeleteShortElementsOfTypes.
        /// </summary>
        public double MinimalLengthOfElement { get; set; }

        public List<StudType> DeleteShortElementsOfTypes { get; set; } = new List<StudType>();

        /// <summary>
        /// The length a member of the stud type must exceed to be placed: the minimal length when
        /// short members of that type are deleted, else zero.
        /// </summary>
        public double GetMinimalDistanceWithDeleteSetting(StudType studType)
        {
            return DeleteShortElementsOfTypes != null && DeleteShortElementsOfTypes.Contains(studType)
                ? MinimalLengthOfElement
                : 0;
        }

        /// <summary>
        /// Settings read from an older file lack the values added since: they take their defaults.
        /// </summary>
        public void CheckAndFixToolSettingsCompatability()
        {
            if (!DissallowJoins.HasValue)
            {
                DissallowJoins = true;
            }

            if (!MaximumLegthOfTimber.HasValue || MaximumLegthOfTimber.Value <= 0)
            {
                MaximumLegthOfTimber = DefaultMaximumLegthOfTimber;
            }

            if (NoggingToPlateLimits == null)
            {
                NoggingToPlateLimits = new NoggingToPlateLimits();
            }

            if (DeleteShortElementsOfTypes == null)
            {
                DeleteShortElementsOfTypes = new List<StudType>();
            }
        }

        /// <summary>
        /// Save errors are swallowed, as for the other settings files.
        /// </summary>
        public void Persist()
        {
            try
            {
                ApplicationData.SerializeXml(this, ConfigFileName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The user's tool settings; a missing or unreadable file gives the defaults. The settings
        /// are the user's, not a project's: the document is not read.
        /// </summary>
        public static ToolSettings GetConfig(Document doc = null)
        {
            try
            {
                if (ApplicationData.DeserializeXml(typeof(ToolSettings), ConfigFileName) is ToolSettings settings)
                {
                    settings.CheckAndFixToolSettingsCompatability();
                    return settings;
                }
            }
            catch
            {
            }

            return new ToolSettings();
        }
    }
}
