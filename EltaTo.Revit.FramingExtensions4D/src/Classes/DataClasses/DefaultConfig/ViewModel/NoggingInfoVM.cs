using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The settings tab of one row of noggings of a frame. Index is the place of the row among the
    /// nogging tabs; the tabs after the first are told apart by a Roman number. The static helpers
    /// read the nogging rules that other tabs share back into the row settings.
    /// </summary>
    public class NoggingInfoVM : RuleParameterProviderBase
    {
        private static readonly int[] RomanValues = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };

        private static readonly string[] RomanSymbols = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

        public NoggingInfoVM(WeakFunc<string, bool> elementBelongsPredicate)
            : base(elementBelongsPredicate)
        {
        }

        public int Index { get; set; }

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; set; } = new();

        /// <summary>
        /// The Roman number of the tab at the index: index 0 is the first tab, "I". A negative
        /// index gives an empty string.
        /// </summary>
        public static string GetRomanNumberFromIndex(int index)
        {
            var number = index + 1;
            var result = string.Empty;
            for (int i = 0; i < RomanValues.Length && number > 0; i++)
            {
                while (number >= RomanValues[i])
                {
                    result += RomanSymbols[i];
                    number -= RomanValues[i];
                }
            }

            return result;
        }

        /// <summary>
        /// What is put after the caption of a nogging tab: nothing for the first, else a space and
        /// the Roman number of the tab.
        /// </summary>
        public static string GetRomanNumberFromIndexSkipFirst(int index)
        {
            return index <= 0 ? string.Empty : " " + GetRomanNumberFromIndex(index);
        }

        /// <summary>
        /// The rule of the bays the noggings are put in: long, short or split at double studs.
        /// </summary>
        public static RuleParameterExtended CreateUseShortNoggings(NoggingBayType bayType)
        {
            var rule = new RuleParameterExtended
            {
                Name = "BayType",
                Caption = Ac.Mui.Localization.GetString("globalCaptioBays"),
                ValueString = Enum.GetName(typeof(NoggingBayType), bayType),
                ToolTipDescription = "EnumDataTemplateHalfWidth"
            };
            rule.SetDataType(typeof(string));
            foreach (NoggingBayType value in Enum.GetValues(typeof(NoggingBayType)))
            {
                var name = Enum.GetName(typeof(NoggingBayType), value);
                rule.AddKeyValue(name, name);
            }

            return rule;
        }

        public static void UpdateRuleCrossDiagonalCripple(NoggingInfo settings, ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            settings.CrossDiagonalCrippleStuds = ruleParameters.UpdateBoolean("ruleCrossDiagonalCripple", settings.CrossDiagonalCrippleStuds);
        }

        public static void UpdateRuleCrossVerticalCripple(NoggingInfo settings, ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            settings.CrossVerticalCrippleStuds = ruleParameters.UpdateBoolean("ruleCrossVerticalCripple", settings.CrossVerticalCrippleStuds);
        }

        public static void UpdateRuleCrossTopBottomSlopedStud(NoggingInfo settings, ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            settings.CrossTopBottomToStud = ruleParameters.UpdateBoolean("ruleCrossTopToStud", settings.CrossTopBottomToStud);
        }

        public static void UpdateRuleFrameHostStructuralFilterRule(ObservableCollectionEx<RuleParameterExtended> ruleParameters, NoggingInfo settings)
        {
            settings.StructuralFilter = ruleParameters.UpdateEnum("ruleFrameHostStructuralFilter", settings.StructuralFilter);
        }

        public static void UpdateDiagonalNoggingPlacementTypRule(ObservableCollectionEx<RuleParameterExtended> ruleParameters, NoggingInfo settings)
        {
            settings.DiagonalSettings ??= new DiagonalNoggingSettings();
            settings.DiagonalSettings.PlacementType = ruleParameters.UpdateEnum("ruleDiagonalNoggingPlacementType", settings.DiagonalSettings.PlacementType);
        }

        /// <summary>
        /// A horizontal offset between rows only means something for noggings that follow the
        /// slope: the option is offered in every offset calculation rule while they do and taken
        /// away when they don't, where a rule that had it chosen falls back to perpendicular.
        /// </summary>
        public static void RemoveAddHorizontallyOptionToOffsetCalculationType(ObservableCollectionEx<RuleParameterExtended> ruleParameters, bool rotateBySlope)
        {
            var horizontally = Enum.GetName(typeof(OffsetCalculationType), OffsetCalculationType.Horizontally);
            var rules = ruleParameters.FindParameterStartingWith(string.Empty)
                .Where(x => x.Name.Contains(nameof(OffsetCalculationType)));
            foreach (var rule in rules)
            {
                var options = rule.KeyValues ?? new List<KeyValue>();
                var hasOption = options.Any(x => x.Key == horizontally);
                if (rotateBySlope && !hasOption)
                {
                    rule.AddKeyValue(horizontally, horizontally);
                }
                else if (!rotateBySlope && hasOption)
                {
                    if (rule.GetValueString() == horizontally)
                    {
                        rule.ValueString = Enum.GetName(typeof(OffsetCalculationType), OffsetCalculationType.Perpendicular);
                    }

                    rule.KeyValues = options.Where(x => x.Key != horizontally).ToList();
                }
            }
        }
    }
}
