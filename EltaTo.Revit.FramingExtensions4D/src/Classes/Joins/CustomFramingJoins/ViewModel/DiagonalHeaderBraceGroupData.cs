/*
 * Plain holder of two numeric offsets for a diagonal header brace group.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class DiagonalHeaderBraceGroupData
    {
        public double Offset { get; set; }
        public double SupportOffset { get; set; }
    }
}
