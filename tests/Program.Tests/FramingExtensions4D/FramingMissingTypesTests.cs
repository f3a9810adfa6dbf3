using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes.FixTypes;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// The report of the types a configuration names that the project lacks, and their repair.
    /// </summary>
    public class FramingMissingTypesTests
    {
        [Fact]
        public void AMissingTypeIsReportedAsTheConfigurationNamedItAndOneChosenTypeReplacesItWhereverTheConfigurationUsesIt()
        {
            var doc = new Document();
            GLOBAL_SETTINGS.DocumentStatic = doc;
            var bracket = new FamilySymbol(doc) { Name = "AB 90", Family = new Family(doc) { Name = "Angle bracket" } };
            var configuration = new FrameDetailsConfiguration { ConfigurationName = "Nailing" };
            // Each type the project lacks is marked not found and reported against the
            // configuration, as the configuration's type check does.
            var report = new[]
            {
                (configuration.DetailsOnPlates, "Nail plate", "NP 60"), (configuration.DetailsOnStud, "Nail plate", "NP 60"),
                (configuration.HolesOnPlates, "Hole", "D20"),
            }.Select(x =>
            {
                x.Item1.TypeFamilyName = x.Item2;
                x.Item1.TypeName = x.Item3;
                x.Item1.TypeUID = "lost " + x.Item3;
                CheckTypeUtils.SetType(x.Item1, null);
                return new AssemblyErrorLogItemFraming { TypeInfo = x.Item1, FramingUid = configuration.GUID };
            }).ToList();
            Assert.Equal(new[] { "Nail plate: NP 60", "Nail plate: NP 60", "Hole: D20" }, report.Select(x => x.Name));

            new MissingItemVM(report[0], report[0].Name, "-1", new[] { report[1] }, null, null).CurrentItem = bracket.UniqueId;

            Assert.Equal(new[] { "AB 90", "AB 90", "D20" },
                new[] { configuration.DetailsOnPlates.TypeName, configuration.DetailsOnStud.TypeName, configuration.HolesOnPlates.TypeName });
            Assert.Equal(bracket.UniqueId, report[1].NewTypeUID);
            Assert.Equal("Angle bracket", report[0].TypeFamilyName);
            // The report still names what was missing, by which other configurations are repaired.
            Assert.Equal("Nail plate: NP 60", report[0].Name);
            Assert.Equal("lost NP 60", report[0].TypeUID);
        }
    }
}
