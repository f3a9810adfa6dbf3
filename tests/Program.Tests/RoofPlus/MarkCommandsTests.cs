/*
 * Runs the two numbering commands and reads back the FM SortMark text parameter they write. Frame
 * numbering is given members tied to the ends of two wall frames. Host numbering is given a framed
 * roof, an unframed roof and a sort mark configuration. The test both points a persisted numbering
 * setup at that configuration and writes it as XML into the setup's sort mark folder before the
 * command runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Common.Model;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The marks and numbering commands on framed hosts.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class MarkCommandsTests : FramedRoofCommands
    {
        /// <summary>
        /// One definition with a fresh Guid for each test instance, added to every element so that
        /// the commands and the lookups use the same parameter.
        /// </summary>
        private readonly ExternalDefinition sortMark = new ExternalDefinition("FM SortMark", SpecTypeId.String.Text, Guid.NewGuid());

        /// <summary>A solid member with the sort mark parameter.</summary>
        private FamilyInstance Member(double x)
        {
            // Each member stands vertically, 8 high, at the given x, and x is what orders members
            // within a frame.
            var member = Frames.Member(Doc, new XYZ(x, 0, 0), new XYZ(x, 0, 8));
            member.Geometry = new GeometryElement(new GeometryObject[] { new Solid(new Face[0], new Edge[0], 0.05) });
            member.AddParameter(sortMark, StorageType.String);
            return member;
        }

        [Fact]
        public void Numbering_the_frames_numbers_each_frames_members_from_its_left_end()
        {
            // Members 0 and 2 both stand at x 0 but belong to different frames. The expected 1, 2,
            // 1 shows that numbering restarts in each frame and runs by x: the first frame gets x
            // 0 then x 10, and the second gets its single member at x 0.
            var members = new[] { Member(0), Member(10), Member(0) };
            Frames.FrameEnds(Frames.Wall(Doc), members[0], members[1]);
            Frames.FrameEnds(Frames.Wall(Doc), members[2]);

            Assert.Equal(Result.Succeeded, Run("cNumberFrameElements"));

            Assert.Equal(new[] { "1", "2", "1" }, members.Select(m => m.LookupParameter("FM SortMark").AsString()));
        }
    
        [Fact]
        public void Numbering_the_frame_hosts_marks_the_framed_roofs_by_the_host_sort_of_the_numbering_setup()
        {
            var framed = FramedRoof();
            // This roof has a frame layer but no frame built on it, and the command must leave its
            // mark empty.
            var unframed = Roof(out _, (0.5, MaterialFunctionAssignment.Structure, FrameLayerType.Frame));
            framed.AddParameter(sortMark, StorageType.String);
            unframed.AddParameter(sortMark, StorageType.String);
            var config = new SMConfig(Category.GetCategory(Doc, BuiltInCategory.OST_Roofs), "FM SortMark")
            {
                ConfigurationName = "Roofs",
                ConfigurationParameter = new SMParameter(SpecTypeId.String.Text, SMParameter.ParameterType.Parameter, SMParameter.ParameterSource.InstanceShared,
                    SMParameter.ParameterStorageType.String, SMParameter.ParameterStorageType.String, "FM SortMark", "FM SortMark", true),
            };
            // The mark is the prefix R- followed by a sort mark number starting at 1, which gives
            // R-1 for the single framed roof.
            config.Mark.Add(new SMMarkPart { Parameter = config.PredefinedParameters.ParameterSortMarkNumber, Prefix = "R-", StartNr = 1 });
            var setup = NumberingSetupConfiguration.ConstructDefault();
            // Fills the first host sort slot of the default setup with this configuration, matched
            // by its Guid and name.
            setup.SortFrameHosts.Items[0] = new PersistableConfigurationSelectItemModel(new DisplayModel(config.ConfigurationGUID, config.ConfigurationName), true);
            setup.Persist();
            // The setup's sort mark configurations are those of the user's folder.
            var folder = Directory.CreateDirectory(setup.LinkToSortMark.GetPath()).FullName;
            // Writes the configuration before the command runs, under a file name matching its
            // ConfigurationName.
            using (var stream = File.Create(Path.Combine(folder, "Roofs.xml")))
            {
                new XmlSerializer(typeof(SMConfig)).Serialize(stream, config);
            }

            Assert.Equal(Result.Succeeded, Run("cFrameHostNumbering"));

            Assert.Equal("R-1", framed.LookupParameter("FM SortMark").AsString());
            Assert.True(string.IsNullOrEmpty(unframed.LookupParameter("FM SortMark").AsString()));
        }
    }
}
