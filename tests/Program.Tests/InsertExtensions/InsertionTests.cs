/*
 * Checks what PointDetailInsertion.SetInsertedDetail writes once a detail is placed at the end of
 * a 10 ft beam. The detail gets integer side and end flags, length offsets and a rotation from the
 * rule. Its "#Host#Width" value of 0.3 ends up in the host's EndWidth. Insert sets the rule's
 * offsets and rotation, gives the end index through HostConnectionEndData, and checks that the
 * insertion records the detail and the host's id.
 */
using System;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.InsertExtensions.Insertion;
using Xunit;
using static Program.Tests.InsertExtensions.FramingModel;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace Program.Tests.InsertExtensions
{
    /// <summary>
    /// A detail inserted on a beam by a rule takes the rule's side, offsets and turn, the end it
    /// stands at, and hands its host-masked values to the host.
    /// </summary>
    public class InsertionTests
    {
        private readonly Document _doc = new Document();
        private readonly Element _host;
        private readonly FamilyInstance _detail;

        public InsertionTests()
        {
            _host = Beam(_doc, XYZ.Zero, new XYZ(10, 0, 0));
            Add(_host, "EndWidth", StorageType.Double);
            // The detail sits at the host's end (10,0,0), moved onto its +Y face at Y=0.25.
            _detail = new FamilyInstance(_doc) { Symbol = new FamilySymbol(_doc) { Name = "Plate" }, Location = new LocationPoint(new XYZ(10, 0.25, -0.5)) };
            foreach (var name in new[] { "Left", "Right", "Start", "End" })
                Add(_detail, name, StorageType.Integer);
            foreach (var name in new[] { "Start Offset", "End Offset", "Rotate" })
                Add(_detail, name, StorageType.Double);
            // Only the detail has this value, so the 0.3 the host reads later has to come from it.
            Add(_detail, "#Host#Width", StorageType.Double).Set(0.3);
        }

        private static Parameter Add(Element element, string name, StorageType storage) =>
            element.AddParameter(new InternalDefinition(name, storage == StorageType.Double ? SpecTypeId.Length : SpecTypeId.Int.Integer), storage);

        private int Flag(string name) => _detail.LookupParameter(name).AsInteger();

        /// <summary>
        /// An end index of -1, the default, is expected to leave both the Start and End flags at 0.
        /// </summary>
        private void Insert(Location ruleLocation, Location foundSide, int endIndex = -1)
        {
            var rule = new SDRule();
            rule.XAxis.Location = ruleLocation;
            rule.XAxis.StartOffset = 0.1;
            rule.XAxis.EndOffset = 0.2;
            // Given in degrees; it is checked in the detail's Rotate parameter as π/2 radians.
            rule.XAxis.StartLayoutRotate = 90;
            XYZ point = new XYZ(10, 0.25, -0.5);
            var insertion = new PointDetailInsertion(point, false)
            {
                HostConnectionEndData = new DetailsHostEndPointConnectionData { ConnectedEndIndexForWritingStartEnd = endIndex }
            };

            // The layout line starts at the point and runs along +Y; foundSide is the side the
            // detail was found on.
            insertion.SetInsertedDetail(_detail, Host(_host), rule, point, null, Line.CreateBound(point, point + XYZ.BasisY), null, foundSide);

            Assert.Same(_detail, insertion.Detail);
            Assert.Equal(_host.Id, insertion.HostElementId);
        }

        [Fact]
        public void ARuleOnBothSidesWritesTheSideFoundAndTheEndMet()
        {
            // End index 1 is expected to set End=1 and leave Start=0.
            Insert(Location.LeftAndRight, Location.Left, endIndex: 1);

            // A rule on both sides takes the side found, here Left.
            Assert.Equal((1, 0), (Flag("Left"), Flag("Right")));
            Assert.Equal((0, 1), (Flag("Start"), Flag("End")));
            Assert.Equal(0.1, _detail.LookupParameter("Start Offset").AsDouble(), 6);
            Assert.Equal(0.2, _detail.LookupParameter("End Offset").AsDouble(), 6);
            Assert.Equal(Math.PI / 2, _detail.LookupParameter("Rotate").AsDouble(), 6);
            Assert.Equal(0.3, _host.LookupParameter("EndWidth").AsDouble(), 6);
        }

        [Fact]
        public void ARuleOnOneSideKeepsItsSide()
        {
            // A Right rule stays Right even though the detail was found on the Left.
            Insert(Location.Right, Location.Left);

            Assert.Equal((0, 1), (Flag("Left"), Flag("Right")));
            Assert.Equal((0, 0), (Flag("Start"), Flag("End")));
        }
    }
}
