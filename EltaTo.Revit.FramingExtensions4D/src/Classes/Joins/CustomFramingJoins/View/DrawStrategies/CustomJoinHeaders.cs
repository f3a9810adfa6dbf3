/*
 * Draws preview diagrams of custom framing joins on a WPF Canvas for header/sill joins and nogging
 * joins. Each CustomJoinChanged call clears the canvas, builds preview geometry from the join
 * identity, adds red "I" and "E" side labels, lets the base class draw the beams, and then draws
 * the wall outline on top. Finally it rotates, shifts and scales the whole canvas through its
 * RenderTransform. The nogging path uses NoggingCustomJoinPreviewData, which lays out a long
 * horizontal wall with a dashed vertical wall line and always uses the header rotation. State
 * lives in the inherited canvas and _previewData fields, and each redraw replaces both.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Wpf.Styles.Utilities;
using Line = System.Windows.Shapes.Line;
using Point = System.Windows.Point;
using TextBlock = System.Windows.Controls.TextBlock;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies
{
    /// <summary>
    /// Drawer for header and sill joins, bound to the canvas it clears and fills on every
    /// CustomJoinChanged call.
    /// </summary>
    public class CustomJoinHeaders : CustomJoinUIBase
    {
        /// <summary>
        /// Join identity from the latest CustomJoinChanged call; DrawHorizontalWall reads this
        /// field, so it must be set before drawing.
        /// </summary>
        private CustomJoinTypeIdentity _identity;
        public CustomJoinHeaders(Canvas canvas) : base(canvas)
        {
            this.canvas = canvas;
        }


        public void CustomJoinChanged(CustomJoinVm join, CustomJoinTypeIdentity identity)
        {
            // The identity is stored first because DrawHorizontalWall reads _identity rather than
            // taking it as a parameter.
            _identity = identity;
            // Clearing removes the previous drawing, including old polygons that the top-support
            // wall outline would otherwise measure.
            canvas.Children.Clear();
            _previewData = new CustomJoinPreviewData(identity);
            // Labels sit 200 units right of the wall start, with "I" 40 units above side 1 and "E"
            // 10 units below side 2. These are canvas units before the canvas is scaled by half.
            AddTextH(new Point(_previewData.HorizontalWallSide1Start.X + 200, _previewData.HorizontalWallSide1Start.Y - 40), "I", Colors.Red, 70);
            AddTextH(new Point(_previewData.HorizontalWallSide2Start.X + 200, _previewData.HorizontalWallSide2Start.Y + 10), "E", Colors.Red, 70);
            // Beams must be drawn before the wall, because for top supports DrawHorizontalWall
            // ends the wall at the rightmost transformed beam polygon point.
            DrawBeams(join);
            DrawHorizontalWall(_previewData);
            // The transform is set last and applies to every child at once, so child coordinates
            // stay in unrotated preview space.
            canvas.RenderTransformOrigin = _previewData.CanvasTopLeft;
            canvas.RenderTransform = GetTransformFromHorizontalToHeaderSill(identity);
        }

        /// <summary>
        /// Places a bold label with its top-left corner at the point. The 90° turn about the
        /// label's own corner cancels the canvas's -90° header rotation, so the text reads level in
        /// a header preview.
        /// </summary>
        protected void AddTextH(Point point, string text, Color color, int fontSize)
        {
            TextBlock txt = new TextBlock();
            txt.Text = text;
            txt.FontSize = fontSize;
            txt.FontWeight = FontWeights.Bold;
            txt.Foreground = ColorUtils.SolidColorBrushFromColor(color);
            Canvas.SetLeft(txt, point.X);
            Canvas.SetTop(txt, point.Y);
            txt.RenderTransform = new RotateTransform(90);
            canvas.Children.Add(txt);
        }

        /// <summary>
        /// Children of a TransformGroup apply in order: points are rotated about CanvasTopLeft,
        /// then shifted, then scaled, so the scale also halves the shift. For example, a header
        /// with GroupBox height 500 and CenterY 100 is shifted by (400, (500 - 200) * 2) = (400,
        /// 600), which shows on screen as (200, 300).
        /// </summary>
        private TransformGroup GetTransformFromHorizontalToHeaderSill(CustomJoinTypeIdentity identity)
        {
            var group = new TransformGroup();
            var rotateTrans = GetHeaderSillRotateTransform(identity, _previewData.CanvasTopLeft);
            group.Children.Add(rotateTrans);
            // ActualHeight is 0 until the GroupBox has been laid out; in that case the vertical
            // shift becomes -4 × CenterY.
            var translate = new TranslateTransform(400, (FindParent<GroupBox>(canvas).ActualHeight - rotateTrans.CenterY*2)*2);
            // Sills replace the shift with a plain 600-unit move to the left. Below, they also get
            // a negative X scale that mirrors the drawing horizontally.
            if (identity.IsSill())
            {
                translate = new TranslateTransform(-600, (0));
            }
            group.Children.Add(translate);
            if (identity.IsSill())
            {
                group.Children.Add(new ScaleTransform(-.5, 0.5));
            }
            else
            {
                group.Children.Add(new ScaleTransform(.5, 0.5));
            }
                
            return group;
        }

        /// <summary>
        /// Headers turn -90° and sills +90°, both about the given origin; because WPF's Y axis
        /// points down, a positive angle turns clockwise on screen.
        /// </summary>
        private RotateTransform GetHeaderSillRotateTransform(CustomJoinTypeIdentity identity, Point rotateOrigin)
        {
            var rotateTrans = new RotateTransform();
            rotateTrans.CenterX = rotateOrigin.X;
            rotateTrans.CenterY = rotateOrigin.Y;
            rotateTrans.Angle = -90;
            if (identity.IsSill())
                rotateTrans.Angle = 90;
            return rotateTrans;
        }


        /// <summary>
        /// Draws the wall outline in black, 2 units thick. Top-support joins get walls that stop
        /// where the beams end. All other joins get the preview data's full wall sides plus a
        /// closing line at their start.
        /// </summary>
        private void DrawHorizontalWall(CustomJoinPreviewData previewData)
        {
            if (_identity.IsTopSupport())
            {
                List<Polygon> polys = new List<Polygon>();

                // Only Polygon children are collected, so the TextBlock labels added earlier do
                // not affect the measured extent.
                foreach (var child in canvas.Children)
                {
                    if (child is Polygon)
                    {
                        polys.Add(child as Polygon);
                    }
                }
                var points = new List<Point>();
                
                foreach (var item in polys)
                {
                    // Each point is mapped through its own polygon's RenderTransform, so the
                    // extent is measured in canvas coordinates, where the beam actually appears.
                    points.AddRange(item.Points.Select(point=>item.RenderTransform.Transform(point)));
                }

                // Fallback when the canvas holds no polygons: the wall then ends at X = 150.
                var intersectionX = 150.0;
                if (points.Any())
                {
                    intersectionX = points.Max(x => x.X);
                }

                // Vertical closing line at the far end of the wall, running from side 1 down to
                // the virtual start of side 2.
                var lastLine = new Line()
                 {
                     X1 = intersectionX,
                     Y1 = previewData.HorizontalWallSide1Start.Y,
                     X2 = intersectionX,
                     Y2 = previewData.HorizontalWallSide2StartVirtual.Y,
                     StrokeThickness = 2,
                     Stroke = Brushes.Black
                 };

                // Both wall sides start at X = 0 and stop at intersectionX; only their Y values
                // come from the preview data.
                var line2 = new Line()
                {
                    X1 = 0,
                    Y1 = (previewData.HorizontalWallSide1Start.Y),
                    X2 = intersectionX,
                    Y2 = (previewData.HorizontalWallSide1End.Y),
                    StrokeThickness = 2,
                    Stroke = Brushes.Black
                };

                var line3 = new Line()
                {
                    X1 = 0,
                    Y1 = (previewData.HorizontalWallSide2Start.Y),
                    X2 = intersectionX,
                    Y2 = (previewData.HorizontalWallSide2End.Y),
                    StrokeThickness = 2,
                    Stroke = Brushes.Black
                };

                canvas.Children.Add(line2);
                canvas.Children.Add(line3);
                canvas.Children.Add(lastLine);
                // Returning here keeps the full-length wall sides below from being drawn over the
                // trimmed ones.
                return;
            }
            Line horizontalWallSide1 = new Line()
            {
                X1 = previewData.HorizontalWallSide1Start.X,
                Y1 = (previewData.HorizontalWallSide1Start.Y),
                X2 = (previewData.HorizontalWallSide1End.X),
                Y2 = (previewData.HorizontalWallSide1End.Y),
                StrokeThickness = 2,
                Stroke = Brushes.Black
            };

            Line horizontalWallSide2 = new Line()
            {
                X1 = (previewData.HorizontalWallSide2Start.X),
                Y1 = (previewData.HorizontalWallSide2Start.Y),
                X2 = (previewData.HorizontalWallSide2End.X),
                Y2 = (previewData.HorizontalWallSide2End.Y),
                StrokeThickness = 2,
                Stroke = Brushes.Black
            };

            // Closes the wall at its start. Using HorizontalWallSide2StartVirtual lets the preview
            // data give this line an end point that differs from side 2's real start.
            Line startLine = new Line()
            {
                X1 = previewData.HorizontalWallSide1Start.X,
                Y1 = previewData.HorizontalWallSide1Start.Y,
                X2 = (previewData.HorizontalWallSide2StartVirtual.X),
                Y2 = (previewData.HorizontalWallSide2StartVirtual.Y),
                StrokeThickness = 2,
                Stroke = Brushes.Black
            };
            canvas.Children.Add(horizontalWallSide1);
            canvas.Children.Add(horizontalWallSide2);
            canvas.Children.Add(startLine);
        }     
    }




    /// <summary>
    /// Preview geometry for nogging joins: a horizontal wall from X = 0 to 5000, crossed by a
    /// vertical wall line at WidthOffset.
    /// </summary>
    public class NoggingCustomJoinPreviewData : CustomJoinPreviewData
    {
        public NoggingCustomJoinPreviewData(CustomJoinTypeIdentity jointType) : base(jointType)
        {
        }

        protected override void SetPoints()
        {

            // With a joining-wall width of 0, CanvasTopLeft is (500, HeightOffset) and the side-2
            // anchors collapse onto side-1 ones. For example, with _width 90, both
            // _side1CenterTopLeft and _side2CenterTopLeft become (455, HeightOffset).
            _joiningWallWidth = 0;
            WidthOffset = 500;
            CanvasTopLeft = new Point((WidthOffset), HeightOffset);
            CanvasTopLeft = new Point((WidthOffset) + _joiningWallWidth, HeightOffset);

            // Wall points depend on WidthOffset, so they are computed only after it is set.
            SetWallPoints();

            TextPoint = new Point(HorizontalWallSide1Start.X + 20, HorizontalWallSide1Start.Y - 90);
            // The later assignment is the one kept. VerticalWallSide2End is (0, 0) here, so
            // TextPoint ends at (100, -100).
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
            // Side 2 lies _wallWidth below side 1 over the same 0 to 5000 span. Its virtual start
            // equals its real start, so the closing line drawn at X = 0 is vertical.
            HorizontalWallSide1Start = new Point((0), HeightOffset);
            HorizontalWallSide1End = new Point((5000), HeightOffset);
            HorizontalWallSide2Start = new Point(HorizontalWallSide1Start.X, (HorizontalWallSide1Start.Y + _wallWidth));
            HorizontalWallSide2End = new Point(HorizontalWallSide1End.X, (HorizontalWallSide1End.Y + _wallWidth));
            HorizontalWallSide2StartVirtual = HorizontalWallSide2Start;

            // The second vertical wall side is collapsed to the origin. Only side 1 has length,
            // running from Y = -1000 to 9000 at X = WidthOffset.
            VerticalWallSide2Start = new Point(0, 0);
            VerticalWallSide2End = new Point(0, 0);


            VerticalWallSide1Start = new Point(WidthOffset, (-1000));
            VerticalWallSide1End = new Point(VerticalWallSide1Start.X, VerticalWallSide1Start.Y + 10000);
        }
    }

    /// <summary>
    /// Drawer for nogging joins. It follows the same flow as CustomJoinHeaders but uses nogging
    /// preview data, adds a dashed vertical wall and has one fixed rotation.
    /// </summary>
    public class CustomJoinNoggings : CustomJoinUIBase
    {
        private CustomJoinTypeIdentity _identity;
        public CustomJoinNoggings(Canvas canvas) : base(canvas)
        {
            this.canvas = canvas;
        }

        /// <summary>
        /// Builds the beam items with BeamsGenerator. If generation throws, the exception is
        /// discarded and an empty list is returned, so the preview shows no beams instead of
        /// failing.
        /// </summary>
        protected override List<BeamItemOnGrid> GenerateItems(CustomJoinVm join)
        {
            List<BeamItemOnGrid> items=new List<BeamItemOnGrid>();
            try
            {
                var generator = new ViewModel.Controller.BeamsGenerator();
                items = generator.Generate(join.Items, false);
            }
            catch
            {
            }
            return items;
        }

        public void CustomJoinChanged(CustomJoinVm join, CustomJoinTypeIdentity identity)
        {
            _identity = identity;
            canvas.Children.Clear();
            _previewData = new NoggingCustomJoinPreviewData(identity);
            // Labels are placed from WidthOffset, so with the nogging offset of 500 both sit at X
            // = 700, 200 units right of the vertical wall line.
            AddTextH(new Point(_previewData.WidthOffset + 200, _previewData.HorizontalWallSide1Start.Y - 40), "I", Colors.Red, 70);
            AddTextH(new Point(_previewData.WidthOffset + 200, _previewData.HorizontalWallSide2Start.Y + 10), "E", Colors.Red, 70);
            DrawBeams(join);
            DrawHorizontalWall(_previewData);
            // The dashed vertical wall is added after the horizontal one, so it is drawn on top of
            // it.
            DrawVerticalWall();
            canvas.RenderTransformOrigin = _previewData.CanvasTopLeft;
            canvas.RenderTransform = GetTransformFromHorizontalToHeaderSill(identity);
        }

        private void AddTextH(Point point, string text, Color color, int fontSize)
        {
            TextBlock txt = new TextBlock()
            {
                Text = text,
                FontSize = fontSize,
                FontWeight = FontWeights.Bold,
                Foreground = ColorUtils.SolidColorBrushFromColor(color)
            };
            Canvas.SetLeft(txt, point.X);
            Canvas.SetTop(txt, point.Y);
            txt.RenderTransform = new RotateTransform(90);

            canvas.Children.Add(txt);
        }

        /// <summary>
        /// Rotates -90° about CanvasTopLeft, shifts down by 1.2 × (GroupBox height − 2 × CenterY),
        /// then halves everything. For example, height 500 and CenterY 100 give a shift of 360,
        /// which shows as 180 after scaling.
        /// </summary>
        private TransformGroup GetTransformFromHorizontalToHeaderSill(CustomJoinTypeIdentity identity)
        {
            var group = new TransformGroup();
            var rotateTrans = GetHeaderSillRotateTransform(identity, _previewData.CanvasTopLeft);
            group.Children.Add(rotateTrans);
            var translate = new TranslateTransform(0, (FindParent<GroupBox>(canvas).ActualHeight - rotateTrans.CenterY*2)*1.2);
            group.Children.Add(translate);
            group.Children.Add(new ScaleTransform(.5, 0.5));
            return group;
        }

        /// <summary>
        /// The angle is fixed at -90°, the header rotation, whatever identity is passed.
        /// </summary>
        private RotateTransform GetHeaderSillRotateTransform(CustomJoinTypeIdentity identity, Point rotateOrigin)
        {
            var rotateTrans = new RotateTransform
            {
                CenterX = rotateOrigin.X,
                CenterY = rotateOrigin.Y,
                Angle = -90
            };

            return rotateTrans;
        }


        private void DrawHorizontalWall(CustomJoinPreviewData previewData)
        {
            Line horizontalWallSide1 = new Line()
            {
                X1 = previewData.HorizontalWallSide1Start.X,
                Y1 = (previewData.HorizontalWallSide1Start.Y),
                X2 = (previewData.HorizontalWallSide1End.X),
                Y2 = (previewData.HorizontalWallSide1End.Y),
                StrokeThickness = 2,
                Stroke = Brushes.Black
            };

            Line horizontalWallSide2 = new Line()
            {
                X1 = (previewData.HorizontalWallSide2Start.X),
                Y1 = (previewData.HorizontalWallSide2Start.Y),
                X2 = (previewData.HorizontalWallSide2End.X),
                Y2 = (previewData.HorizontalWallSide2End.Y),
                StrokeThickness = 2,
                Stroke = Brushes.Black
            };

            Line startLine = new Line()
            {
                X1 = previewData.HorizontalWallSide1Start.X,
                Y1 = previewData.HorizontalWallSide1Start.Y,
                X2 = (previewData.HorizontalWallSide2StartVirtual.X),
                Y2 = (previewData.HorizontalWallSide2StartVirtual.Y),
                StrokeThickness = 2,
                Stroke = Brushes.Black
            };
            canvas.Children.Add(horizontalWallSide1);
            canvas.Children.Add(horizontalWallSide2);
            canvas.Children.Add(startLine);
        }

        /// <summary>
        /// Dash array values are multiples of StrokeThickness, so with thickness 2 the line shows
        /// 12-unit dashes and 16-unit gaps.
        /// </summary>
        private void DrawVerticalWall()
        {
            Line verticalFirst = new Line()
            {
                X1 = _previewData.VerticalWallSide1Start.X,
                Y1 = _previewData.VerticalWallSide1Start.Y,
                X2 = _previewData.VerticalWallSide1End.X,
                Y2 = _previewData.VerticalWallSide1End.Y,
                StrokeThickness = 2,
                Stroke = Brushes.Black,
                StrokeDashArray = new DoubleCollection(new List<double>() { 6, 8 })
            };
            canvas.Children.Add(verticalFirst);
        }
    }
}
