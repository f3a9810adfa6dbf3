/*
 * Tests the CNC export and marking configurations. It checks their defaults, how a member's CNC
 * name is built from naming items, and how a sheathing nesting stock file is read and converted to
 * feet in two locales. It also covers the export problem log, and the saving and upgrading of
 * marking and export configurations. Tests that save files write them to temporary paths, and the
 * locale test puts back the thread culture it changed.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportReport;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    public class CncExportConfigurationTests
    {
        [Fact]
        public void ANewExportConfigurationNamesEachLayersElementsByItsMarkOrMaterial()
        {
            // InitNew gives one item per host layer type with a default naming source; Panel is
            // left without one.
            var naming = ElementIdNameConfig.InitNew();

            Assert.Equal(ElementIdNameType.CNCMark, naming.GetIdNameType(HostNamingLayerType.MainFrame));
            Assert.Equal(ElementIdNameType.CNCMark, naming.GetIdNameType(HostNamingLayerType.SecondaryFrame));
            Assert.Equal(ElementIdNameType.FMSortMark, naming.GetIdNameType(HostNamingLayerType.Sheeting));
            Assert.Equal(ElementIdNameType.MaterialName, naming.GetIdNameType(HostNamingLayerType.Membrane));
            Assert.Equal(ElementIdNameType.None, naming.GetIdNameType(HostNamingLayerType.Panel));
            Assert.Equal("Main Frame", naming.ConfigItems[0].LayerTypeCaption);
        }

        [Fact]
        public void NailersAreMarkedOnTheSidesTheirLayerRunsAlongAtTheirNumberedPositions()
        {
            // Item 0 is the vertical nailer layer and item 1 the horizontal one. Each offers Both
            // first, followed by its own pair of sides.
            var marking = NailersMarkingConfig.InitNew();
            var vertical = marking.ConfigItems[0];
            var horizontal = marking.ConfigItems[1];

            Assert.Equal(new[] { "1", "2" }, new[] { vertical.MarkingLayerTypePosition, horizontal.MarkingLayerTypePosition });
            Assert.True(vertical.Perform && horizontal.Perform);
            Assert.Equal(1121, vertical.ControlCode);
            Assert.Equal(new[] { NailerMarkingSide.Both, NailerMarkingSide.Left, NailerMarkingSide.Right }, vertical.AvailableMarkingSides.ToArray());
            Assert.Equal(new[] { NailerMarkingSide.Both, NailerMarkingSide.Bottom, NailerMarkingSide.Top }, horizontal.AvailableMarkingSides.ToArray());
            Assert.Equal("-", ((MarkingLayerType)7).GetPossition());
        }
    

        [Fact]
        public void AMembersCncNameIsPutTogetherFromItsRuleWithTheIdStandingInForAMissingProjectNumber()
        {
            var doc = new Document();
            doc.ProjectInformation.get_Parameter(BuiltInParameter.PROJECT_NAME).Set("Hillside");
            var stud = new Element(doc);
            stud.AddParameter(new InternalDefinition("FM SortMark", SpecTypeId.String.Text), StorageType.String).Set("12");
#pragma warning disable CS0618
            // Rule items are joined in list order, each with its prefix or suffix.
            var rule = new NamingRule
            {
                RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>
                {
                    new ProjectNameNI { Suffix = "_" }, new FmSortMarkNI { Prefix = "S-" }, new ProjectNumberNI { Prefix = "/" }
                })
            };
#pragma warning restore CS0618

            // The document has no project number, so the element id follows the "/" prefix:
            // "Hillside" + "_" + "S-12" + "/" + id.
            Assert.Equal("Hillside_S-12/" + stud.Id, rule.GenerateName(stud));
            // IsValueEmpty still reports the project number as empty, even though the name uses
            // the id in its place.
            Assert.True(new ProjectNumberNI().IsValueEmpty(stud));
            Assert.False(new FmSortMarkNI().IsValueEmpty(stud));
        }

        [Fact]
        public void ASheathingNestingStockFileGivesItsPanelsAndTrimmingsInFeetAndSkipsBadRows()
        {
            var path = Path.GetTempFileName();
            // The file has a panel section and a trimming section split by an empty line. The row
            // whose sequence is "x" is one the reader skips.
            File.WriteAllLines(path, new[]
            {
                "Sequence, Material Type, Material ID, Annotation, Length, Height, Width, Stock Trimming Index, Part Trimming Index",
                "1, OSB, M-12, Wall, 2438.4, 1219.2, 12, , 1",
                "x, OSB, M-12, Wall, 1, 1, 1, , ",
                "",
                "INDEX, LS DESIGNATION, LS TOOL ID, LS EXTENSION, RS DESIGNATION, RS TOOL ID, RS EXTENSION",
                "1, Tongue, 7, 6.096, Groove, 8, -3.048"
            });

            var stock = SheathingNestingStock.CreateFromFile(path);

            var panel = Assert.Single(stock.StockEntries);
            // Millimetres become feet: 2438.4 / 304.8 = 8 and 1219.2 / 304.8 = 4. Rounding to 6
            // places absorbs floating error.
            Assert.Equal(new[] { 8.0, 4.0 }, new[] { panel.Length, panel.Height }.Select(x => System.Math.Round(x, 6)));
            // An empty stock trimming index column reads as null, not 0.
            Assert.Null(panel.StockTrimmingIdex);
            Assert.Equal(1, panel.PartTrimmingIndex);
            var trimming = Assert.Single(stock.TongueGrooveEntries);
            // Trimming extensions are converted too: 6.096 / 304.8 = 0.02 and -3.048 / 304.8 =
            // -0.01.
            Assert.Equal(("Tongue", 7u, 0.02, -0.01), (trimming.LsDesignation, trimming.LsToolId, System.Math.Round(trimming.LsExtension, 6), System.Math.Round(trimming.RsExtension, 6)));

            // Cut down to the header, the good row and the bad row, with no trimming section, the
            // file gives null rather than a partial stock.
            File.WriteAllLines(path, File.ReadAllLines(path).Take(3));
            Assert.Null(SheathingNestingStock.CreateFromFile(path));
        }

        [Fact]
        public void AStockFileReadsItsSizesInMillimetresWhereTheLocaleWritesADecimalComma()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, so rerunning the file test under it checks that
            // the period-decimal sizes are still read correctly.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                ASheathingNestingStockFileGivesItsPanelsAndTrimmingsInFeetAndSkipsBadRows();
            }
            finally
            {
                // The culture belongs to the thread, so it is restored even if the test fails, to
                // keep later tests on that thread unaffected.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AMemberThatCannotBeExportedIsReportedUnderItsFrameByNameAndId()
        {
            var doc = new Document();
            var frame = new Element(doc) { Name = "Wall 1" };
            frame.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).Set("W-3");
            var member = new Element(doc) { Name = "Stud" };
            // Init comes before logging so that LogItems holds only the entry added here.
            FrameCncExportLogger.Init();

            FrameCncExportLogger.Log(new CncExportLogItem(frame, member));

            var item = Assert.Single(FrameCncExportLogger.LogItems);
            // The member is shown by its name and id, and the frame by its mark and id.
            Assert.Equal("Stud, Id - " + member.Id, item.FamilyAndTypeName);
            Assert.Equal(member.Id.Value, item.ElementIdInteger);
            Assert.Equal(". Mark - W-3. Id - " + frame.Id, item.ParentCategoryAndId);
            Assert.Same(member, item.GetProblematicElement());
        }

        [Fact]
        public void AMarkingConfigurationIsSavedUnderItsNameAndAnOlderOneGetsTheRulesItLacked()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var config = new MarkingConfigVM { ConfigurationName = "Walls" };
            config.PlatesMarkingRules.ModuleMarkNamingRule = null;
            var plateNaming = config.PlatesMarkingRules.CommonNamingRule.RuleItems;
            plateNaming.Clear();
            plateNaming.Add(new CNCPartNameNI());
            plateNaming.Add(new FmSortMarkNI());
            config.StudsMarkingRules.CommonNamingRule.PrintMembersPositions = false;
            // Persist creates the folder and saves the file as "<ConfigurationName>.xml", which is
            // the path read back below.
            config.Persist("", dir);

            MarkingConfigVM read;
            using (var stream = File.OpenRead(Path.Combine(dir, "Walls.xml")))
                read = (MarkingConfigVM)new XmlSerializer(typeof(MarkingConfigVM)).Deserialize(stream);
            // The read copy is upgraded just as an older saved one would be: the removed module
            // rule is restored and FmSortMarkNI is moved ahead of CNCPartNameNI.
            read.AddMissingConfigItems();

            Assert.NotNull(read.PlatesMarkingRules.ModuleMarkNamingRule);
            Assert.Equal(new[] { typeof(FmSortMarkNI), typeof(CNCPartNameNI) }, read.PlatesMarkingRules.CommonNamingRule.RuleItems.Select(x => x.GetType()));
            Assert.True(read.MarkPositionMembers(CNCElementType.Wall));
            // Studs report false because their common rule had PrintMembersPositions turned off
            // before saving.
            Assert.False(read.MarkPositionMembers(CNCElementType.Stud));
            Assert.True(read.MarkFramingMember(CNCElementType.Stud));
            // For the cast value 9, MarkFramingMember gives false.
            Assert.False(read.MarkFramingMember((CNCElementType)9));
        }

        [Fact]
        public void AnExportConfigurationThatCannotBeWrittenIsNotReportedAsSaved()
        {
            var config = new AdvancedConfigVM { ConfigurationName = "Walls" };
            var notAFolder = Path.GetTempFileName();
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                // A path that is an existing file cannot serve as the folder, so Persist returns
                // false instead of throwing. A new folder path is created and the save succeeds.
                Assert.False(config.Persist("", notAFolder));
                Assert.True(config.Persist("", dir));
                Assert.True(File.Exists(Path.Combine(dir, "Walls.xml")));
            }
            finally
            {
                File.Delete(notAFolder);
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AMarkingConfigurationWithItsPartNameFirstKeepsEveryNamingItemWhenUpgraded()
        {
            var config = new MarkingConfigVM();
            var plateNaming = config.PlatesMarkingRules.CommonNamingRule.RuleItems;
            plateNaming.Clear();
            plateNaming.Add(new CNCPartNameNI());
            plateNaming.Add(new FmSortMarkNI());
            plateNaming.Add(new ProjectNumberNI());
            config.StudsMarkingRules.CommonNamingRule.RuleItems.Clear();
            config.StudsMarkingRules.CommonNamingRule.RuleItems.Add(new CNCPartNameNI());
            config.StudsMarkingRules.ModuleMarkNamingRule = null;

            // The plate items get FmSortMarkNI moved before CNCPartNameNI while ProjectNumberNI
            // stays last. The stud rule, which holds only CNCPartNameNI, gains nothing, and its
            // cleared module rule is restored.
            config.AddMissingConfigItems();

            Assert.Equal(new[] { typeof(FmSortMarkNI), typeof(CNCPartNameNI), typeof(ProjectNumberNI) }, config.PlatesMarkingRules.CommonNamingRule.RuleItems.Select(x => x.GetType()));
            Assert.IsType<CNCPartNameNI>(Assert.Single(config.StudsMarkingRules.CommonNamingRule.RuleItems));
            Assert.NotNull(config.StudsMarkingRules.ModuleMarkNamingRule);
        }
    }
}
