/*
 * Checks that the parameters offered for a category come only from elements of that category in
 * the searched documents, and that searching no custom documents offers nothing.
 */
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers;
using EltaTo.Revit.FramingDimensioning.DataAccess.Repositories;
using Program.Tests.BimCore;
using Xunit;

namespace Program.Tests.FramingDimensioningBusinessLogic
{
    public class AvailableParametersTests
    {
        [Fact]
        public void A_category_offers_the_parameters_of_its_elements_in_the_documents_searched_by_name()
        {
            var doc = new Document();
            Model.ElementWith(doc, "Fire Rating", StorageType.String, "1h").Category = Category.GetCategory(doc, BuiltInCategory.OST_Walls);
            Model.ElementWith(doc, "Mark", StorageType.String, "A").Category = Category.GetCategory(doc, BuiltInCategory.OST_Doors);
            long walls = (long)BuiltInCategory.OST_Walls;

            var provider = SmartDimensionsAvailableParametersProvider.Create(doc);
            // The repository chain narrows the provider's parameters to the walls category. Names
            // are matched with Contains rather than equality, so the test holds whether or not a
            // listed name carries extra text.
            var names = new TextNoteParameterRepository(new AvailableParameterFiltersRepository(provider, doc)).GetForCatagory(walls).Select(p => p.Name).ToList();

            Assert.Contains(names, n => n.Contains("Fire Rating"));
            Assert.DoesNotContain(names, n => n.Contains("Mark"));
            // An empty list of custom document names, with the flag false, yields no parameters
            // for walls even though the document holds a wall with one.
            Assert.Empty(SmartDimensionsAvailableParametersProvider.CreateForCustomDocuments(doc, new string[0], false).GetForCatagory(walls));
        }
    }
}
