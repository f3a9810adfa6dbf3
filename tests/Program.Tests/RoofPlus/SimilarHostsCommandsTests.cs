/*
 * Each test builds a roof from the FramedRoofCommands base and adds copies with RoofLike, either
 * moved by Offset or rotated. It then runs one similar-host command with the original selected and
 * checks framing, selection, members or parts of both roofs. FramedLike makes a copy and frames it
 * with cFrameAllLayers, so a test can start from two framed roofs. IsFramed asks the framing host
 * of a roof whether it has any frames. Offset is shared so that expected positions on the copy can
 * be shifted back by it.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mirror.Persistance;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The commands on a roof and the roofs like it: of its type, of its size, facing its way.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class SimilarHostsCommandsTests : FramedRoofCommands
    {
        /// <summary>
        /// The copy lies 20 along X, so the copy's divided part starts its split at x 25, which is
        /// 5 plus 20.
        /// </summary>
        private static readonly XYZ Offset = new XYZ(20, 0, 0);

        private RoofBase FramedLike(RoofBase roof)
        {
            var other = RoofLike(roof, Offset);
            Assert.Equal(Result.Succeeded, Run("cFrameAllLayers", other));
            return other;
        }

        private bool IsFramed(Element roof) => new FramingHost(roof).GetTotalFramesFromElement().Any();

        [Fact]
        public void Finding_similar_roofs_selects_the_roofs_of_the_selected_ones_type_and_size_facing_its_way()
        {
            var roof = FramedRoof();
            var like = RoofLike(roof, Offset);
            // This copy is turned a quarter turn about Z. It has the same type and size but faces
            // another way, so it must stay out of the selection.
            RoofLike(roof, Transform.CreateRotation(XYZ.BasisZ, Math.PI / 2));

            Assert.Equal(Result.Succeeded, Run("cFindSimilarHostInstances", roof));

            // Only the original and the moved copy are expected, in id order, with the rotated
            // copy left out.
            Assert.Equal(new[] { roof.Id, like.Id }, UiApp.ActiveUIDocument.Selection.GetElementIds().OrderBy(x => x.Value));
        }

        [Fact]
        public void Framing_similar_roofs_frames_the_selected_roof_and_the_roofs_like_it()
        {
            // The roof is made with one 0.5 structural layer of frame type and is left unframed,
            // so only the command can frame it.
            var roof = Roof(out _, (0.5, MaterialFunctionAssignment.Structure, FrameLayerType.Frame));
            var like = RoofLike(roof, Offset);

            Assert.Equal(Result.Succeeded, Run("cFrameSimilar", roof));

            Assert.True(IsFramed(roof));
            Assert.True(IsFramed(like));
            // Twelve is the count of members over both roofs once both are framed.
            Assert.Equal(12, Members().Length);
        }

        [Fact]
        public void Copying_frames_to_similar_roofs_replaces_their_frames_with_copies_of_the_selected_roofs_frame()
        {
            var roof = FramedRoof();
            var like = FramedLike(roof);
            // Moving the first rafter half a unit makes the original's frame differ from a fresh
            // framing. Equal starts afterwards therefore show the copy took the moved layout.
            ElementTransformUtils.MoveElement(Doc, Rafters()[0].Id, new XYZ(0.5, 0, 0));

            Assert.Equal(Result.Succeeded, Run("cCopyFramesToSimmilarReplace", roof));

            Assert.Equal(Starts(roof), Starts(like, Offset));
            // The count stays at 12, so the copy's old members were replaced and not added to.
            Assert.Equal(12, Members().Length);
            // The mirror info stored on the copy names the original roof's UniqueId as its
            // original host.
            Assert.Equal(roof.UniqueId, new MirroredFrameHostInfoProvider().Provide(like).OriginalHost);
        }

        [Fact]
        public void Deleting_identical_frames_deletes_the_frames_of_the_selected_roof_and_of_the_roofs_like_it()
        {
            var roof = FramedRoof();
            var like = FramedLike(roof);

            Assert.Equal(Result.Succeeded, Run("cDeleteIdentical", roof));

            Assert.False(IsFramed(roof) || IsFramed(like));
            Assert.Empty(Members());
        }

        [Fact]
        public void Disassembling_identical_takes_apart_the_assemblies_of_the_members_of_the_roofs_like_the_selected_one()
        {
            var roof = FramedRoof();
            var like = FramedLike(roof);
            var members = StoredFrame(like).GetAllFrameBeams(Doc).Select(x => x.Id).ToList();
            // Groups the copy's frame members into one assembly in the structural framing
            // category. The command must delete the assembly and clear each member's
            // AssemblyInstanceId.
            var assembly = AssemblyInstance.Create(Doc, members, new ElementId(BuiltInCategory.OST_StructuralFraming));

            Assert.Equal(Result.Succeeded, Run("cDisasembleIdentical", roof));

            Assert.Null(Doc.GetElement(assembly.Id));
            Assert.All(members, x => Assert.Equal(ElementId.InvalidElementId, Doc.GetElement(x).AssemblyInstanceId));
        }

        [Fact]
        public void Copying_sheathing_paneling_divides_the_part_of_a_roof_like_the_selected_one_as_the_selected_ones_part_is_divided()
        {
            var roof = FramedRoof();
            var like = RoofLike(roof, Offset);
            Part part = roof.CreateParts().Single();
            // Divides the original's single part with a line at x 5, the pattern the command has
            // to repeat on the copy's part.
            PartUtils.DivideParts(Doc, new[] { part.Id }, new ElementId[0], new Curve[] { Line.CreateBound(new XYZ(5, 0, 3), new XYZ(5, 6, 6)) }, ElementId.InvalidElementId);

            Assert.Equal(Result.Succeeded, Run("cCopySheathingPaneling", roof));

            ElementId likePart = PartUtils.GetAssociatedParts(Doc, like.Id, true, false).Single();
            var pieces = PartUtils.GetAssociatedParts(Doc, likePart, false, false);
            Assert.Equal(2, pieces.Count);
            // The first piece's splitting curve on the copy starts at (25, 0, 3), the original's
            // start point moved by Offset.
            Assert.True(PartUtils.GetSplittingCurves(Doc, pieces.First()).Single().GetEndPoint(0).IsAlmostEqualTo(new XYZ(25, 0, 3)));
            // Still only two roofs, so copying the division made no new host.
            Assert.Equal(2, new FilteredElementCollector(Doc).OfClass(typeof(RoofBase)).GetElementCount());
        }

        [Fact]
        public void Updating_similar_updates_the_frames_of_the_roofs_like_the_selected_one()
        {
            var roof = FramedRoof();
            var like = FramedLike(roof);
            // Deleting one member of the copy's stored frame leaves it short, and the update has
            // to bring the total back to 12.
            Doc.Delete(StoredFrame(like).GetAllFrameBeams(Doc).First().Id);

            Assert.Equal(Result.Succeeded, Run("cUpdateSimilar", roof));

            Assert.Equal(12, Members().Length);
        }
    }
}
