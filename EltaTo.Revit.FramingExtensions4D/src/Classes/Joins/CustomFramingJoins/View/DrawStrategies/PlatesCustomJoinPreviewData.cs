/*
 * Supplies preview geometry for plate joins, where the extent of the horizontal wall depends on
 * the stud type. SetPoints fixes the offsets and then calls SetWallPoints, which lays out the wall
 * relative to WidthOffset. The side anchor points are derived from CanvasTopLeft with a
 * joining-wall width of zero.
 */
using System.Windows;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using Point = System.Windows.Point;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies
{
    public class PlatesCustomJoinPreviewData : CustomJoinPreviewData
    {
        public PlatesCustomJoinPreviewData(CustomJoinTypeIdentity jointType) : base(jointType)
        {
        }

        protected override void SetPoints()
        {
            _joiningWallWidth = 0;
            WidthOffset = 500;
            HeightOffset = 25;

            // Top studs move the wall's reference X from 500 to 900, which also moves
            // CanvasTopLeft and the vertical wall line.
            if (_identity.StudType == StudType.TopStud)
            {
                WidthOffset = 900;
            }

            CanvasTopLeft = new Point((WidthOffset), HeightOffset);
            CanvasTopLeft = new Point((WidthOffset) + _joiningWallWidth, HeightOffset);

            SetWallPoints();

            TextPoint = new Point(HorizontalWallSide1Start.X + 20, HorizontalWallSide1Start.Y - 90);
            // Only this later TextPoint is kept; with VerticalWallSide2End at the origin it
            // becomes (100, -100).
            TextPoint = new Point(VerticalWallSide2End.X + 100, VerticalWallSide2End.Y - 100);

            _externalSide1TopLeft = new Point(CanvasTopLeft.X - _width, CanvasTopLeft.Y);

            _externalSide2TopLeft = new Point(CanvasTopLeft.X, CanvasTopLeft.Y);

            _internalSide1TopLeft = CanvasTopLeft;
            _internalSide2TopLeft = new Point(CanvasTopLeft.X + _joiningWallWidth - _width, CanvasTopLeft.Y);


            _side1CenterTopLeft = new Point(CanvasTopLeft.X - _width / 2, CanvasTopLeft.Y);
            _side2CenterTopLeft = new Point(CanvasTopLeft.X + _joiningWallWidth - _width / 2, CanvasTopLeft.Y);

            _centerTopLeft = new Point(CanvasTopLeft.X - _width / 2, CanvasTopLeft.Y);
        }

        protected override void SetWallPoints()
        {
            // The wall runs up to or away from X = WidthOffset depending on the stud type. Bottom
            // pads span 0 to 500, top covers span -5000 to 500, and any other type spans
            // WidthOffset to 5000, so a top stud gives 900 to 5000.
            if (_identity.StudType == StudType.BottomPad)
            {
                HorizontalWallSide1Start = new Point(0, HeightOffset);
                HorizontalWallSide1End = new Point(WidthOffset, HeightOffset);
            }

            else if (_identity.StudType == StudType.TopCover)
            {
                HorizontalWallSide1End = new Point(WidthOffset, HeightOffset);
                HorizontalWallSide1Start = new Point(-5000, HeightOffset);
            }
            else
            {
                HorizontalWallSide1Start = new Point(WidthOffset, HeightOffset);
                HorizontalWallSide1End = new Point(5000, HeightOffset);
            }
            // Side 2 repeats side 1's span _wallWidth lower; side 1 sits at Y = 25, the
            // HeightOffset set above.
            HorizontalWallSide2Start = new Point(HorizontalWallSide1Start.X, (HorizontalWallSide1Start.Y + _wallWidth));
            HorizontalWallSide2End = new Point(HorizontalWallSide1End.X, (HorizontalWallSide1End.Y + _wallWidth));
            HorizontalWallSide2StartVirtual = HorizontalWallSide2Start;

            VerticalWallSide2Start = new Point(0, 0);
            VerticalWallSide2End = new Point(0, 0);


            // A single vertical line at X = WidthOffset runs from Y = -1000 to 9000, while side 2
            // stays at the origin.
            VerticalWallSide1Start = new Point(WidthOffset, (-1000));
            VerticalWallSide1End = new Point(VerticalWallSide1Start.X, VerticalWallSide1Start.Y + 10000);
        }
    }
}
