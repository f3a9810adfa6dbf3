/*
 * Checks how the beam types cache narrows its per-material type lists with a types filter. Each
 * type carries a text "Usage" parameter. A TypesFilter rule built on that parameter with an
 * equality criterion becomes a filter instance, and GetBeamTypes applies it only when the filter's
 * uid is passed.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.BimCore.Filtering.FiltersBy;
using EltaTo.Common.Filtering.Implementations.CriteriaComparers;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>The framing types offered for a material, as the types filter narrows them.</summary>
    public class FramingTypesCacheTests
    {
        private readonly Document doc = new Document();

        private FamilySymbol Type(string name, string usage)
        {
            var type = new FamilySymbol(doc) { Name = name, Family = new Family(doc) { Name = "Timber" } };
            // The filter rule compares this "Usage" text; the steel type also reads "Stud", so
            // only its material keeps it out of the wood results.
            type.AddParameter(new InternalDefinition("Usage", SpecTypeId.String.Text), StorageType.String).Set(usage);
            return type;
        }

        [Fact]
        public void The_types_of_a_material_are_narrowed_by_the_filter_once_its_uid_is_given()
        {
            var stud = Type("45x145", "Stud");
            var plate = Type("45x95", "Plate");
            var steel = Type("C150", "Stud");
            var cache = new BeamTypesCahce(new List<MaterialClassAndTypes>
            {
                new MaterialClassAndTypes(StructuralMaterialType.Wood, new List<FamilySymbol> { stud, plate }),
                new MaterialClassAndTypes(StructuralMaterialType.Steel, new List<FamilySymbol> { steel }),
            });
            var rule = new TypesFilter();
            // The first filter row holds the Guid of a filter on the stud's "Usage" parameter and
            // the Guid of the equality criterion, and Criteria is the value to match.
            rule.Filters[0].FilterByGuid = ElementFilterByFactory.GetParameterFilter(stud.LookupParameter("Usage"), doc, false).Guid;
            rule.Filters[0].FilterCriteriaGuid = new IsValueEqual<Element, Parameter>().Guid;
            rule.Filters[0].Criteria = "Stud";
            var filter = TypesFilterInstance.GetTypesFilterInstance(rule, doc);

            // With the filter uid given, only stud in the wood list has Usage "Stud"; steel
            // matches too but sits in the steel list.
            Assert.Equal(new[] { stud }, cache.GetBeamTypes(StructuralMaterialType.Wood, ConfigurationType.Wood, filter.GetUid(), filter));
            // An empty uid turns filtering off, so the whole wood list comes back in its stored
            // order.
            Assert.Equal(new[] { stud, plate }, cache.GetBeamTypes(StructuralMaterialType.Wood, ConfigurationType.Wood, string.Empty, filter));
            // With brace set, the result spans every list of the cache, wood then steel, still
            // unfiltered under the empty uid.
            Assert.Equal(new[] { stud, plate, steel }, cache.GetBeamTypes(StructuralMaterialType.Wood, ConfigurationType.Wood, string.Empty, filter, brace: true));
        }
    }
}
