using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.Enums;

namespace EltaTo.GeometryAnalyzer.Models
{
    /// <summary>
    /// What is known of a cut before it is parsed into a cut type: its kind, the side of the beam
    /// it is on, the faces it made and the element or elements that make it.
    /// </summary>
    public class CutInfo
    {
        public CutType Type { get; set; }
        public CutPosition Position { get; set; }
        public List<FaceInfo> CutFaces { get; set; } = new List<FaceInfo>();
        public FaceInfo MainFace { get; set; }
        /// <summary>
        /// The single element (detail) that makes the cut.
        /// </summary>
        public Element CuttingElement { get; set; }
        /// <summary>
        /// The elements that make the cut together, e.g. all nails of one nailing line.
        /// </summary>
        public List<Element> GeneratingElements { get; set; } = new List<Element>();

        /// <summary>
        /// The side across the beam: the two ends swap, and so do top and bottom, front and back.
        /// </summary>
        public static CutPosition GetOpositePosition(CutPosition position)
        {
            switch (position)
            {
                case CutPosition.Left: return CutPosition.Right;
                case CutPosition.Right: return CutPosition.Left;
                case CutPosition.Top: return CutPosition.Bottom;
                case CutPosition.Bottom: return CutPosition.Top;
                case CutPosition.Front: return CutPosition.Back;
                case CutPosition.Back: return CutPosition.Front;
                default: return position;
            }
        }

        /// <summary>
        /// The next long side to the left when turning around the beam axis looking from its
        /// start (top, back, bottom, front); the ends and None have no such side and stay.
        /// </summary>
        public static CutPosition GetLeftCutPosition(CutPosition position)
        {
            switch (position)
            {
                case CutPosition.Top: return CutPosition.Back;
                case CutPosition.Back: return CutPosition.Bottom;
                case CutPosition.Bottom: return CutPosition.Front;
                case CutPosition.Front: return CutPosition.Top;
                default: return position;
            }
        }
    }
}
