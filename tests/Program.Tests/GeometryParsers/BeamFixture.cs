/*
 * Implements IParsedBeam by hand with fixed geometry, so the cut collectors can run without
 * parsing a beam. The beam runs from x 0 to 10 with a half-size of 0.25, and its location curve
 * lies on the same axis. Details found at the start, at the end and on the beam are kept in plain
 * lists. Detail creates family instances in the same Doc that carry the BVX command parameter,
 * with host, super component, position and facing set as a test needs. Tests read InitialCutouts,
 * DetailsStored and DetailsOnStart/DetailsOnEnd after a collector has run.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.GeometryAnalyzer.ValueObjects;

namespace Program.Tests.GeometryParsers
{
    /// <summary>
    /// A parsed beam along X from (0,0,0) to (10,0,0), 0.5 wide and high, and its details.
    /// </summary>
    internal class BeamFixture : IParsedBeam
    {
        public readonly Document Doc = new Document();
        /// <summary>
        /// The setters replace these lists outright. The getters return copies, so a test sees a
        /// snapshot.
        /// </summary>
        private List<Element> _start = new List<Element>();
        private List<Element> _end = new List<Element>();

        public BeamFixture(bool beamIsFamilyInstance = true)
        {
            // A FamilyInstance is the default. A Wall exercises the path for a beam that is not a
            // family instance. The category is structural framing either way.
            E = beamIsFamilyInstance ? new FamilyInstance(Doc) : new Wall(Doc);
            E.Category = new Category(BuiltInCategory.OST_StructuralFraming, "Structural Framing", CategoryType.Model);
        }

        public Element E { get; }
        /// <summary>
        /// Each normal points outward: Left at x = 0 faces -X, Right at x = 10 faces +X, Top and
        /// Bottom sit at z = ±0.25, and Front and Back at y = ∓0.25.
        /// </summary>
        public BoundingPlanes BP { get; } = new BoundingPlanes()
        {
            Left = Plane.CreateByNormalAndOrigin(XYZ.BasisX.Negate(), XYZ.Zero),
            Right = Plane.CreateByNormalAndOrigin(XYZ.BasisX, new XYZ(10, 0, 0)),
            Top = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, 0.25)),
            Bottom = Plane.CreateByNormalAndOrigin(XYZ.BasisZ.Negate(), new XYZ(0, 0, -0.25)),
            Front = Plane.CreateByNormalAndOrigin(XYZ.BasisY.Negate(), new XYZ(0, -0.25, 0)),
            Back = Plane.CreateByNormalAndOrigin(XYZ.BasisY, new XYZ(0, 0.25, 0)),
        };
        /// <summary>
        /// Settable so that a test can set it to null and check the path with no location curve.
        /// </summary>
        public Curve LC_by_Solids { get; set; } = Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0));
        public List<CutInfo> InitialCutouts { get; } = new List<CutInfo>();
        /// <summary>
        /// Stays null until DetailsOnBeam is called, so a test can tell "never stored" apart from
        /// "stored empty".
        /// </summary>
        public List<Element> DetailsStored { get; private set; }

        public List<Element> DetailsOnStart() => new List<Element>(_start);
        public void DetailsOnStart(List<Element> details) => _start = details;
        public List<Element> DetailsOnEnd() => new List<Element>(_end);
        public void DetailsOnEnd(List<Element> details) => _end = details;
        public void DetailsOnBeam(List<Element> details) => DetailsStored = details;
        /// <summary>
        /// These three return empty or false, so only host, super-component and cut relations bring
        /// details to the beam.
        /// </summary>
        public List<Element> FindElementsByLocationPointInsideBoundary() => new List<Element>();
        public bool IsWithoutHostAndInsideBounding(Element element) => false;
        public bool IsCncCommandConnectorAndInsideBoundings(Element element) => false;

        /// <summary>
        /// Gives the element its BVX command (text parameter "CNC Command BVX").
        /// </summary>
        public static void CommandParameter(Element e, string command) =>
            e.AddParameter(new InternalDefinition("CNC Command BVX", new ForgeTypeId()), StorageType.String).Set(command);

        /// <summary>
        /// A detail family instance whose BVX command is command, placed at x along the beam.
        /// </summary>
        public FamilyInstance Detail(string command, Element host = null, Element superComponent = null, double x = 5, XYZ facing = null)
        {
            // The point lies on the beam's axis at x; the default of 5 is mid-span. The facing
            // defaults to +Z.
            var fi = new FamilyInstance(Doc)
            {
                Host = host,
                SuperComponent = superComponent,
                Location = new LocationPoint(new XYZ(x, 0, 0)),
                FacingOrientation = facing ?? XYZ.BasisZ
            };
            CommandParameter(fi, command);
            return fi;
        }
    }
}
