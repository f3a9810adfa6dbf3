/*
 * Tests the sort commands by writing a by-mark configuration file into the library folder beside
 * the Core assembly, running a command, and deleting the file again. WithMarks gives an element
 * the two shared string parameters the sort writes to. Member also gives each member a solid so
 * the assembly sort counts it. FramedWall sets a wall's model mark and registers the members as
 * its frame ends. The expected values come from that mark and from the members' X positions.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.Revit.RoofPlus;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The structural framing and assembly element sort commands on framed hosts.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class SortMarkCommandsTests : RoofPlusCommands
    {
        /// <summary>
        /// Each test instance gets definitions with new GUIDs. The assertions look the parameters
        /// up by name only.
        /// </summary>
        private readonly ExternalDefinition hostMemberSortMark = new ExternalDefinition("FM HostMemberSortMark", SpecTypeId.String.Text, Guid.NewGuid());
        private readonly ExternalDefinition sortMark = new ExternalDefinition("FM SortMark", SpecTypeId.String.Text, Guid.NewGuid());

        private T WithMarks<T>(T element) where T : Element
        {
            element.AddParameter(hostMemberSortMark, StorageType.String);
            element.AddParameter(sortMark, StorageType.String);
            return element;
        }

        private FamilyInstance Member(double x)
        {
            var member = WithMarks(Frames.Member(Doc, new XYZ(x, 0, 0), new XYZ(x, 0, 8)));
            // The sort of the assembly elements leaves out members without a volume.
            member.Geometry = new GeometryElement(new GeometryObject[] { new Solid(new Face[0], null, 1) });
            return member;
        }

        private Wall FramedWall(string mark, params FamilyInstance[] members)
        {
            var wall = Frames.Wall(Doc);
            wall.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).Set(mark);
            Frames.FrameEnds(wall, members);
            return wall;
        }

        /// <summary>
        /// The command run with the library's by-mark configuration: in the order of the members' positions, one number
        /// for each host mark.
        /// </summary>
        private Result RunByMark(string action)
        {
            // Sort by X position, number by the value of FM HostMemberSortMark, and build the mark
            // from "F-" plus a number starting at 1.
            var config = new SMConfig();
            config.ParamsSortBy.Add(config.PredefinedParameters.ParameterPositionX);
            config.ParamsNumberBy.Add(new SMParameter(SpecTypeId.String.Text, SMParameter.ParameterType.Parameter,
                SMParameter.ParameterSource.InstanceShared, SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String, "FM HostMemberSortMark", "FM HostMemberSortMark", true));
            config.Mark.Add(new SMMarkPart { Parameter = config.PredefinedParameters.ParameterSortMarkNumber, Prefix = "F-", StartNr = 1 });
            // The library of the command's installed component, in its folder of the document's (metric) units.
            var library = Path.Combine(Path.GetDirectoryName(typeof(Core).Assembly.Location), "Library", "Metric");
            Directory.CreateDirectory(library);
            // The file name carries the category and the target parameter of the configuration.
            var path = Path.Combine(library, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark.xml");
            using (var stream = File.Create(path))
            {
                new XmlSerializer(typeof(SMConfig)).Serialize(stream, config);
            }

            // The finally deletes the file even when the run throws, so the configuration does not
            // reach other tests that share the folder.
            try
            {
                return Run(action);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Sorting_the_structural_framing_by_mark_numbers_the_members_by_their_hosts_mark_with_the_librarys_by_mark_configuration()
        {
            // Members at x 0 and 10 go on W-1 and the member at x 5 on W-2. In X order that is
            // W-1, W-2, W-1. Numbering by host mark gives F-1 to both W-1 members and F-2 to the
            // W-2 member.
            var members = new[] { Member(0), Member(10), Member(5) };
            FramedWall("W-1", members[0], members[1]);
            FramedWall("W-2", members[2]);

            Assert.Equal(Result.Succeeded, RunByMark("cSortAssemblyElementsByMark"));

            Assert.Equal(new[] { "W-1", "W-1", "W-2" }, members.Select(m => m.LookupParameter("FM HostMemberSortMark").AsString()));
            Assert.Equal(new[] { "F-1", "F-1", "F-2" }, members.Select(m => m.LookupParameter("FM SortMark").AsString()));
        }

        [Fact]
        public void Sorting_the_assembly_elements_numbers_the_members_by_their_hosts_mark_and_gives_the_parts_their_hosts_mark()
        {
            var members = new[] { Member(0), Member(10), Member(5) };
            // The first wall's one part gets the mark parameters too, so the command has somewhere
            // to write its host's mark.
            var part = WithMarks(FramedWall("W-1", members[0], members[1]).CreateParts().Single());
            FramedWall("W-2", members[2]);

            Assert.Equal(Result.Succeeded, RunByMark("cSortAssemblyElements"));

            Assert.Equal(new[] { "F-1", "F-1", "F-2" }, members.Select(m => m.LookupParameter("FM SortMark").AsString()));
            Assert.Equal("W-1", part.LookupParameter("FM HostMemberSortMark").AsString());
        }
    }
}
