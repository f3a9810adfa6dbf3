using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.SmartTags.Commands;
using Program.Tests._019;
using Xunit;

namespace Program.Tests._005
{
    [Collection(AppDomainSettingsCollection.Name)]
    public class ApplyTagElementsTests : IDisposable
    {
        private readonly SmartTagsModel model = new SmartTagsModel();

        public void Dispose() => model.Dispose();

        [Fact]
        public void The_view_s_elements_are_tagged_and_a_second_run_replaces_the_first_leaving_untaken_elements_untagged()
        {
            TaggingConfiguration beams = model.Beams();
            model.Beam(new XYZ(0, 0, 0), new XYZ(4, 0, 0));
            model.Beam(new XYZ(0, 5, 0), new XYZ(3, 8, 0));
            new Wall(model.Doc)
            {
                Category = Category.GetCategory(model.Doc, BuiltInCategory.OST_Walls),
                Location = new LocationCurve(Line.CreateBound(new XYZ(0, -5, 0), new XYZ(4, -5, 0))),
            };

            Assert.Equal(Result.Succeeded, new ApplyTagElements(beams).Start(model.UiApp));
            Assert.Equal(Result.Succeeded, new ApplyTagElements(beams).Start(model.UiApp));

            IndependentTag tag = Assert.Single(model.Tags());
            Assert.Equal(model.AlongTag.Id, tag.GetTypeId());
            Assert.Equal(tag.Id.Value, Assert.Single(Assert.Single(new ViewTagGroupsPersister(model.View).Get()).Dimensions));
        }
    }
}
