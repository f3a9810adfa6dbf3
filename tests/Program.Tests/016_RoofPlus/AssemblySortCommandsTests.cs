using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.Revit.RoofPlus;
using Program.Tests._019;
using Xunit;

namespace Program.Tests._016
{
    /// <summary>The sort of the assembly elements: the framing members and the parts of the framed hosts.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class AssemblySortCommandsTests : RoofPlusCommands
    {
        private readonly ExternalDefinition hostMemberSortMark = new ExternalDefinition("FM HostMemberSortMark", SpecTypeId.String.Text, Guid.NewGuid());
        private readonly ExternalDefinition sortMark = new ExternalDefinition("FM SortMark", SpecTypeId.String.Text, Guid.NewGuid());

        private T WithMarks<T>(T element) where T : Element
        {
            element.AddParameter(hostMemberSortMark, StorageType.String);
            element.AddParameter(sortMark, StorageType.String);
            return element;
        }

        [Fact]
        public void Sorting_the_assembly_elements_numbers_the_members_by_their_hosts_mark_and_gives_the_parts_their_hosts_mark()
        {
            var members = new[] { 0.0, 10, 5 }.Select(x => WithMarks(Frames.Member(Doc, new XYZ(x, 0, 0), new XYZ(x, 0, 8)))).ToArray();
            // The sort leaves out members without a volume.
            Array.ForEach(members, m => m.Geometry = new GeometryElement(new GeometryObject[] { new Solid(new Face[0], null, 1) }));
            var first = Frames.Wall(Doc);
            first.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).Set("W-1");
            Frames.FrameEnds(first, members[0], members[1]);
            var part = WithMarks(first.CreateParts().Single());
            var second = Frames.Wall(Doc);
            second.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).Set("W-2");
            Frames.FrameEnds(second, members[2]);
            // The library's configuration: in the order of the members' positions, one number for each host mark.
            var config = new SMConfig();
            config.ParamsSortBy.Add(config.PredefinedParameters.ParameterPositionX);
            config.ParamsNumberBy.Add(new SMParameter(SpecTypeId.String.Text, SMParameter.ParameterType.Parameter,
                SMParameter.ParameterSource.InstanceShared, SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String, "FM HostMemberSortMark", "FM HostMemberSortMark", true));
            config.Mark.Add(new SMMarkPart { Parameter = config.PredefinedParameters.ParameterSortMarkNumber, Prefix = "F-", StartNr = 1 });
            var library = Path.Combine(Path.GetDirectoryName(typeof(Core).Assembly.Location), "Library", "Metric");
            Directory.CreateDirectory(library);
            var path = Path.Combine(library, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark.xml");
            using (var stream = File.Create(path))
            {
                new XmlSerializer(typeof(SMConfig)).Serialize(stream, config);
            }

            try
            {
                Assert.Equal(Result.Succeeded, Run("cSortAssemblyElements"));
            }
            finally
            {
                File.Delete(path);
            }

            Assert.Equal(new[] { "F-1", "F-1", "F-2" }, members.Select(m => m.LookupParameter("FM SortMark").AsString()));
            Assert.Equal("W-1", part.LookupParameter("FM HostMemberSortMark").AsString());
        }
    }
}
