/*
 * Holds one smart-tagging rule for a Revit element category or element group: a set of per-view
 * TaggingDetails, shared CommonSettings, and a cached category used to filter parameters. Category
 * and GroupId drive the localized caption, which tag types the repository offers, whether the
 * PositionByHost placement option appears, and whether the face-offset setting is shown. A static
 * map pairs element categories with their tag categories and is read both ways: forwards to list
 * tag categories for an element category, and backwards to recover the element category from a
 * chosen tag family. Tag type lists start with a "-1" entry meaning no tag family, and details
 * store "-1" in their tag GUID for that state. Several members read CommonSettings, which is
 * created lazily and bound back to this rule.
 */
using Ac.Mui;
using EltaTo.CollectionExtensions;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Common.Enums;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// Implements IRuleTaggingMeasure and ICloneable. A parameterless instance has no details,
    /// Category -1 and GroupId 0, while the array constructor defaults GroupId to -1.
    /// </summary>
    public class TaggingRule : IRuleTaggingMeasure, ICloneable
    {
        #region Fields

        /// <summary>
        ///     The category value
        /// </summary>
        private long category = -1;

        /// <summary>
        ///     The filter parameter category
        /// </summary>
        private BuiltInCategory _filterParameterCategory = BuiltInCategory.INVALID;

        /// <summary>
        ///     The tagging details
        /// </summary>
        private TaggingDetails[] _taggingDetails;

        /// <summary>
        /// The common settings
        /// </summary>
        private CommonSettings _commonSettings;

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the display name.
        /// </summary>
        public string DisplayName { get; set; } = "";

        /// <summary>
        ///     Gets or sets the identifier.
        /// </summary>
        public Guid ID { get; set; } = Guid.NewGuid();

        /// <summary>
        ///     Gets the name.
        /// </summary>
        public string Name
        {
            // Maps Category to a localized caption key. BuiltInCategory.INVALID is -1, the same as
            // the field's default, so an uncategorized rule falls to the GroupId switch: Category
            // -1 with GroupId Columns gives the columns caption. GroupId PointBasedHostedElements
            // has no case and gives the undefined caption, as does any category not listed.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get =>
                Category switch
                {
                    (long)BuiltInCategory.OST_Rebar => Localization.GetString("globalCaptionRebar"),
                    (long)BuiltInCategory.OST_StructuralFraming => Localization.GetString("globalCaptionStructuralFraming"),
                    (long)BuiltInCategory.OST_StructuralFoundation => Localization.GetString("globalCaptionStructuralFoundations"),
                    (long)BuiltInCategory.OST_Floors => Localization.GetString("globalCaptionFloors"),
                    (long)BuiltInCategory.OST_Walls => Localization.GetString("globalCaptionWalls"),
                    (long)BuiltInCategory.OST_Doors => Localization.GetString("globalCaptionDoors"),
                    (long)BuiltInCategory.OST_Windows => Localization.GetString("globalCaptionWindows"),
                    (long)BuiltInCategory.OST_MechanicalEquipment => Localization.GetString("globalCaptionMechanicalEquipment"),
                    (long)BuiltInCategory.OST_Rooms => Localization.GetString("globalCaptionRooms"),
                    (long)BuiltInCategory.OST_Stairs => Localization.GetString("globalCaptionStairs"),
                    (long)BuiltInCategory.OST_Assemblies => Localization.GetString("globalCaptionAssemblies"),
                    (long)BuiltInCategory.OST_Parts => Localization.GetString("globalCaptionParts"),
                    (long)BuiltInCategory.OST_DuctFitting => Localization.GetString("globalCaptionDuctFittings"),
                    (long)BuiltInCategory.OST_PipeFitting => Localization.GetString("globalCaptionPipeFittings"),
                    (long)BuiltInCategory.OST_CableTrayFitting => Localization.GetString("globalCaptionCableTrayFittings"),
                    (long)BuiltInCategory.OST_ConduitFitting => Localization.GetString("globalCaptionConduitFittings"),

                    (long)BuiltInCategory.OST_PipeCurves => Localization.GetString("globalCaptionPipeCurves"),
                    (long)BuiltInCategory.OST_DuctCurves => Localization.GetString("globalCaptionDucts"),
                    (long)BuiltInCategory.OST_CableTray => Localization.GetString("globalCaptionCableTrays"),
                    (long)BuiltInCategory.OST_Conduit => Localization.GetString("globalCaptionConduits"),

                    (long)BuiltInCategory.OST_ElectricalFixtures => Localization.GetString("globalCaptionElectricalFixtures"),
                    (long)BuiltInCategory.OST_SpecialityEquipment => Localization.GetString("globalCaptionSpecialityEquipment"),
                    (long)BuiltInCategory.OST_PipeAccessory => Localization.GetString("globalCaptionPipeAccessory"),
                    (long)BuiltInCategory.OST_DuctTerminal => Localization.GetString("globalCaptionDuctTerminal"),
                    (long)BuiltInCategory.OST_DuctAccessory => Localization.GetString("globalCaptionDuctAccessory"),
                    (long)BuiltInCategory.OST_PlumbingFixtures => Localization.GetString("globalCaptionPlumbingFixtures"),

                    (long)BuiltInCategory.INVALID => GroupId switch
                    {
                        (int)ViewRuleGroupId.PointBasedFaceBasedElements => Localization.GetString("globalCaptionFaceBasedElements"),
                        (int)ViewRuleGroupId.PointBasedNonHostedElements => Localization.GetString("globalPointBasedElements"),
                        (int)ViewRuleGroupId.Columns => Localization.GetString("globalCaptionColumns"),
                        (int)ViewRuleGroupId.LineBasedElements => Localization.GetString("globalCaptionLineBasedElements"),
                        _ => Localization.GetString("globalCaptionUndefined")
                    },
                    _ => Localization.GetString("globalCaptionUndefined")
                };
        }

        /// <summary>
        ///     Gets or sets the group identifier.
        /// </summary>
        public int GroupId { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is point based.
        /// </summary>
        public bool IsPointBased { get; set; }

        /// <summary>
        ///     Gets or sets the filter parameter category.
        /// </summary>
        public BuiltInCategory FilterParameterCategory
        {
            // Reading this property can compute and store the value, so the getter writes
            // _filterParameterCategory. A resolved value is kept until it is set again; only an
            // INVALID value triggers a new lookup.
            get
            {
                // Also entered for groups without multi-category filtering, but then a stored
                // non-INVALID value survives: the group check below excludes those groups, and the
                // fallback acts only on INVALID.
                if (_filterParameterCategory == BuiltInCategory.INVALID || !IsMultiCategoryFiltersAvailable())
                {
                    // Only point-based and line-based groups try to derive the category from a
                    // chosen tag family. This step needs TaggingDetails to be non-null, since
                    // FirstOrDefault is called on it.
                    if (GroupId == (int)ViewRuleGroupId.PointBasedFaceBasedElements || GroupId == (int)ViewRuleGroupId.PointBasedNonHostedElements ||
                        GroupId == (int)ViewRuleGroupId.PointBasedHostedElements || GroupId == (int)ViewRuleGroupId.LineBasedElements)
                    {
                        // Takes the first detail whose tag GUID is not "-1", which is the first
                        // one with a tag family chosen.
                        TaggingDetails detailWithTagFamily =
                                TaggingDetails.FirstOrDefault(x => x.TaggingTemplate.TaggingGUID.GUID != "-1");

                        if (detailWithTagFamily != null)
                        {
                            //Get tag family using Guid
                            FamilySymbol tagFamilySymbol =
                                    IndependentTagUtils.FindTagFamilySymbol(new Dictionary<string, FamilySymbol>(),
                                        GLOBAL_SETTINGS.DocumentStatic, detailWithTagFamily.TaggingTemplate.TaggingGUID.GUID,
                                        detailWithTagFamily.TaggingTemplate.TaggingGUID.Name);

                            // The family's category is a tag category, so it is searched among the
                            // map's values. A family that is not found, or whose category is not
                            // in the map, leaves the field INVALID for the fallback below.
                            if (tagFamilySymbol != null && AvailableTagAndElementCategoryPairs
                                    .ContainsValue((BuiltInCategory)tagFamilySymbol.Category.Id.IntOrLong()))
                            {
                                // Reverse lookup from tag category to element category; for
                                // example, a family in OST_WallTags gives OST_Walls. If several
                                // pairs shared a value, the first in dictionary enumeration order
                                // would win.
                                BuiltInCategory tagtFamilyInnerCategory =
                                        AvailableTagAndElementCategoryPairs.FirstOrDefault(x =>
                                                x.Value == (BuiltInCategory)tagFamilySymbol.Category.Id.IntOrLong())
                                                .Key;

                                _filterParameterCategory = tagtFamilyInnerCategory;
                            }
                        }
                    }

                    // Reached both when no usable tag family was found and for groups that skip
                    // the tag-family step.
                    if (_filterParameterCategory == BuiltInCategory.INVALID)
                    {
                        // The factory receives this rule, and its result is cast to
                        // BuiltInCategory and cached. If it returns INVALID, the next read repeats
                        // the whole lookup.
                        _filterParameterCategory = (BuiltInCategory)DefaultMeasureConfigurationFactory.GetCategoryForParametersWhenCategoryInvalid(this);
                    }
                }

                return _filterParameterCategory;
            }
            // Setting a value skips the derivation; setting INVALID makes the next read recompute
            // it.
            set => _filterParameterCategory = value;
        }

        /// <summary>
        ///     Gets or sets the category.
        /// </summary>
        public long Category
        {
            get => category;
            set => category = value;
        }

        /// <summary>
        ///     Ises the face or host point based details.
        /// </summary>
        public bool IsFaceOrHostPointBasedDetails()
        {
            // True for the face-based point groups (see IsPointFaceBasedRule) and for hosted
            // point-based elements.
            return IsPointFaceBasedRule() || GroupId == (int)ViewRuleGroupId.PointBasedHostedElements;
        }

        /// <inheritdoc />
        public CommonSettings CommonSettings
        {
            get
            {
                // Lazily creates settings bound to this rule, so reading CommonSettings never
                // returns null, even when read from the TaggingDetails setter or from
                // TaggingRuleTagTypesList.
                if (_commonSettings == null)
                {
                    _commonSettings = new CommonSettings(this);
                }

                return _commonSettings;
            }
            set
            {
                // Rebinds the incoming settings to this rule before storing them, so settings
                // taken from another rule now refer to this one. A null value throws before the
                // field changes.
                value.SetTaggingRule(this);
                _commonSettings = value;
            }
        }

        /// <summary>
        ///     Gets or sets the tagging details.
        /// </summary>
        public TaggingDetails[] TaggingDetails
        {
            get => _taggingDetails;
            set
            {
                // Only the first non-null assignment fills the position option lists and copies
                // the multi-rebar flag onto the details. Replacing an existing array, or assigning
                // null, skips both steps, so a replacement array keeps whatever option lists and
                // flags its details already carry.
                if (_taggingDetails == null && value != null)
                {
                    _taggingDetails = value;

                    // Runs before InitTagMultiRebarAnnotation, so PositionByHost survives here
                    // only if an incoming detail already has TagMultiRebarAnnotation set. In the
                    // array constructor this runs while Category and GroupId still hold their
                    // defaults; Initialize runs it again later.
                    InitComboboxPreferredPstValues();
                    // Reads CommonSettings, creating it on first access.
                    InitTagMultiRebarAnnotation();
                }
                else
                {
                    _taggingDetails = value;
                }
            }
        }

        /// <summary>
        /// Setups the multi rebar annotation.
        /// </summary>
        /// <param name="resetTaggingGUID"></param>
        public void SetupMultiRebarAnnotation(bool resetTaggingGUID = false)
        {
            // Applies only to rebar rules; other categories leave the details untouched. Uses
            // _taggingDetails directly, so details must already be set.
            if (category == (long)BuiltInCategory.OST_Rebar)
            {
                _taggingDetails.ForEachExt(x =>
                {
                    // The per-detail flag is what InitComboboxPreferredPstValues checks at the end
                    // of this method, so it is copied first.
                    x.TagMultiRebarAnnotation = CommonSettings.TagMultiRebarAnnotation;
                });

                _taggingDetails.ForEachExt(x =>
                {
                    // Shows the by-host rebar position control only while multi-rebar annotation
                    // is on.
                    x.PreferredPosition.RebarPositionByHostVisibility = CommonSettings.TagMultiRebarAnnotation ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                });

                // Refreshes the tag type lists. When the resolved category is rebar and the flag
                // is on, TaggingRuleTagTypesList returns multi-rebar annotation types instead of
                // ordinary rebar tag types.
                SetTagTypes();

                if (resetTaggingGUID)
                {
                    // Optionally clears each detail's chosen tag family to "-1", so every detail
                    // falls back to the None entry that heads the new list.
                    TaggingDetails.ForEachExt(x => x.TaggingTemplate.TaggingGUID.GUID = "-1");
                }

                // The LinearElevation8 detail is disabled while multi-rebar annotation is on and
                // enabled when it is off. If no such detail exists, nothing happens.
                var rebarInHostDetails = _taggingDetails.FirstOrDefault(x => x.ViewType == ElementViewType.LinearElevation8);

                if (rebarInHostDetails != null)
                {
                    rebarInHostDetails.IsEnabled = !CommonSettings.TagMultiRebarAnnotation;
                }

                // Rebuilds position options only for RectangularRebarReferencingTheBar4 details.
                // Because the flag was just copied to every detail and the category is rebar,
                // PositionByHost is kept for them whenever multi-rebar annotation is on.
                InitComboboxPreferredPstValues(TaggingDetails.Where(x => x.ViewType == ElementViewType.RectangularRebarReferencingTheBar4).ToArray());
            }
        }

        private void InitTagMultiRebarAnnotation()
        {
            // Only ever sets the flag to true. When the settings flag is off, it does not clear a
            // flag that a detail already carries.
            if (CommonSettings.TagMultiRebarAnnotation)
            {
                _taggingDetails.ForEachExt(x => x.TagMultiRebarAnnotation = true);
            }
        }

        /// <summary>
        ///     Gets the details count.
        /// </summary>
        public int DetailsCount => TaggingDetails.Count();

        /// <summary>
        ///     Initializes a new instance of the <see cref="TaggingRule" /> class.
        /// </summary>
        public TaggingRule()
        {
            // Runs with no details, so Initialize only assigns a new ID here.
            Initialize();
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="TaggingRule" /> class.
        /// </summary>
        /// <param name="elementViewTypes">The element view types.</param>
        /// <param name="category">The category.</param>
        /// <param name="groupId">The group identifier.</param>
        public TaggingRule(ElementViewType[] elementViewTypes, long category = -1, int groupId = -1)
        {
            // Assigned through the property while _taggingDetails is still null, so the setter's
            // one-time initialization runs here, before Category and GroupId are set.
            TaggingDetails = elementViewTypes.Select(v => new TaggingDetails { ViewType = v }).ToArray();
            Category = category;
            GroupId = groupId;
            // Re-runs the position option setup now that Category and GroupId hold their final
            // values.
            Initialize();
        }

        /// <summary>
        ///     Creates a shallow copy of this instance.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone copies field references. The clone therefore shares the
            // TaggingDetails array and the CommonSettings instance with this rule and keeps the
            // same ID, and changing a detail through either rule changes both.
            return MemberwiseClone();
        }

        /// <summary>
        ///     Sets the tag element face offset visibility.
        /// </summary>
        public void SetTagElementFaceOffsetVisibility()
        {
            // Every detail gets the same visibility, computed on each call from Category and
            // GroupId.
            TaggingDetails.ForEachExt(x => x.PreferredPosition.VerticalOffsetByElementFaceVisibility = IsRuleVerticalOffsetByElementFaceVisibility());
        }

        /// <summary>
        ///     Determines whether [has any tag family set].
        /// </summary>
        public bool HasAnyTagFamilySet()
        {
            // True if at least one detail has a tag family GUID other than "-1"; false for an
            // empty array.
            return TaggingDetails.Any(x => x.TaggingTemplate.TaggingGUID.GUID != "-1");
        }

        /// <summary>
        ///     Determines whether [has any tag family set] [include missing family check].
        /// </summary>
        public bool HasAnyTagFamilySetInclMissingFamilyCheck()
        {
            // Only the first detail with a chosen family is checked, so a later detail whose
            // family is missing does not change the result.
            TaggingDetails detailWithTagFamilySymbolGuid =
                    TaggingDetails.FirstOrDefault(x => x.TaggingTemplate.TaggingGUID.GUID != "-1");

            // Returns false when no family is chosen or when that detail's template list is null.
            if (detailWithTagFamilySymbolGuid != null && detailWithTagFamilySymbolGuid.TaggingTemplate.AllTemplates != null)
            {
                // The family counts as present only if its GUID appears in the detail's
                // AllTemplates list.
                return (detailWithTagFamilySymbolGuid.TaggingTemplate.AllTemplates.Any(y =>
                        y.GUID == detailWithTagFamilySymbolGuid.TaggingTemplate.TaggingGUID.GUID));
            }

            return false;
        }

        /// <summary>
        ///     Sets the tag types.
        /// </summary>
        public void SetTagTypes()
        {
            // Reading FilterParameterCategory may resolve and cache it. Category is used only when
            // that still yields INVALID.
            long elToTagCategory = FilterParameterCategory == BuiltInCategory.INVALID
                    ? this.Category
                    : (long)FilterParameterCategory;

            // One list is built and handed to every detail, so all details receive the same list
            // instance.
            var tagTypes = TaggingRuleTagTypesList(elToTagCategory);

            TaggingDetails.ForEachExt(x => x.TaggingTemplate.SetTaggingConfigurations(tagTypes));

            // Configurations are set on every template first; the mismatch check then runs as a
            // separate second pass over all details.
            TaggingDetails.ForEachExt(x => x.TaggingTemplate.SetAndCheckIfTagFamilyIdMismatchOnDocument());
        }

        /// <summary>
        ///     Taggings the rule tag types list.
        /// </summary>
        /// <param name="elToTagCategory">The element to tag category.</param>
        public List<GuidAndName> TaggingRuleTagTypesList(long elToTagCategory)
        {
            List<GuidAndName> tagTypes = null;

            // -1 means no category could be resolved, so the rule's group decides instead.
            if (elToTagCategory != -1)
            {
                // Multi-rebar annotation types replace ordinary rebar tag types only when the
                // setting is on and the category is rebar.
                if (CommonSettings.TagMultiRebarAnnotation && elToTagCategory == (long)BuiltInCategory.OST_Rebar)
                {
                    tagTypes = TaggingRepository.GetMultiRebarAnnotationTypes();
                }
                else
                {
                    tagTypes = TaggingRepository.GetTagTypes(elToTagCategory);
                }
            }
            else
            {
                // Column rules are redirected to the structural column tag types. The remaining
                // group branches pass -1 to the repository unchanged.
                if (GroupId == (int)ViewRuleGroupId.Columns || elToTagCategory == (long)BuiltInCategory.OST_StructuralColumns)
                {
                    tagTypes = TaggingRepository.GetTagTypes((long)BuiltInCategory.OST_StructuralColumns);
                }
                else if (GroupId == (int)ViewRuleGroupId.PointBasedFaceBasedElements)
                {
                    tagTypes = TaggingRepository.GetTagTypes(elToTagCategory);
                }
                else if (GroupId == (int)ViewRuleGroupId.LineBasedElements)
                {
                    tagTypes = TaggingRepository.GetTagTypes(elToTagCategory);
                }
                else
                {
                    tagTypes = TaggingRepository.GetTagTypes(elToTagCategory);
                }
            }

            // Puts the None entry with GUID "-1" first, matching the value details hold when no
            // family is chosen. The repository result must be non-null for this insert to work.
            tagTypes.Insert(0, new GuidAndName("-1", Localization.GetString("cNone")));
            return tagTypes;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Replaces the ID produced by the property initializer, so each constructed rule gets
            // a new ID, while Clone keeps the existing one.
            ID = Guid.NewGuid();

            InitComboboxPreferredPstValues();
        }

        /// <summary>
        /// Inits the combobox preferred PST values.
        /// </summary>
        /// <param name="taggingDetails">The tagging details.</param>
        private void InitComboboxPreferredPstValues(TaggingDetails[] taggingDetails = null)
        {
            // Without an argument, works on all details; with a subset, only that subset's option
            // lists change.
            taggingDetails = taggingDetails ?? _taggingDetails;

            // Does nothing until details exist, which is the case for the parameterless
            // constructor.
            if (taggingDetails != null)
            {
                // Builds fresh enum-to-description maps on each call, so the removals below affect
                // only the details handled by this call.
                var listHorValues = Enum.GetValues(typeof(TagginRulePositionHorizontal)).Cast<TagginRulePositionHorizontal>()
                        .ToDictionary(t => t, t => EnumHelper.GetLocalizationKeyDescription(t));

                var listVertValues = Enum.GetValues(typeof(TagginRulePositionVertical)).Cast<TagginRulePositionVertical>()
                        .ToDictionary(t => t, t => EnumHelper.GetLocalizationKeyDescription(t));

                // PositionByHost is removed unless the group is face-based or non-hosted
                // point-based, or the rule is rebar and a given detail has multi-rebar annotation
                // on. For example, Category Walls with GroupId -1 loses it, while Category Rebar
                // with one flagged detail keeps it.
                if (GroupId != (int)ViewRuleGroupId.PointBasedFaceBasedElements && GroupId != (int)ViewRuleGroupId.PointBasedNonHostedElements &&
                    (Category != (long)BuiltInCategory.OST_Rebar ||
                     !taggingDetails.Any(x => x.TagMultiRebarAnnotation)))
                {
                    listHorValues.Remove(TagginRulePositionHorizontal.PositionByHost);
                    listVertValues.Remove(TagginRulePositionVertical.PositionByHost);
                }

                // All given details receive the same dictionary instances.
                taggingDetails.ForEachExt(x => x.PreferredPosition.TagginRulePositionHorizontalValues = listHorValues);

                taggingDetails.ForEachExt(x => x.PreferredPosition.TagginRulePositionVerticalValues = listVertValues);
            }
        }

        /// <summary>
        ///     Gets the category tag from category.
        /// </summary>
        /// <param name="category">The category.</param>
        public static BuiltInCategory[] GetCategoryTagFromCategory(long category)
        {
            // Returns the tag categories that can tag the given element category, using the static
            // map whose keys are element categories and whose values are tag categories.
            var result = new List<BuiltInCategory>();

            // A category that is not in the map adds nothing here.
            if (AvailableTagAndElementCategoryPairs.TryGetValue((BuiltInCategory)category, out BuiltInCategory tag))
            {
                result.Add(tag);
            }

            // Multi-category tags are added for all categories except assemblies and rooms. For
            // example, OST_Walls gives [OST_WallTags, OST_MultiCategoryTags], OST_Rooms gives
            // [OST_RoomTags], and a category absent from the map gives [OST_MultiCategoryTags].
            if (category != (long)BuiltInCategory.OST_Assemblies && category != (long)BuiltInCategory.OST_Rooms)
            {
                // Copies the list and adds multi-category tags last, so a specific tag category,
                // when found, comes first.
                result = new List<BuiltInCategory>(result) { BuiltInCategory.OST_MultiCategoryTags };
            }

            return result.ToArray();
        }

        /// <summary>
        ///     Determines whether [is point face based rule].
        /// </summary>
        public bool IsPointFaceBasedRule()
        {
            // Counts both the face-based and the face-based utilities groups.
            return GroupId == (int)ViewRuleGroupId.PointBasedFaceBasedElements || GroupId == (int)ViewRuleGroupId.PointBasedFaceBasedUtilitiesElements;
        }

        /// <summary>
        ///     Determines whether [is rule vertical offset by element face visibility].
        /// </summary>
        private System.Windows.Visibility IsRuleVerticalOffsetByElementFaceVisibility()
        {
            // Category is checked first and takes precedence over GroupId; for example, a Walls
            // rule in the LineBasedElements group still gets Collapsed.
            switch (Category)
            {
                case (long)BuiltInCategory.OST_Rebar:
                case (long)BuiltInCategory.OST_Conduit:
                case (long)BuiltInCategory.OST_CableTray:
                case (long)BuiltInCategory.OST_PipeCurves:
                case (long)BuiltInCategory.OST_DuctCurves:
                case (long)BuiltInCategory.OST_StructuralColumns:
                case (long)BuiltInCategory.OST_Parts:
                case (long)BuiltInCategory.OST_Assemblies:
                case (long)BuiltInCategory.OST_Rooms:
                case (long)BuiltInCategory.OST_Stairs:
                case (long)BuiltInCategory.OST_Floors:
                case (long)BuiltInCategory.OST_Walls:
                    return System.Windows.Visibility.Collapsed;
                case (long)BuiltInCategory.OST_ConduitFitting:
                case (long)BuiltInCategory.OST_CableTrayFitting:
                case (long)BuiltInCategory.OST_PipeAccessory:
                case (long)BuiltInCategory.OST_PipeFitting:
                case (long)BuiltInCategory.OST_DuctAccessory:
                case (long)BuiltInCategory.OST_DuctTerminal:
                case (long)BuiltInCategory.OST_DuctFitting:
                case (long)BuiltInCategory.OST_SpecialityEquipment:
                case (long)BuiltInCategory.OST_StructuralFraming:
                case (long)BuiltInCategory.OST_StructuralFoundation:
                case (long)BuiltInCategory.OST_PlumbingFixtures:
                case (long)BuiltInCategory.OST_MechanicalEquipment:
                case (long)BuiltInCategory.OST_ElectricalFixtures:
                case (long)BuiltInCategory.OST_Doors:
                case (long)BuiltInCategory.OST_Windows:
                    return System.Windows.Visibility.Visible;
            }

            // Reached only for categories not listed above, such as -1. Here the face-based and
            // non-hosted point-based groups, columns and line-based elements show the option.
            switch (GroupId)
            {
                //Point based elements
                case (int)ViewRuleGroupId.PointBasedFaceBasedElements:
                case (int)ViewRuleGroupId.PointBasedNonHostedElements:
                    
                //Structural columns
                case (int)ViewRuleGroupId.Columns:

                //LineBasedElements
                case (int)ViewRuleGroupId.LineBasedElements:
                    return System.Windows.Visibility.Visible;
            }

            // All other groups, including hosted point-based and face-based utilities, hide it.
            return System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        ///     Determines whether this instance is non hosted point based.
        /// </summary>
        public bool IsNonHostedPointBased()
        {
            return GroupId == (int)ViewRuleGroupId.PointBasedNonHostedElements;
        }

        /// <summary>
        ///     Determines whether this instance is line based.
        /// </summary>
        public bool IsLineBased()
        {
            return GroupId == (int)ViewRuleGroupId.LineBasedElements;
        }

        /// <summary>
        /// Determines whether [is multi category filters available].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is multi category filters available]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsMultiCategoryFiltersAvailable()
        {
            // True for five groups: point-based face-based, face-based utilities, hosted,
            // non-hosted and line-based. FilterParameterCategory uses this when deciding whether
            // to enter its lookup.
            return IsFaceOrHostPointBasedDetails() || IsLineBased() || IsNonHostedPointBased();
        }

        #endregion

        #region Static

        /// <summary>
        ///     The available tag and element category pairs
        /// </summary>
        private static readonly Dictionary<BuiltInCategory, BuiltInCategory> AvailableTagAndElementCategoryPairs = new()
        {
            { BuiltInCategory.OST_DuctCurves, BuiltInCategory.OST_DuctTags },
            { BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_StructuralFramingTags },
            { BuiltInCategory.OST_Walls, BuiltInCategory.OST_WallTags },
            { BuiltInCategory.OST_Parts, BuiltInCategory.OST_PartTags },
            { BuiltInCategory.OST_Windows, BuiltInCategory.OST_WindowTags },
            { BuiltInCategory.OST_Doors, BuiltInCategory.OST_DoorTags },
            { BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_StructuralColumnTags },
            { BuiltInCategory.OST_PipeCurves, BuiltInCategory.OST_PipeTags },
            { BuiltInCategory.OST_CableTray, BuiltInCategory.OST_CableTrayTags },
            { BuiltInCategory.OST_Conduit, BuiltInCategory.OST_ConduitTags },
            { BuiltInCategory.OST_DuctFitting, BuiltInCategory.OST_DuctFittingTags },
            { BuiltInCategory.OST_PipeFitting, BuiltInCategory.OST_PipeFittingTags },
            { BuiltInCategory.OST_ConduitFitting, BuiltInCategory.OST_ConduitFittingTags },
            { BuiltInCategory.OST_CableTrayFitting, BuiltInCategory.OST_CableTrayFittingTags },
            { BuiltInCategory.OST_StructuralFoundation, BuiltInCategory.OST_StructuralFoundationTags },
            { BuiltInCategory.OST_Floors, BuiltInCategory.OST_FloorTags },
            { BuiltInCategory.OST_Rooms, BuiltInCategory.OST_RoomTags },
            { BuiltInCategory.OST_Assemblies, BuiltInCategory.OST_AssemblyTags },
            { BuiltInCategory.OST_Stairs, BuiltInCategory.OST_StairsTags },
            { BuiltInCategory.OST_Rebar, BuiltInCategory.OST_RebarTags },
            { BuiltInCategory.OST_GenericModel, BuiltInCategory.OST_GenericModelTags },
            { BuiltInCategory.OST_ElectricalFixtures, BuiltInCategory.OST_ElectricalFixtureTags },
            { BuiltInCategory.OST_MechanicalEquipment, BuiltInCategory.OST_MechanicalEquipmentTags },
            { BuiltInCategory.OST_SpecialityEquipment, BuiltInCategory.OST_SpecialityEquipmentTags },
            { BuiltInCategory.OST_PipeAccessory, BuiltInCategory.OST_PipeAccessoryTags },
            { BuiltInCategory.OST_DuctTerminal, BuiltInCategory.OST_DuctTerminalTags },
            { BuiltInCategory.OST_DuctAccessory, BuiltInCategory.OST_DuctAccessoryTags },
            { BuiltInCategory.OST_PlumbingFixtures, BuiltInCategory.OST_PlumbingFixtureTags },
            { BuiltInCategory.OST_StructConnections, BuiltInCategory.OST_StructConnectionTags },
            { BuiltInCategory.OST_Planting, BuiltInCategory.OST_PlantingTags },
            { BuiltInCategory.OST_CommunicationDevices, BuiltInCategory.OST_CommunicationDeviceTags },
            { BuiltInCategory.OST_Sprinklers, BuiltInCategory.OST_SprinklerTags },
            { BuiltInCategory.OST_LightingDevices, BuiltInCategory.OST_LightingDeviceTags },
            { BuiltInCategory.OST_Parking, BuiltInCategory.OST_ParkingTags },
            { BuiltInCategory.OST_Site, BuiltInCategory.OST_SiteTags },
            { BuiltInCategory.OST_TelephoneDevices, BuiltInCategory.OST_TelephoneDeviceTags },
            { BuiltInCategory.OST_DataDevices, BuiltInCategory.OST_DataDeviceTags },
            { BuiltInCategory.OST_LightingFixtures, BuiltInCategory.OST_LightingFixtureTags },
            { BuiltInCategory.OST_ElectricalEquipment, BuiltInCategory.OST_ElectricalEquipmentTags },
            { BuiltInCategory.OST_CurtainWallPanels, BuiltInCategory.OST_CurtainWallPanelTags },
            { BuiltInCategory.OST_FireAlarmDevices, BuiltInCategory.OST_FireAlarmDeviceTags },
            { BuiltInCategory.OST_StructuralStiffener, BuiltInCategory.OST_StructuralStiffenerTags },
            { BuiltInCategory.OST_NurseCallDevices, BuiltInCategory.OST_NurseCallDeviceTags },
            { BuiltInCategory.OST_SecurityDevices, BuiltInCategory.OST_SecurityDeviceTags },
            { BuiltInCategory.OST_Casework, BuiltInCategory.OST_CaseworkTags },
            { BuiltInCategory.OST_Furniture, BuiltInCategory.OST_FurnitureTags },
            { (BuiltInCategory)(-2006131), (BuiltInCategory)(-2006171) },
            { BuiltInCategory.OST_FabricationHangers, BuiltInCategory.OST_FabricationHangerTags },
            { BuiltInCategory.OST_Mass, BuiltInCategory.OST_MassTags },
            { BuiltInCategory.OST_FabricationContainment, BuiltInCategory.OST_FabricationContainmentTags },
            { BuiltInCategory.OST_Ceilings, BuiltInCategory.OST_CeilingTags },
            { BuiltInCategory.OST_FabricationDuctwork, BuiltInCategory.OST_FabricationDuctworkTags },
            { (BuiltInCategory)(-2006241), (BuiltInCategory)(-2006243) },
            { (BuiltInCategory)(-2000340), (BuiltInCategory)(-2005025) },
            { (BuiltInCategory)(-2006133), (BuiltInCategory)(-2006173) },
            { BuiltInCategory.OST_FlexPipeCurves, BuiltInCategory.OST_FlexPipeTags },
            { (BuiltInCategory)(-2006130), (BuiltInCategory)(-2006170) },
            { BuiltInCategory.OST_FurnitureSystems, BuiltInCategory.OST_FurnitureSystemTags },
            { BuiltInCategory.OST_Wire, BuiltInCategory.OST_WireTags },
            { BuiltInCategory.OST_ElectricalCircuit, BuiltInCategory.OST_ElectricalCircuitTags },
            { BuiltInCategory.OST_PipeInsulations, BuiltInCategory.OST_PipeInsulationsTags },
            { BuiltInCategory.OST_AreaRein, BuiltInCategory.OST_AreaReinTags },
            { BuiltInCategory.OST_DuctInsulations, BuiltInCategory.OST_DuctInsulationsTags },
            { BuiltInCategory.OST_PathRein, BuiltInCategory.OST_PathReinTags },
            { (BuiltInCategory)(-2006135), (BuiltInCategory)(-2006175) },
            { BuiltInCategory.OST_FabricReinforcement, BuiltInCategory.OST_FabricReinforcementTags },
            { BuiltInCategory.OST_Coupler, BuiltInCategory.OST_CouplerTags },
            { BuiltInCategory.OST_FabricationPipework, BuiltInCategory.OST_FabricationPipeworkTags },
            { BuiltInCategory.OST_Areas, BuiltInCategory.OST_AreaTags },
            { BuiltInCategory.OST_Roofs, BuiltInCategory.OST_RoofTags },
            { BuiltInCategory.OST_FabricAreas, BuiltInCategory.OST_FabricAreaTags },
            { (BuiltInCategory)(-2006271), (BuiltInCategory)(-2006273) },
            { (BuiltInCategory)(-2006138), (BuiltInCategory)(-2006178) },
            { BuiltInCategory.OST_StairsRailing, BuiltInCategory.OST_StairsRailingTags },
            { BuiltInCategory.OST_DuctLinings, BuiltInCategory.OST_DuctLiningsTags },
            { (BuiltInCategory)(-2006274), (BuiltInCategory)(-2006276) },
            { BuiltInCategory.OST_DetailComponents, BuiltInCategory.OST_DetailComponentTags },
            { BuiltInCategory.OST_MEPSpaces, BuiltInCategory.OST_MEPSpaceTags },
            { (BuiltInCategory)(-2001220), (BuiltInCategory)(-2001221) },
            { BuiltInCategory.OST_CurtainWallMullions, (BuiltInCategory)(-2005032) },
            { BuiltInCategory.OST_Entourage, (BuiltInCategory)(-2001064) },
            { BuiltInCategory.OST_Columns, (BuiltInCategory)(-2001063) },
            { (BuiltInCategory)(-2006261), (BuiltInCategory)(-2006282) },
            { BuiltInCategory.OST_Ramps, (BuiltInCategory)(-2001068) },
            { (BuiltInCategory)(-2001046), (BuiltInCategory)(-2001048) },
            { (BuiltInCategory)(-2001049), (BuiltInCategory)(-2001051) },
            { (BuiltInCategory)(-2001055), (BuiltInCategory)(-2001057) },
            { (BuiltInCategory)(-2001058), (BuiltInCategory)(-2001061) },
            { (BuiltInCategory)(-2001039), (BuiltInCategory)(-2001042) },
            { (BuiltInCategory)(-2001052), (BuiltInCategory)(-2001054) },
            { (BuiltInCategory)(-2008234), (BuiltInCategory)(-2008235) },
            { (BuiltInCategory)(-2001043), (BuiltInCategory)(-2001045) },
            { (BuiltInCategory)(-2008232), (BuiltInCategory)(-2008233) },
            { (BuiltInCategory)(-2001036), (BuiltInCategory)(-2001038) }
        };

        #endregion
    }
}
