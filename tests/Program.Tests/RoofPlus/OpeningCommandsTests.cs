/*
 * Tests OpeningModifyer.ChangeOpenings, the step that takes over after the opening dialog, by
 * calling it directly. The test builds an unframed roof with two windows hosted on it and frames
 * the roof, so its stored frame records both openings. It then changes one stored opening as the
 * dialog's OK would, hands it on with both windows, and checks that every opening in the freshly
 * read stored frame carries the change.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>
    /// The commands on the openings framed in a roof. The opening dialog can't open here, so the opening it leaves
    /// changed on OK is handed on as the dialog hands it on.
    /// </summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class OpeningCommandsTests : FramedRoofCommands
    {
        [Fact]
        public void Modifying_several_openings_gives_each_selected_opening_the_settings_and_configuration_of_the_one_changed_in_the_dialog()
        {
            var roof = Roof(out _, (0.5, MaterialFunctionAssignment.Structure, FrameLayerType.Frame));
            // Each window is 1 along the eave, 2 to 4 up the plan and 3.5 to 5.5 high. At left 2.5
            // and 6.5 the two windows do not overlap.
            FamilyInstance Opening(double left) => new FamilyInstance(Doc)
            {
                Category = Category.GetCategory(Doc, BuiltInCategory.OST_Windows), Host = roof,
                BoundingBox = new BoundingBoxXYZ { Min = new XYZ(left, 2, 3.5), Max = new XYZ(left + 1, 4, 5.5) },
            };
            var openings = new List<Element> { Opening(2.5), Opening(6.5) };
            // The windows must exist before framing so that the frame records an opening for each.
            Assert.Equal(Result.Succeeded, Run("cFrameAllLayers", roof));
            var changed = StoredFrame(roof).FrameOpenings[0];
            changed.InitialConfigurationName = "Skylight";
            changed.OpeningSettings = new FrameInfoOpeningConfig
            {
                HeaderIsSkylightLike = true,
                CustomTrimmerType = { CustomTypeLeft = new CustomTrimmerConnection(), CustomTypeRight = new CustomTrimmerConnection() },
            };

            // Both windows are passed, including the one whose opening was changed, so each stored
            // opening is rewritten from the changed one.
            new OpeningModifyer(UiApp.ActiveUIDocument).ChangeOpenings(changed, openings);

            // Applying the change must neither add stored openings nor drop any.
            Assert.Equal(2, StoredFrame(roof).FrameOpenings.Count);
            // The frame is read again from the roof, so these checks see what was persisted and
            // not only the edited object.
            Assert.All(StoredFrame(roof).FrameOpenings, x => Assert.Equal("Skylight", x.InitialConfigurationName));
            Assert.All(StoredFrame(roof).FrameOpenings, x => Assert.True(x.OpeningSettings.HeaderIsSkylightLike));
        }
    }
}
