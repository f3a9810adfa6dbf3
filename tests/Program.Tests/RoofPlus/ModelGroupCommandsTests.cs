/*
 * Checks the group-aware frame commands on three alike roofs. The first is framed inside a model
 * group, the second sits 20 along x in another instance of the same group type, and the third sits
 * 40 along x in no group. Copy commands must reproduce the first roof's frame on the second,
 * compared by member start points shifted back by the offset, while the ungrouped roof stays bare.
 * Deleting frames in groups must clear both grouped roofs and keep the outside roof's own frame.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The frames of roofs that stand in model groups, two instances of one group type.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class ModelGroupCommandsTests : FramedRoofCommands
    {
        /// <summary>
        /// The shift from the framed roof to its copy in the other group instance; twice this shift
        /// places the roof that is in no group.
        /// </summary>
        private static readonly XYZ Offset = new XYZ(20, 0, 0);

        private readonly RoofBase roof;
        private readonly RoofBase other;
        private readonly RoofBase outside;
        private readonly Group group;

        /// <summary>The framed roof in a group, a roof like it in another instance of the group's type, one like it in no group.</summary>
        public ModelGroupCommandsTests()
        {
            roof = FramedRoof();
            other = RoofLike(roof, Offset);
            outside = RoofLike(roof, Offset * 2);
            group = Doc.Create.NewGroup(new[] { roof.Id });
            // Setting the group type makes the two groups instances of one type, which is what
            // pairs roof with other.
            Doc.Create.NewGroup(new[] { other.Id }).GroupType = group.GroupType;
        }

        /// <summary>
        /// A host counts as framed when it yields at least one total frame.
        /// </summary>
        private bool IsFramed(Element host) => host.GetTotalFramesFromElement().Any();

        [Fact]
        public void Copying_a_frame_from_group_to_groups_copies_the_selected_roofs_frame_onto_the_roof_answering_to_it_in_the_other_instances()
        {
            Assert.Equal(Result.Succeeded, Run("cCopyFrameFromGroupToGroups", roof));

            Assert.Equal(Starts(roof), Starts(other, Offset));
            Assert.False(IsFramed(outside));
        }

        [Fact]
        public void Copying_a_group_copies_the_frames_of_its_roofs_onto_the_roofs_answering_to_them_in_the_other_instances()
        {
            Assert.Equal(Result.Succeeded, Run("cCopyGroup", group));

            Assert.Equal(Starts(roof), Starts(other, Offset));
            Assert.False(IsFramed(outside));
        }

        [Fact]
        public void Selecting_the_hosts_in_a_model_group_takes_the_roofs_of_the_selected_group()
        {
            Assert.Equal(Result.Succeeded, Run("cSelectHostsInModelGroup", group));

            Assert.Equal(new[] { roof.Id }, UiApp.ActiveUIDocument.Selection.GetElementIds());
        }

        [Fact]
        public void Deleting_the_frames_in_groups_deletes_those_of_the_roofs_in_every_instance_of_the_selected_groups_type()
        {
            Assert.Equal(Result.Succeeded, Run("cCopyGroup", group));
            // Frames the outside roof itself so the delete meets a frame it must not touch.
            Assert.Equal(Result.Succeeded, Run("cFrameAllLayers", outside));

            Assert.Equal(Result.Succeeded, Run("cDeleteFramesInGroups", roof));

            Assert.False(IsFramed(roof) || IsFramed(other));
            Assert.True(IsFramed(outside));
            // Besides the frame records, counting members checks the document itself: only the
            // outside roof's six members should remain.
            Assert.Equal(6, Members().Length);
        }
    }
}
