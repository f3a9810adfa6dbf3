/*
 * Checks how TypesFilterInstance applies a TypesFilter rule to framing types. The Rule helper
 * fills the filter's first entry with a parameter filter, an equality criterion and the text to
 * compare. GetTypesFilterInstance turns the stored rule into an instance that answers AllowElement
 * for each type. A TypesFilterWithAdditionalFilter adds a predicate on top of the rule, and its
 * instance's uid differs from the plain rule's.
 */
using Autodesk.Revit.DB;
using EltaTo.BimCore.Filtering.FiltersBy;
using EltaTo.Common.Filtering.Implementations.CriteriaComparers;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>The types filter that narrows the framing types offered by a rule on a type parameter.</summary>
    public class TypesFilterTests
    {
        private readonly Document doc = new Document();

        /// <summary>
        /// Each type carries a text parameter "Usage" and a length parameter "b", so rules can be
        /// tried on both storage types.
        /// </summary>
        private FamilySymbol Type(string name, string usage, double width)
        {
            var type = new FamilySymbol(doc) { Name = name };
            type.AddParameter(new InternalDefinition("Usage", SpecTypeId.String.Text), StorageType.String).Set(usage);
            type.AddParameter(new InternalDefinition("b", SpecTypeId.Length), StorageType.Double).Set(width);
            return type;
        }

        /// <summary>
        /// The rule refers to the parameter and the equality comparer by their GUIDs, and the value
        /// to compare is kept as text in Criteria.
        /// </summary>
        private TypesFilter Rule(Parameter parameter, string criteria)
        {
            var filter = new TypesFilter();
            filter.Filters[0].FilterByGuid = ElementFilterByFactory.GetParameterFilter(parameter, doc, false).Guid;
            filter.Filters[0].FilterCriteriaGuid = new IsValueEqual<Element, Parameter>().Guid;
            filter.Filters[0].Criteria = criteria;
            return filter;
        }

        [Fact]
        public void A_rule_on_a_type_parameter_found_in_the_document_lets_through_the_types_whose_value_equals_it()
        {
            var stud = Type("45x145", "Stud", 0.15);
            var plate = Type("45x95", "Plate", 0.1);

            var byUsage = TypesFilterInstance.GetTypesFilterInstance(Rule(stud.LookupParameter("Usage"), "Stud"), doc);
            // Criteria "0.1" is compared with the stored length, so the plate (0.1) passes and the
            // stud (0.15) does not.
            var byWidth = TypesFilterInstance.GetTypesFilterInstance(Rule(stud.LookupParameter("b"), "0.1"), doc);
            // A filter with no rule set lets every type through.
            var empty = TypesFilterInstance.GetTypesFilterInstance(new TypesFilter(), doc);

            Assert.True(byUsage.AllowElement(stud));
            Assert.False(byUsage.AllowElement(plate));
            Assert.False(byWidth.AllowElement(stud));
            Assert.True(byWidth.AllowElement(plate));
            Assert.True(empty.AllowElement(plate));
        }

        [Fact]
        public void An_additional_filter_narrows_the_rules_and_keeps_its_results_apart_by_its_uid()
        {
            var stud = Type("45x145", "Stud", 0.15);
            var stud2 = Type("45x195", "Stud", 0.2);
            var rule = Rule(stud.LookupParameter("Usage"), "Stud");

            var plain = TypesFilterInstance.GetTypesFilterInstance(rule, doc);
            var narrowed = TypesFilterInstance.GetTypesFilterInstance(
                new TypesFilterWithAdditionalFilter(rule, x => x.Name != "45x195", "Narrow"), doc);

            Assert.IsType<TypesFilterInstanceWithAdditionalFilter>(narrowed);
            Assert.True(narrowed.AllowElement(stud));
            Assert.False(narrowed.AllowElement(stud2));
            Assert.True(plain.AllowElement(stud2));
            // The suffix "Narrow" is added to the plain rule's uid, so results for the narrowed
            // filter are kept apart from the plain rule's.
            Assert.Equal(plain.GetUid() + "Narrow", narrowed.GetUid());
        }
    }
}
