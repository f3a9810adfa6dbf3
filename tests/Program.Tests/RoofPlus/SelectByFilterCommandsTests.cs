using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.ByFilter;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>
    /// Selecting the members of a framed roof by a filter: the filter window can't open here, so the filter its OK
    /// hands on is given, with the roof's frames, to the selection.
    /// </summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class SelectByFilterCommandsTests : FramedRoofCommands
    {
        private class Rule : IFilter<Element>
        {
            public Func<Element, bool> Passes;

            public bool Belongs(Element element) => Passes(element);
        }

        [Fact]
        public void Selecting_by_a_filter_selects_the_members_of_the_roofs_frame_that_pass_it_and_no_other_member()
        {
            var roof = FramedRoof();
            // A frame of a timber configuration (its members are sorted by the kind of layer they frame).
            var frame = StoredFrame(roof);
            frame.GetDefaultFrameInfo().DefaultCommonFramingSettings.ConfigType = ConfigurationType.Wood;
            frame.PersistOn(new FramingHost(roof), frame.LayerInfo.MainLayer);
            var other = Frames.Member(Doc, new XYZ(0, -3, 3), new XYZ(10, -3, 3));
            var uiDoc = UiApp.ActiveUIDocument;
            var service = new FrameElementSelectionService(uiDoc) { SelectionFilter = new Rule { Passes = x => x.Id != Rafters()[0].Id } };

            Assert.Equal(Result.Succeeded, service.SelectElements(new List<WallAndFrames> { WallAndFrames.Get(new FramingHost(roof)) }));

            Assert.Equal(Members().Where(x => x.Id != Rafters()[0].Id && x.Id != other.Id).Select(x => x.Id).OrderBy(x => x.Value),
                uiDoc.Selection.GetElementIds().OrderBy(x => x.Value));
        }
    }
}
