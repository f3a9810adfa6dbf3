using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.SmartTags.Commands;
using Xunit;

namespace Program.Tests._005
{
    public class ApplyTagElementsTests
    {
        [Fact]
        public void Elements_that_no_rule_of_the_configuration_takes_are_left_untagged()
        {
            var doc = new Document();
            var view = new View(doc);
            doc.ActiveView = view;
            new FamilyInstance(doc) { Category = Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming) };
            var walls = new TaggingConfiguration
            {
                Name = "Walls",
                TaggingRules = new List<TaggingRule> { new TaggingRule(new[] { ElementViewType.Plan }, (long)BuiltInCategory.OST_Walls) }
            };
            var uiApp = new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };

            Assert.Equal(Result.Succeeded, new ApplyTagElements(walls).Start(uiApp));

            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(IndependentTag)).ToElements());
            Assert.Empty(new ViewTagGroupsPersister(view).Get());
        }
    }
}
