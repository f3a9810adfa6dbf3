/*
 * Tests the numbering and sort marking of framing members. Members are numbered left to right,
 * then bottom to top, from a given start number, and an opening's kings are numbered one after the
 * other. An opening's numbering passes its counter back by reference even when it fails part way.
 * The file also checks SortMarkByXml with and without elements, which steps of a numbering setup
 * belong to framing or to connections, and the volumes written on a family's nested members.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using EltaTo.ElementUtils;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    public class NumberingTests
    {
        /// <summary>
        /// The member's position for ordering comes from the bound line set as its location.
        /// </summary>
        private static FamilyInstance Member(Document doc, XYZ start, XYZ end)
        {
            return new FamilyInstance(doc) { Location = new LocationCurve(Line.CreateBound(start, end)) };
        }

        /// <summary>
        /// Left is along Y and up is along Z. The left stud and the top plate both start at y = 2,
        /// so the bottom one (the stud at z = 0) comes first, and the right stud at y = 6 comes
        /// last. Numbers count from the start value 4.
        /// </summary>
        [Fact]
        public void AFramesMembersAreNumberedFromLeftToRightThenFromBottomToTop()
        {
            var doc = new Document();
            var rightStud = Member(doc, new XYZ(0, 6, 0), new XYZ(0, 6, 8));
            var topPlate = Member(doc, new XYZ(0, 2, 8), new XYZ(0, 10, 8));
            var leftStud = Member(doc, new XYZ(0, 2, 0), new XYZ(0, 2, 8));
            // Has no location, and the expected result leaves it out.
            var unplaced = new FamilyInstance(doc);

            var numbered = new NumberByLeftThenByTop(XYZ.BasisY, XYZ.BasisZ)
                .NumberElements(new Element[] { rightStud, topPlate, unplaced, leftStud }, 4).ToList();

            Assert.Equal(new[] { leftStud.Id, topPlate.Id, rightStud.Id }, numbered.Select(x => x.Element.Id));
            Assert.Equal(new[] { "4", "5", "6" }, numbered.Select(x => x.Number));
            Assert.Equal(new[] { 4, 5, 6 }, numbered.Select(x => x.NumberInt));
        }

        [Fact]
        public void AnOpeningsKingsTakeNumbersOneAfterTheOtherAndNoNumberIsSkipped()
        {
            var doc = new Document();
            // Six vertical members at x = 0, 2, 3, 6, 7, 9, with the kings at x = 2 (left) and x =
            // 7 (right).
            var members = new[] { 0.0, 2, 3, 6, 7, 9 }.Select(x => Member(doc, new XYZ(x, 0, 0), new XYZ(x, 0, 8))).ToList();
            VerticalFrameSegment King(FamilyInstance beam)
            {
                var segment = new VerticalFrameSegment();
                segment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(beam));
                return segment;
            }
            var opening = new FrameOpening { KingStudsManager = new KingStudManager() };
            opening.KingStudsManager.LeftStuds.Segments.Add(King(members[1]));
            opening.KingStudsManager.RightStuds.Segments.Add(King(members[4]));
            // The collection initializer adds the opening to the frame's FrameOpenings.
            var frame = new TotalFrame { FrameOpenings = { opening } };

            var numbered = new NumberByLeftThenByTopSpecialCaseKings(frame, doc, XYZ.BasisX, XYZ.BasisZ).NumberElements(members, 1).ToList();

            // The right king at x = 7 takes 3 right after the left king's 2. The members between
            // them shift to 4 and 5, and x = 9 gets 6.
            Assert.Equal(new[] { 1, 2, 4, 5, 3, 6 }, members.Select(m => numbered.Single(n => n.Element.Id == m.Id).NumberInt));
        }

        [Fact]
        public void AnOpeningWhoseMembersUnderTheSillFailToNumberPartWayStillHandsOnTheNumbersItUsed()
        {
            var doc = new Document();
            // The sill lies at z = 3 from x = 2 to 6, and two cripple studs stand under it at x =
            // 3 and x = 5.
            var sill = Member(doc, new XYZ(2, 0, 3), new XYZ(6, 0, 3));
            var opening = new FrameOpening { OpeningSill = new OpeningSill(), BottomCrippleStudsManager = new CrippleStudManager() };
            opening.OpeningSill.BottomSegment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(sill));
            foreach (var x in new[] { 3.0, 5.0 })
            {
                var cripple = new VerticalFrameSegment();
                cripple.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(Member(doc, new XYZ(x, 0, 0), new XYZ(x, 0, 3))));
                opening.BottomCrippleStudsManager.LeftStuds.Segments.Add(cripple);
            }
            // The frame's numberer has not gathered the frame's horizontals, so joining the first cripple's fails.
            var frameNumberer = new OrcaFrameAssemblySequenceNumbering(new TotalFrame { FrameOpenings = { opening } }, doc, XYZ.BasisX, XYZ.BasisZ);
            // Passed by ref so the opening can hand back the next free number.
            int next = 1;

            var numbered = new OrcaFrameOpeningSequenceNumbering(opening, doc,
                EltaTo.GeometryAnalyzer.ValueObjects.FrameVectorBase.Create(XYZ.BasisY, XYZ.BasisX, XYZ.BasisZ), frameNumberer).NumberOpening(ref next);

            // The two numbers used are kept, and the counter moves on to 3, so later numbering
            // does not reuse them.
            Assert.Equal(new[] { 1, 2 }, numbered.Select(x => x.NumberInt));
            Assert.Equal(3, next);
        }

        [Fact]
        public void SortMarkingWithNoElementsGivenReportsAFailure()
        {
            // Given only a file list and no elements, the sort marking returns Result.Failed.
            Assert.Equal(Result.Failed, SortMarkHellper.SortMarkByXml(new Document(), new List<string> { "Sort Mark.xml" }));
        }

        [Fact]
        public void ANumberingSetupsStepsApplyEitherToTheFramingOrToTheConnections()
        {
            Assert.True(SortAndNumberingType.SortStrFramingById.IsStrFramingRelated());
            Assert.True(SortAndNumberingType.SortStrFramingByAssemblyName.IsStrFramingRelated());
            Assert.True(SortAndNumberingType.SortStructuralFramingFromStartToEnd.IsStrFramingRelated());
            Assert.True(SortAndNumberingType.SortStrConnectionsByMark.IsStrConnectionsRelated());
            Assert.True(SortAndNumberingType.WritePossitionForCncMark.IsStrConnectionsRelated());
            // WritePossitionForCncMark belongs to connections only, not to framing.
            Assert.False(SortAndNumberingType.WritePossitionForCncMark.IsStrFramingRelated());
        }

        [Fact]
        public void SortMarkingAFramesMembersGivesEqualMembersOneMarkNumberedInTheSortOrder()
        {
            var doc = new Document();
            // Sets the active UI document before marking runs.
            new UIApplication(doc.Application).ActiveUIDocument = new UIDocument(doc);
            var sortMark = new ExternalDefinition("Sort Mark", SpecTypeId.String.Text, System.Guid.NewGuid());
            var member = new ExternalDefinition("Member", SpecTypeId.String.Text, System.Guid.NewGuid());
            // Members at x = 5, 1, 3, 7 are Stud, Plate, Stud, Stud. Sorted by X, the plate at x =
            // 1 comes first and gets F-1. The three studs share the Member value "Stud", so they
            // get the single mark F-2.
            var x = new[] { 5.0, 1.0, 3.0, 7.0 };
            var elements = new[] { "Stud", "Plate", "Stud", "Stud" }.Select((kind, i) =>
            {
                var element = Member(doc, new XYZ(x[i], 0, 0), new XYZ(x[i], 0, 8));
                element.AddParameter(sortMark, StorageType.String);
                element.AddParameter(member, StorageType.String).Set(kind);
                return element;
            }).ToList();

            var config = new SMConfig();
            config.ParamsSortBy.Add(config.PredefinedParameters.ParameterPositionX);
            config.ParamsNumberBy.Add(new SMParameter(SpecTypeId.String.Text, SMParameter.ParameterType.Parameter,
                SMParameter.ParameterSource.InstanceShared, SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String, "Member", "Member", true));
            config.Mark.Add(new SMMarkPart { Parameter = config.PredefinedParameters.ParameterSortMarkNumber, Prefix = "F-", StartNr = 1 });
            // SortMarkByXml is given this path, not stored, so the test relies on it mapping the
            // path to the same file that GetFileName(path, false) returns here.
            var path = Path.Combine(Path.GetTempPath(), "sortmark", "PelreLia.Revit.BID.SortMark.Config.SMConfig-Framing-Sort Mark-test.xml");
            var stored = ApplicationData.GetFileName(path, false);
            using (var stream = File.Create(stored))
            {
                new XmlSerializer(typeof(SMConfig)).Serialize(stream, config);
            }

            SortMarkHellper.SortMarkByXml(doc, new List<string> { path }, elements.Cast<Element>().ToList());
            // The written file is removed once marking has run.
            File.Delete(stored);

            Assert.Equal(new[] { "F-2", "F-1", "F-2", "F-2" }, elements.Select(e => e.LookupParameter("Sort Mark").AsString()));
        }

        [Fact]
        public void EachNestedMemberOfAFamilyGetsItsOwnVolumeAndTheFamilyTheirSum()
        {
            var doc = new Document();
            var host = new FamilyInstance(doc);
            var volume = new InternalDefinition("Framing Member Volume", SpecTypeId.Volume);
            // Three nested members of lengths 1, 2 and 3 under one host, each with a volume
            // parameter.
            var members = new[] { 1.0, 2.0, 3.0 }.Select(length =>
            {
                var member = Member(doc, XYZ.Zero, new XYZ(length, 0, 0));
                member.SuperComponent = host;
                member.AddParameter(volume, StorageType.Double);
                return member;
            }).ToList();

            var total = FrameMarker.CalculateStudVolumeSubComponents(host.GetSubComponentsAsElementSet());

            // The volumes written here equal the lengths, so the host's total is 1 + 2 + 3 = 6.
            Assert.Equal(6, total, 6);
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, members.Select(m => System.Math.Round(m.LookupParameter("Framing Member Volume").AsDouble(), 6)));
        }
    }
}
