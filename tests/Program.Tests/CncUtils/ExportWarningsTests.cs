/*
 * Tests how ExportWarnings joins a member's notch commands into continuous runs and writes a
 * warning file listing members whose run reaches a limit. Members are built with notch centres and
 * one dimple, and a warning file is expected beside the export file. Each test instance works in
 * its own temp folder, which Dispose deletes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EltaTo.CncUtils.Pinnacle;
using EltaTo.ElementExtentions.StorageClasses.CNC;
using EltaTo.ElementExtentions.StorageClasses.CNC.DataClasses;
using Xunit;

namespace Program.Tests.CncUtils
{
    public class ExportWarningsTests : IDisposable
    {
        /// <summary>
        /// The runs in the tests show each notch covering 5 on either side of its centre.
        /// </summary>
        private static readonly CncCommandInfo Notch = new CncCommandInfo(CncCommand.Notch, "NOTCH", 10);

        /// <summary>
        /// A new GUID-named folder per test instance, so file checks don't see other tests' output.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>
        /// Adds a DIMPLE at 1.0 beside the notches; it is not the checked command and must not join
        /// any run.
        /// </summary>
        private static CNCElement Member(string sortMark, params double[] notchCentres)
        {
            var member = new CNCElement(CncModel.NewMember(CncModel.NewDocument("Alpha", "P-7"), sortMark));
            member.RawCommandsAndDistances = notchCentres.Select(x => Tuple.Create(x, "NOTCH"))
                .Concat(new[] { Tuple.Create(1.0, "DIMPLE") }).ToList();
            return member;
        }

        [Fact]
        public void Touching_or_overlapping_notches_join_into_one_run()
        {
            var warnings = new ExportWarnings(new CNCElementCollection(new[] { Notch }));

            // Centres 5, 12, 20 and 31 span 0–10, 7–17, 15–25 and 26–36; the first three overlap
            // into 0–25, while 26–36 starts after a gap of 1 and stays apart.
            var runs = warnings.GetContinousCommandWidths(Notch, Member("A1", 31, 12, 5, 20));

            Assert.Equal(new[] { (0.0, 25.0), (26.0, 36.0) }.Select(x => x.ToString()),
                runs.Select(x => (x.Range.Start, x.Range.End).ToString()));
        }

        [Fact]
        public void Member_without_commands_has_no_runs()
        {
            var warnings = new ExportWarnings(new CNCElementCollection(new[] { Notch }));
            var member = Member("A1");
            member.RawCommandsAndDistances = null;

            Assert.Empty(warnings.GetContinousCommandWidths(Notch, member));
            // A null command list and a null member both give no runs rather than an exception.
            Assert.Empty(warnings.GetContinousCommandWidths(Notch, null));
        }

        [Fact]
        public void Warning_file_lists_members_whose_run_reaches_the_limit()
        {
            var exportFile = Path.Combine(folder, "job.nc");
            var warnings = new ExportWarnings(new CNCElementCollection(new[] { Notch }));

            // With limit 20, LONG spans 0–10 and 10–20, one run of 20 that reaches the limit;
            // SHORT's runs are 10 long each.
            warnings.CheckWarnings(new List<CNCElement> { Member("LONG", 5, 15), Member("SHORT", 5, 40) }, 20, exportFile);

            // The warning file takes the export file's name with "-Warnings.txt" in place of the
            // extension.
            var lines = File.ReadAllLines(Path.Combine(folder, "job-Warnings.txt"));
            Assert.Contains("\"NOTCH\"", lines[0]);
            Assert.Contains("6096", lines[0]);
            // Only the member at the limit is listed, on the line after the header.
            Assert.Single(lines.Skip(1));
            Assert.StartsWith("LONG", lines[1]);
        }

        [Fact]
        public void No_warning_file_when_every_run_is_below_the_limit()
        {
            var warnings = new ExportWarnings(new CNCElementCollection(new[] { Notch }));

            warnings.CheckWarnings(new List<CNCElement> { Member("SHORT", 5, 40) }, 20, Path.Combine(folder, "job.nc"));

            // Nothing at the limit means no file is written at all.
            Assert.Empty(Directory.GetFiles(folder));
        }
    }
}
