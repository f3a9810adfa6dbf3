/*
 * Checks that truss member mark configurations are saved to and read from their folder as XML. The
 * stored "Default Configuration" is read, renamed with a fresh name and GUID, changed, and saved
 * with Persist. Reading it back by its new name shows the change, while the default stays as it
 * was. The saved file is deleted afterwards.
 */
using System;
using System.IO;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>The truss member mark configurations of their window: stored in their folder and read back.</summary>
    public class TrussMemberMarkTests
    {
        [Fact]
        public void A_changed_mark_configuration_saved_under_a_new_name_is_read_back_with_the_change()
        {
            // The default's roof marks read CH, CH, W, W, and every floor mark's Framing is
            // "Floor".
            var config = TrussMemberMarkRepository.GetRepository().GetConfiguration("Default Configuration");
            Assert.Equal(new[] { "CH", "CH", "W", "W" }, config.RoofMemberMarks.MemberMarkParameters.Select(x => x.FramingMemberMark));
            Assert.All(config.FloorMemberMarks.MemberMarkParameters, x => Assert.Equal("Floor", x.Framing));

            var name = "Marks " + Guid.NewGuid();
            // A new name and GUID make Persist write a separate file instead of overwriting the
            // default, as the later read of the default confirms.
            config.ConfigurationName = name;
            config.GUID = Guid.NewGuid().ToString();
            config.RoofMemberMarks.MemberMarkParameters.Single(x => x.TrussMember == TrussMemberType.TopChord).FramingMemberMark = "TC";
            config.Persist();
            try
            {
                var readBack = TrussMemberMarkRepository.GetRepository().GetConfiguration(name);

                Assert.Equal("TC", readBack.RoofMemberMarks.MemberMarkParameters.Single(x => x.TrussMember == TrussMemberType.TopChord).FramingMemberMark);
                // Only the top chord was changed, so the bottom chord keeps its CH.
                Assert.Equal("CH", readBack.RoofMemberMarks.MemberMarkParameters.Single(x => x.TrussMember == TrussMemberType.BottomChord).FramingMemberMark);
                Assert.Equal("CH", TrussMemberMarkRepository.GetRepository().GetConfiguration("Default Configuration")
                    .RoofMemberMarks.MemberMarkParameters.Single(x => x.TrussMember == TrussMemberType.TopChord).FramingMemberMark);
            }
            finally
            {
                // The configuration was saved as its name plus ".xml" in the folder
                // GetPathToConfigs returns.
                File.Delete(Path.Combine(TrussMemberMarkRepository.GetPathToConfigs(), name + ".xml"));
            }
        }
    }
}
