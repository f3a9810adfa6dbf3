using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// The six directions of an object seen from its front.
    /// </summary>
    public class PositionVectors
    {
        public XYZ Left { get; set; }

        public XYZ Right { get; set; }

        public XYZ Bottom { get; set; }

        public XYZ Top { get; set; }

        public XYZ Back { get; set; }

        public XYZ Front { get; set; }

        /// <summary>
        /// The normal: the direction the front faces.
        /// </summary>
        public XYZ N => Front;
    }
}
