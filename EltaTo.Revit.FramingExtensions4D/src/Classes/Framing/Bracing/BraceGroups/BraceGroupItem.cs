/*
 * Marks a diagonal frame segment of a bracing group as horizontal or not, and passes all geometry
 * and placement data straight to the DiagonalFrameSegment base.
 */
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public class BraceGroupItem : DiagonalFrameSegment
    {
        public bool IsHorizontal { get; set; }

        /// <summary>
        /// The empty constructor leaves IsHorizontal false and the base in its default state.
        /// </summary>
        public BraceGroupItem()
        {
        }

        public BraceGroupItem(Curve curve, int number, FrameSide side, BraceAddPossiton bracingPossition, bool buildInPlace) : base(curve, number, side, bracingPossition, buildInPlace)
        {
        }
    }
}
