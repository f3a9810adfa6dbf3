/*
 * Runs the assembly commands against framed roofs and checks the assemblies they leave in the
 * document: the members each one gathers, the hosts recorded on it, its type, its dimensions,
 * selection by layer, and the purge of free detail views. Each test frames one or more roofs
 * through the inherited helpers and runs commands by name with the picked elements. It then
 * compares sets of element ids, sorted so that order never matters. Several tests run cUpdateFrame
 * to replace a frame's plates, then check which update commands bring the assemblies back in step.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The assemblies of framed roofs: made, updated, taken apart, measured and selected.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class AssemblyCommandsTests : FramedRoofCommands
    {
        private AssemblyInstance[] Assemblies() => new FilteredElementCollector(Doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>().ToArray();

        /// <summary>
        /// Sorted ids let two sets of elements be compared regardless of order.
        /// </summary>
        private static long[] Ids(params Element[] elements) => elements.Select(x => x.Id.Value).OrderBy(x => x).ToArray();

        private long[] MemberIds(AssemblyInstance assembly) => assembly.GetMemberIds().Select(x => x.Value).OrderBy(x => x).ToArray();

        [Fact]
        public void Creating_an_assembly_of_a_selected_roof_makes_one_of_its_frames_members_recorded_with_the_roof()
        {
            var roof = FramedRoof();

            Assert.Equal(Result.Succeeded, Run("cCreateAssembly", roof));

            var assembly = Assert.Single(Assemblies());
            Assert.Equal(Ids(Members()), MemberIds(assembly));
            // Get reads the data stored on the assembly; the only host it records is the roof.
            Assert.Equal(new[] { roof.UniqueId }, assembly.Get().HostUniqueIds);
            Assert.All(Members(), x => Assert.Equal(assembly.Id, x.AssemblyInstanceId));
        }

        [Fact]
        public void Creating_a_multi_host_assembly_makes_one_of_the_members_of_all_selected_roofs_and_leaves_members_in_an_assembly_in_it()
        {
            var first = FramedRoof();
            // A second roof placed 20 along Y and built with 10.
            var second = FramedRoof(new XYZ(0, 20, 0), 10);

            Assert.Equal(Result.Succeeded, Run("cCreateMultiHostAssembly", first, second));

            var assembly = Assert.Single(Assemblies());
            Assert.Equal(Ids(Members()), MemberIds(assembly));
            Assert.Equal(new[] { first.UniqueId, second.UniqueId }, assembly.Get().HostUniqueIds);
            // Run again on the same roofs, whose members now belong to an assembly, the command
            // cancels and no second assembly appears.
            Assert.Equal(Result.Cancelled, Run("cCreateMultiHostAssembly", first, second));
            Assert.Single(Assemblies());
        }

        [Fact]
        public void Creating_assemblies_from_similar_hosts_gives_roofs_framed_alike_assemblies_of_one_type()
        {
            var first = FramedRoof();
            var twin = FramedRoof(new XYZ(0, 20, 0), 10);
            // Built with 14 where the twin has 10, so this roof is expected to get an assembly
            // type of its own.
            var longer = FramedRoof(new XYZ(0, 40, 0), 14);

            Assert.Equal(Result.Succeeded, Run("cCreateAssemblyFromSimilarHosts", first, twin, longer));

            // Keyed by each assembly's single host uid, so an assembly recording several hosts
            // would throw here; three keys mean one assembly per roof.
            var byHost = Assemblies().ToDictionary(x => x.Get().HostUniqueIds.Single(), x => x.AssemblyTypeName);
            Assert.Equal(3, byHost.Count);
            Assert.Equal(byHost[first.UniqueId], byHost[twin.UniqueId]);
            Assert.NotEqual(byHost[first.UniqueId], byHost[longer.UniqueId]);
        }

        [Fact]
        public void Creating_a_part_assembly_makes_one_of_a_selected_framed_part_and_its_frames_members_which_the_part_or_frame_update_follows()
        {
            var roof = FramedRoof();
            var part = new FilteredElementCollector(Doc).OfClass(typeof(Part)).Cast<Part>().Single();
            // The part is given the roof's frame, so the part assembly command finds a frame on
            // it.
            FrameOf(part, roof);

            // A roof is not a framed part, so the command cancels and makes nothing.
            Assert.Equal(Result.Cancelled, Run("cCreatePartAssembly", roof));
            Assert.Empty(Assemblies());
            Assert.Equal(Result.Succeeded, Run("cCreatePartAssembly", part));

            var assembly = Assert.Single(Assemblies());
            Assert.Equal(FrameAssemblyType.FramedPart, assembly.Get().FrameAssemblyType);
            Assert.Equal(Ids(Members().Append<Element>(part).ToArray()), MemberIds(assembly));
            // The frame made anew (its plates new members), as the part's frame.
            Assert.Equal(Result.Succeeded, Run("cUpdateFrame", roof));
            // cUpdateFrame rewrote the frame stored on the roof, so it is copied onto the part
            // again.
            FrameOf(part, roof);
            Assert.Equal(Result.Succeeded, Run("cUpdateAssemblies"));
            // The plain assembly update leaves the part assembly holding its old plates; only
            // cUpdatePartOrFrameAssemblies brings it level with the new frame plus the part.
            Assert.NotEqual(Ids(Members().Append<Element>(part).ToArray()), MemberIds(assembly));
            Assert.Equal(Result.Succeeded, Run("cUpdatePartOrFrameAssemblies"));
            Assert.Equal(Ids(Members().Append<Element>(part).ToArray()), MemberIds(assembly));
        }

        [Fact]
        public void Updating_assemblies_brings_their_members_in_step_with_their_frames_the_partial_update_those_picked_only()
        {
            var first = FramedRoof();
            var second = FramedRoof(new XYZ(0, 20, 0), 10);
            Assert.Equal(Result.Succeeded, Run("cCreateAssembly", first, second));
            // Assemblies keyed by their single host, taken before the frames are renewed.
            var byHost = Assemblies().ToDictionary(x => x.Get().HostUniqueIds.Single());
            // The frames made anew: their plates are new members.
            Assert.Equal(Result.Succeeded, Run("cUpdateFrame", first, second));

            // Only the picked assembly, the first roof's, is updated.
            Assert.Equal(Result.Succeeded, Run("cUpdateAssembliesPartially", byHost[first.UniqueId]));

            Assert.Equal(Ids(StoredFrame(first).GetAllFrameBeams(Doc).ToArray()), MemberIds(byHost[first.UniqueId]));
            // The second assembly still holds the replaced plates until the full update below.
            Assert.NotEqual(Ids(StoredFrame(second).GetAllFrameBeams(Doc).ToArray()), MemberIds(byHost[second.UniqueId]));
            Assert.Equal(Result.Succeeded, Run("cUpdateAssemblies"));
            Assert.Equal(Ids(StoredFrame(second).GetAllFrameBeams(Doc).ToArray()), MemberIds(byHost[second.UniqueId]));
        }

        [Fact]
        public void Disassembling_the_assembly_of_a_selected_member_leaves_its_members_on_their_own_and_nothing_selected_leaves_it()
        {
            var roof = FramedRoof();
            Assert.Equal(Result.Succeeded, Run("cCreateAssembly", roof));

            // With nothing selected the command cancels and the assembly stays.
            Assert.Equal(Result.Cancelled, Run("cDisassembleAssembly"));
            Assert.Single(Assemblies());
            Assert.Equal(Result.Succeeded, Run("cDisassembleAssembly", Rafters()[0]));

            Assert.Empty(Assemblies());
            // All six frame members survive, none of them left in an assembly.
            Assert.Equal(6, Members().Length);
            Assert.All(Members(), x => Assert.Equal(ElementId.InvalidElementId, x.AssemblyInstanceId));
        }

        [Fact]
        public void Calculating_assembly_dimensions_writes_how_far_its_members_reach_along_the_eave_and_up_the_slope()
        {
            var roof = FramedRoof();
            Assert.Equal(Result.Succeeded, Run("cCreateAssembly", roof));
            var assembly = Assemblies().Single();
            // The results are read back from these two length parameters, so they are added first.
            assembly.AddParameter(new InternalDefinition("Calculated Length", SpecTypeId.Length), StorageType.Double);
            assembly.AddParameter(new InternalDefinition("Calculated Height", SpecTypeId.Length), StorageType.Double);

            Assert.Equal(Result.Succeeded, Run("cCalculateAssemblyDimensions", assembly));

            // The length along the eave is 10, and the height is the distance between the starts
            // of the two plates, both compared to nine decimal places.
            Assert.Equal(10, assembly.LookupParameter("Calculated Length").AsDouble(), 9);
            Assert.Equal(Start(Plates()[1]).DistanceTo(Start(Plates()[0])), assembly.LookupParameter("Calculated Height").AsDouble(), 9);
        }

        [Fact]
        public void Selecting_assemblies_by_layer_selects_those_of_the_picked_ones_kinds_of_layer_in_the_project_or_on_its_roof()
        {
            var first = FramedRoof();
            var second = FramedRoof(new XYZ(0, 20, 0), 10);
            Assert.Equal(Result.Succeeded, Run("cCreateAssembly", first, second));
            var picked = Assemblies().Single(x => x.Get().HostUniqueIds.Single() == first.UniqueId);

            Assert.Equal(Result.Succeeded, Run("cSelectAssembliesByLayer", picked));
            Assert.Equal(Ids(Assemblies()), Selected());
            // The per-roof variant, given a rafter, is expected to select only the first roof's
            // assembly, where the project-wide command above selected both.
            Assert.Equal(Result.Succeeded, Run("cSelectAssembliesByLayerForSplittedRoof", Rafters()[0]));
            Assert.Equal(Ids(picked), Selected());
        }

        [Fact]
        public void Purging_free_detail_views_deletes_those_of_assemblies_taken_apart_and_keeps_the_others()
        {
            var first = FramedRoof();
            var second = FramedRoof(new XYZ(0, 20, 0), 10);
            Assert.Equal(Result.Succeeded, Run("cCreateAssembly", first, second));
            // A section view family type is made before any detail view is requested.
            new ViewFamilyType(Doc) { ViewFamily = ViewFamily.Section, Name = "Section" };
            // One configuration item asking for a free front elevation view for each assembly.
            var front = new AssemblyViewConfigItem { ViewName = "Front", CreateFreeView = true, AssemblieViewType = RevitAssemblyViewType.ElevationFront };
            var config = new DefaultWorkShopmanager { AssemblyViewsConfig = new AssemblyViewConfig { AssemblyViewConfigItems = new List<AssemblyViewConfigItem> { front } } };
            // Each assembly given a free front view, as a workshop configuration that asks for one makes it.
            var views = new DetailViewMakeshiftAssemblyUpdaterSA(config, UiApp.ActiveUIDocument, null);
            views.UpdateVirtualAssemblies(Assemblies().ToList());
            // Two assemblies, so two section views.
            Assert.Equal(2, new FilteredElementCollector(Doc).OfClass(typeof(ViewSection)).GetElementCount());
            var kept = Assemblies().Single(x => x.Get().HostUniqueIds.Single() == second.UniqueId);
            // Takes apart the first roof's assembly through one of its rafters, which leaves that
            // assembly's view without an assembly.
            Assert.Equal(Result.Succeeded, Run("cDisassembleAssembly", Rafters().First(x => x.AssemblyInstanceId != kept.Id)));

            Assert.Equal(Result.Succeeded, Run("cPurgeFreeDetailViews"));

            // Only the kept assembly's views remain in the document.
            Assert.Equal(views.GetAllViewsOfHost(kept, true), new FilteredElementCollector(Doc).OfClass(typeof(ViewSection)).ToElements());
        }

        /// <summary>The roof's frame stored on its part as the part's own.</summary>
        private static void FrameOf(Part part, RoofBase roof)
        {
            // The frame's wall uid is pointed at the part and the frame is persisted on the part's
            // own host with no layer; the part assembly test calls this again after cUpdateFrame
            // rewrites the roof's frame.
            var frame = StoredFrame(roof);
            frame.CommonWallFrameInfo.WallUID = part.UniqueId;
            frame.PersistOn(new FramingHost(part), null);
        }

        /// <summary>
        /// The current selection as sorted ids, comparable with Ids.
        /// </summary>
        private long[] Selected() => UiApp.ActiveUIDocument.Selection.GetElementIds().Select(x => x.Value).OrderBy(x => x).ToArray();
    }
}
