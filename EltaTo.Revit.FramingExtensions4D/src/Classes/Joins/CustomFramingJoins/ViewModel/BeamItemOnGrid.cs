/*
 * Holds the drawing and layout data for one beam item placed on the join grid: its shapes, size,
 * rotation flags, position, alignment and group membership. The two size getters swap width and
 * height when the item is turned 90 degrees.
 */
using System.Windows.Shapes;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class BeamItemOnGrid
    {
        public bool Rotate90 { get; set; }


        public bool Rotate180 { get; set; }

        public double Spacing { get; set; }

        public Polygon Poly { get; set; }
        public Ellipse Round { get; set; }

        public double Width { get; set; }
        public double Height { get; set; }

        public JoinItemPossition Position { get; set; }
        public JoinItemRotatedPositionType RotatedPosition { get; set; }

        public JoinItemAllignType AllignType { get; set; }

        /// <summary>
        /// Together with IndexInGroup, TotalCountInGroup and GroupSpacing, this places an item
        /// within the group identified by GroupUid.
        /// </summary>
        public JoinItemAllignType GroupAlignType { get; set; }
        public int IndexInGroup { get; set; }
        public int TotalCountInGroup { get; set; }
        public double GroupSpacing { get; set; }

        public string GroupUid { get; set; }


        public bool IsSelectedInUI { get; set; } = false;



        /// <summary>
        /// Rotate90 swaps the footprint, so Width 2 and Height 5 give 5 here and 2 from GetHeigth.
        /// Rotate180 does not change either size.
        /// </summary>
        public double GetWidth()
        {
            if (Rotate90)
                return Height;
            return Width;
        }

        public double GetHeigth()
        {
            if (Rotate90)
                return Width;
            return Height;
        }
    }
}
