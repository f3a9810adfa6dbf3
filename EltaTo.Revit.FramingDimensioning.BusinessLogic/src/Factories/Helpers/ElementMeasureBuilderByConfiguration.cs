/*
 * Turns a set of elements into the measurement infos of a dimensioning run, following a
 * MeasureConfiguration. Build walks the rules in order and hands each element to at most one rule.
 * It splits a rule's elements into tabs by view type and calls Measure for each tab's horizontal
 * and vertical details. Measure asks the measurer for one measurement per element along the view's
 * direction, stamps the details' settings on each and joins them when asked. For each rule, the
 * tab infos are joined across tabs before they enter the result.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Manager;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Diagonal;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers
{
    /// <summary>
    /// Measures elements as a configuration says. Each element goes to the first rule that
    /// selects its category, and there to the tab of the way it lies in the view. Of that tab the
    /// horizontal and vertical details that are switched on give one measurement per element, or
    /// one joined measurement for all the tab's elements when the details join them. Diagonal
    /// elements are measured as far as the diagonal strategy allows them.
    /// </summary>
    public class ElementMeasureBuilderByConfiguration : IElementMeasureBuilder
    {
        private readonly MeasureConfiguration _configuration;

        public ElementMeasureBuilderByConfiguration(MeasureConfiguration configuration)
        {
            _configuration = configuration;
        }

        public SystemMeasurementInfo Build(IEnumerable<ElementOrLinkedElement> elements, ElementMeasurerGeneric measurer)
        {
            // The view is taken once; its right and up directions order the horizontal and
            // vertical measurements.
            var view = measurer.ViewProvider.Provide();
            var result = new SystemMeasurementInfo();
            // Copied so that elements claimed by a rule can be removed. A later rule with the same
            // category then finds none of them, and elements that no rule matches are left out of
            // the result.
            var left = elements.ToList();

            foreach (var rule in _configuration.GetRules())
            {
                var category = DefaultMeasureConfigurationFactory.GetCategoryForParametersWhenCategoryInvalid(rule);
                // Elements without a category never match a rule.
                var ruleElements = left.Where(e => e.Instance.Category?.Id.Value == category).ToList();
                if (ruleElements.Count == 0)
                    continue;
                left.RemoveAll(ruleElements.Contains);

                var ruleInfos = new List<MeasurementInfo>();
                foreach (var tab in rule.MeasureDetails)
                {
                    // An element belongs to a tab only when its view type equals the tab's;
                    // diagonal elements must also pass the diagonal strategy's filter.
                    var tabElements = ruleElements.Where(e => measurer.GetElementViewType(e.Instance) == tab.ViewType)
                        .Where(e => tab.ViewType != ElementViewType.Diagonal || DiagonalElementMeasurementStrategy.AllowDiagonalElementsFilter(e.Instance))
                        .ToList();
                    if (tabElements.Count == 0)
                        continue;

                    // The info keeps the tab's elements even when neither direction yields a
                    // measurement.
                    var info = new MeasurementInfo { ElementPositionInView = tab.ViewType, Measurables = tabElements };
                    info.Measurements.AddRange(Measure(rule, tab.HorizontalDetails, view.RightDirection, tabElements, measurer));
                    info.Measurements.AddRange(Measure(rule, tab.VerticalDetails, view.UpDirection, tabElements, measurer));
                    ruleInfos.Add(info);
                }

                result.MeasureInfos.AddRange(new RuleInterTabJoinDimensionLines(rule).JoinBetweenRuleTabs(ruleInfos));
            }

            return result;
        }

        /// <summary>
        /// Gives nothing when the details are switched off. Otherwise it makes one measurement per
        /// element, dropping any element for which the measurer returns nothing or no segments.
        /// </summary>
        private static IEnumerable<Measurement> Measure(MeasureRule rule, MeasurementDetails details, XYZ orderDirection, List<ElementOrLinkedElement> elements, ElementMeasurerGeneric measurer)
        {
            if (!details.Measure)
                return Enumerable.Empty<Measurement>();

            var measurements = elements
                .Select(e => measurer.Measurer.Measure(e.Instance, orderDirection))
                .Where(m => m != null && m.TotalSegements > 0)
                .ToList();

            foreach (var measurement in measurements)
            {
                // Every measurement receives the details' sides, text and join flag, together with
                // the rule's text note settings, category and group.
                measurement.MeasurementSettingsFromDimensionConfig = new MeasurementSettingsFromDimensionConfig(
                    details.HorizontalDimensionSide, details.VerticalDimensionSide, details.TextNoteText,
                    rule.GeneralTextNoteSettings, false, details.JoinMeasurements, false, null);
                measurement.DimensionType = FindDimensionType(measurer, details);
                measurement.TextNoteText = details.TextNoteText;
                measurement.CreateTextNotes = details.CreateTextNotes;
                measurement.MainTextNoteSettings = rule.GeneralTextNoteSettings;
                measurement.RuleCategory = rule.Category;
                measurement.RuleGroupId = rule.GroupId;
                measurement.AddTotalMeasurementsMode = details.AddTotalMeasurementsMode;
            }

            // Joining merges the measurements of all the tab's elements, added as one group, into
            // fewer measurements.
            if (details.JoinMeasurements)
            {
                var joiner = new MeasurementsJoiner();
                joiner.AddGroup(measurements);
                measurements = joiner.GetJoined().ToList();
            }

            // A line needs two references; a single point only counts when joined with others.
            return measurements.Where(m => m.TotalSegements > 1);
        }

        /// <summary>
        /// Gives null when the details name no dimension type, when its Id is not a whole number,
        /// or when the element with that id is not a DimensionType. For Id "123" it looks up
        /// ElementId 123 in the measurer's document.
        /// </summary>
        private static DimensionType FindDimensionType(ElementMeasurerGeneric measurer, MeasurementDetailsBase details)
        {
            if (!long.TryParse(details.DimensionType?.Id, out var id))
                return null;

            return measurer.DocumentProvider.Provide().GetElement(new ElementId(id)) as DimensionType;
        }
    }
}
