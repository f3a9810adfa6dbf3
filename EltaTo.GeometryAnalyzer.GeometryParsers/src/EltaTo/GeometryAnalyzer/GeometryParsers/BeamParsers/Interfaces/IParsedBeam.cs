using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.GeometryAnalyzer.ValueObjects;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// A beam whose geometry has been parsed: its element, bounding planes, location curve and the
    /// cuts and details found on it.
    /// </summary>
    public interface IParsedBeam : IParsedElement
    {
        Element E { get; }
        BoundingPlanes BP { get; }
        /// <summary>
        /// Location curve taken from the beam's solids, start at the beam's start.
        /// </summary>
        Curve LC_by_Solids { get; }
        /// <summary>
        /// Cuts found before parsing.
        /// </summary>
        List<CutInfo> InitialCutouts { get; }

        List<Element> DetailsOnStart();
        void DetailsOnStart(List<Element> details);
        List<Element> DetailsOnEnd();
        void DetailsOnEnd(List<Element> details);
        /// <summary>
        /// Stores the detail elements that make cuts on the beam.
        /// </summary>
        void DetailsOnBeam(List<Element> details);

        /// <summary>
        /// Elements whose location point lies inside the beam's bounding planes.
        /// </summary>
        List<Element> FindElementsByLocationPointInsideBoundary();
        /// <summary>
        /// True for an element with no host that lies inside the beam's bounding planes.
        /// </summary>
        bool IsWithoutHostAndInsideBounding(Element element);
        /// <summary>
        /// True for a CNC command connector lying inside the beam's bounding planes.
        /// </summary>
        bool IsCncCommandConnectorAndInsideBoundings(Element element);
    }
}
