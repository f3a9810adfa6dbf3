/*
 * Builds the editable rows of one stud split settings object and writes them back into it. The
 * constructor makes one row per setting, each named after the setting's property through nameof,
 * and UpdateFromRuleParameters finds each row again by that same name. The settings object is
 * shared, not copied: editing the rows changes nothing until UpdateFromRuleParameters is called.
 * Length rows are built and read back with a document, and the direction row is a text row whose
 * values are the enum's member names.
 */
using System;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit.ViewModel
{
    /// <summary>
    /// The tab of the settings studs are split with: the end the splits are counted from, the
    /// offset of the first split and the spacing and number of the splits, the offset from a
    /// picked element, the gap at a split, the shortest last piece and whether to split along
    /// the slope. The rows are read back into the settings on request.
    /// </summary>
    public class SplitStudSettingsVm : IRuleParameterExtendedProvider
    {
        /// <summary>
        /// The same object is returned by Settings and written by UpdateFromRuleParameters, so
        /// every holder of it sees the written values.
        /// </summary>
        private readonly StudSplitSettings _settings;

        public SplitStudSettingsVm(StudSplitSettings settings, Document doc, string displayName)
        {
            _settings = settings;
            DisplayName = displayName;
            // Every row name here must match a name read back in UpdateFromRuleParameters; a row
            // without a match is never written back. Using nameof keeps the two sides in step when
            // a property is renamed.
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>
            {
                CreateArrayDirection(settings.ArrayDirection),
                RuleParameterExtended.CreateDoubleLengthParameter(nameof(StudSplitSettings.Offset), FramingLocalizationUtils.GetString("globalCaptionOffset", "Offset"), settings.Offset, doc),
                RuleParameterExtended.CreateDoubleLengthParameter(nameof(StudSplitSettings.Spacing), FramingLocalizationUtils.GetString("globalCaptionSpacing", "Spacing"), settings.Spacing, doc),
                RuleParameterExtended.CreateIntParameter(nameof(StudSplitSettings.Number), FramingLocalizationUtils.GetString("globalCaptionNumber", "Number"), settings.Number),
                RuleParameterExtended.CreateDoubleLengthParameter(nameof(StudSplitSettings.OffsetFromSelectedElement), FramingLocalizationUtils.GetString("globalCaptionOffsetFromSelectedElement", "Offset from selected element"), settings.OffsetFromSelectedElement, doc),
                RuleParameterExtended.CreateDoubleLengthParameter(nameof(StudSplitSettings.Gap), FramingLocalizationUtils.GetString("globalCaptionGap", "Gap"), settings.Gap, doc),
                RuleParameterExtended.CreateDoubleLengthParameter(nameof(StudSplitSettings.MinimalDistanceOfLastSplit), FramingLocalizationUtils.GetString("globalCaptionMinimalDistanceOfLastSplit", "Minimal length of the last piece"), settings.MinimalDistanceOfLastSplit, doc),
                RuleParameterExtended.CreateBooleanParameter(nameof(StudSplitSettings.SplitBySlope), FramingLocalizationUtils.GetString("globalCaptionSplitBySlope", "Split by slope"), settings.SplitBySlope)
            };
        }

        public StudSplitSettings Settings => _settings;

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; }

        public string TAG => "StudSplit";

        public string DisplayName { get; set; }

        public string GroupName => nameof(SplitStudSettingsVm);

        /// <summary>
        /// These settings report no single stud type.
        /// </summary>
        public StudType StudsType => StudType.INVALID;

        public bool IsVisible => true;

        /// <summary>
        /// Writes the rows back into the settings; a number or direction that does not read keeps
        /// the setting's value.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            // The direction row holds the member name as text, and that name is turned back into
            // the enum here.
            _settings.ArrayDirection = RuleParameters.UpdateEnum(nameof(StudSplitSettings.ArrayDirection), _settings.ArrayDirection);
            // Length rows are read with the document passed in, which should be the one the rows
            // were built with.
            _settings.Offset = RuleParameters.UpdateDoubleLength(nameof(StudSplitSettings.Offset), doc, _settings.Offset);
            _settings.Spacing = RuleParameters.UpdateDoubleLength(nameof(StudSplitSettings.Spacing), doc, _settings.Spacing);
            _settings.Number = RuleParameters.UpdateInt(nameof(StudSplitSettings.Number), _settings.Number);
            _settings.OffsetFromSelectedElement = RuleParameters.UpdateDoubleLength(nameof(StudSplitSettings.OffsetFromSelectedElement), doc, _settings.OffsetFromSelectedElement);
            _settings.Gap = RuleParameters.UpdateDoubleLength(nameof(StudSplitSettings.Gap), doc, _settings.Gap);
            _settings.MinimalDistanceOfLastSplit = RuleParameters.UpdateDoubleLength(nameof(StudSplitSettings.MinimalDistanceOfLastSplit), doc, _settings.MinimalDistanceOfLastSplit);
            _settings.SplitBySlope = RuleParameters.UpdateBoolean(nameof(StudSplitSettings.SplitBySlope), _settings.SplitBySlope);
        }

        private static RuleParameterExtended CreateArrayDirection(ArrayFromTopBottom direction)
        {
            // The row holds text rather than an enum value. Its starting value is the name of the
            // current direction, which matches one of the keys added below.
            var rule = new RuleParameterExtended
            {
                Name = nameof(StudSplitSettings.ArrayDirection),
                Caption = FramingLocalizationUtils.GetString("globalCaptionArrayDirection", "From"),
                ValueString = Enum.GetName(typeof(ArrayFromTopBottom), direction),
                ToolTipDescription = "EnumDataTemplateHalfWidth"
            };
            rule.SetDataType(typeof(string));
            // Each member's name is both the key and the shown value, so the text stored and read
            // back is the plain member name, not the localized caption.
            foreach (ArrayFromTopBottom value in Enum.GetValues(typeof(ArrayFromTopBottom)))
            {
                var name = Enum.GetName(typeof(ArrayFromTopBottom), value);
                rule.AddKeyValue(name, name);
            }

            return rule;
        }
    }
}
