/*
 * Tests check that ScheduleInfo.PersistOn stores a configuration key on a schedule, and that
 * GetScheduleByExtendedDataScheduleInfo finds the schedule that holds a given key, or returns
 * null.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Migrate2013.Schedules;
using Xunit;

namespace Program.Tests.RevitExtentions
{
    public class ScheduleInfoTests
    {
        [Fact]
        public void AScheduleIsFoundAgainByTheConfigurationKeptOnIt()
        {
            var doc = new Document();
            var first = new ViewSchedule(doc);
            var second = new ViewSchedule(doc);

            new ScheduleInfo("cfg-walls").PersistOn(second);
            new ScheduleInfo("cfg-doors").PersistOn(first);
            // A second key on the same schedule replaces the first, so "cfg-doors" is no longer
            // found.
            new ScheduleInfo("cfg-doors-2").PersistOn(first);

            Assert.Same(second, ScheduleInfoDataPersistance.GetScheduleByExtendedDataScheduleInfo(doc, "cfg-walls"));
            Assert.Same(first, ScheduleInfoDataPersistance.GetScheduleByExtendedDataScheduleInfo(doc, "cfg-doors-2"));
            // "cfg-doors" does not match the stored "cfg-doors-2", so keys must match exactly, not
            // by prefix.
            Assert.Null(ScheduleInfoDataPersistance.GetScheduleByExtendedDataScheduleInfo(doc, "cfg-doors"));
            Assert.Null(ScheduleInfoDataPersistance.GetScheduleByExtendedDataScheduleInfo(doc, "none"));
        }
    }
}
