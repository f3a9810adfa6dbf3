using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.SmartTags.Commands;
using Program.Tests._019;
using Xunit;

namespace Program.Tests._005
{
    [Collection(AppDomainSettingsCollection.Name)]
    public class TagSelectedElementsTests : IDisposable
    {
        private readonly SmartTagsModel model = new SmartTagsModel();

        public void Dispose() => model.Dispose();

        [Fact]
        public void Selected_beams_get_the_tag_type_and_position_their_direction_calls_for()
        {
            TaggingConfiguration beams = model.Beams();
            TaggingRepository.GetRepository().Save(beams);
            FamilyInstance along = model.Beam(new XYZ(0, 0, 0), new XYZ(4, 0, 0));
            FamilyInstance across = model.Beam(new XYZ(10, 0, 0), new XYZ(10, 4, 0));
            model.Beam(new XYZ(0, 8, 0), new XYZ(4, 8, 0));
            model.UiApp.ActiveUIDocument.Selection.SetElementIds(new[] { along.Id, across.Id });

            Assert.Equal(Result.Succeeded, new TagSelectedElements().Start(model.UiApp));

            Assert.Equal(2, model.Tags().Count);
            // Pushed off the beam by half the label: up for the along tag, to the right for the across one.
            Assert.True(new XYZ(2, 0.25, 0).IsAlmostEqualTo(model.TagOfType(model.AlongTag).TagHeadPosition));
            Assert.True(new XYZ(11, 2, 0).IsAlmostEqualTo(model.TagOfType(model.AcrossTag).TagHeadPosition));
            var group = Assert.Single(new ViewTagGroupsPersister(model.View).Get());
            Assert.Equal(beams.ID, group.ConfigID);
            Assert.Equal(new[] { along.Id.Value, across.Id.Value }, group.ElementsInDocument.Select(e => e.ElementId));
        }
    }
}
