using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Xunit;

namespace Program.Tests._017
{
    public class CncExportConfigurationTests
    {
        [Fact]
        public void ANewExportConfigurationNamesEachLayersElementsByItsMarkOrMaterial()
        {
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
            var rule = new NamingRule
            {
                RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>
                {
                    new ProjectNameNI { Suffix = "_" }, new FmSortMarkNI { Prefix = "S-" }, new ProjectNumberNI { Prefix = "/" }
                })
            };
#pragma warning restore CS0618

            Assert.Equal("Hillside_S-12/" + stud.Id, rule.GenerateName(stud));
            Assert.True(new ProjectNumberNI().IsValueEmpty(stud));
            Assert.False(new FmSortMarkNI().IsValueEmpty(stud));
        }
    }
}
