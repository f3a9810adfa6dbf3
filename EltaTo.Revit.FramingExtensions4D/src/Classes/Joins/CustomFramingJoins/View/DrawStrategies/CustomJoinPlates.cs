using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;

using EltaTo.Wpf.Styles.Utilities;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel.Controller;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;


using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

using EltaTo.Wpf.Styles.Utilities;

using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

using EltaTo.Wpf.Styles.Utilities;
using EltaTo.Wpf.Styles;

using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies
{
    public class CustomJoinPlates : CustomJoinUIBase
    {
        /// <summary>
        /// Set by CustomJoinChanged and read by the label, wall and rotation helpers to choose
        /// placement by stud type.
        /// </summary>
        private CustomJoinTypeIdentity _identity;
        public CustomJoinPlates(Canvas canvas)
            : base(canvas)
        {
            this.canvas = canvas;
        }

        protected override List<BeamItemOnGrid> GenerateItems(CustomJoinVm join)
        {
            List<BeamItemOnGrid> res = new List<BeamItemOnGrid>();
            // BeamsGenerator is called with false as its second argument. Any exception leaves an
            // empty beam list, so the redraw continues without beams.
            try
            {
                var generator = new BeamsGenerator();
                res = generator.Generate(join.Items, false);
            }
            catch
            {

            }
            return res;
        }

        public void CustomJoinChanged(CustomJoinVm join, CustomJoinTypeIdentity identity)
        {
            _identity = identity;
            // Clearing first keeps repeated calls from stacking new shapes on the old preview.
            this.canvas.Children.Clear();

            _previewData = new PlatesCustomJoinPreviewData(identity);

            // Both labels sit 200 units right of WidthOffset. One is 40 units above wall side 1
            // and the other 10 units below side 2, so they mark the two wall faces.
            AddTextH(new Point(_previewData.WidthOffset + 200, _previewData.HorizontalWallSide1Start.Y - 40), "I", Colors.Red, 70);
            AddTextH(new Point(_previewData.WidthOffset + 200, _previewData.HorizontalWallSide2Start.Y + 10), "E", Colors.Red, 70);

            DrawBeams(join);
            DrawHorizontalWall(_previewData);

            // The transform comes last because its offset depends on the preview rotation centre
            // and on the height of the enclosing GroupBox.
            canvas.RenderTransformOrigin = _previewData.CanvasTopLeft;
            canvas.RenderTransform = GetTransformFromHorizontalToHeaderSill(identity);
        }

        private void AddTextH(Point point, string text, Color color, int fontSize)
        {
            var textBlock = new TextBlock()
            {
                Text = text,
                FontSize = fontSize,
                FontWeight = FontWeights.Bold,
                Foreground = ColorUtils.SolidColorBrushFromColor(color),
            };
            Canvas.SetLeft(textBlock, point.X);
            Canvas.SetTop(textBlock, point.Y);

            // This default quarter-turn is replaced below for bottom pads and top covers.
            textBlock.RenderTransform = new RotateTransform(90);


            if (_identity.StudType == Classes.Mark.StudType.BottomPad)
            {
                // TransformGroup children apply in order, so the label is rotated first and then
                // shifted. With WallWidth 100, the bottom-pad shift is (-150, 30).
                TransformGroup tw = new TransformGroup();

                tw.Children.Add(new RotateTransform(-90));
                tw.Children.Add(new TranslateTransform(-_previewData.WallWidth * 1.5, 30));


                textBlock.RenderTransform = tw;
            }
            else if (_identity.StudType == Classes.Mark.StudType.TopCover)
            {
                TransformGroup tw = new TransformGroup();
                tw.Children.Add(new RotateTransform(90)); // Orientation for Cover.
                tw.Children.Add(new TranslateTransform(-_previewData.WallWidth , 0 ));

                textBlock.RenderTransform = tw;
            }

            this.canvas.Children.Add(textBlock);
        }

        private TransformGroup GetTransformFromHorizontalToHeaderSill(CustomJoinTypeIdentity identity)
        {
            var tw = new TransformGroup();
            var headerSillRotate = GetHeaderSillRotateTransform(identity, _previewData.CanvasTopLeft);
            tw.Children.Add(headerSillRotate);

            // The default shift is the GroupBox height minus twice the rotation centre Y, times
            // 1.2, rounded. For example, a height of 500 and CenterY 100 give (500 - 200) * 1.2 =
            // 360 downward.
            TranslateTransform translateTransform = new TranslateTransform(0, Math.Round((FindParent<GroupBox>(this.canvas).ActualHeight - headerSillRotate.CenterY * 2) * 1.2));

            // Bottom pads get an extra shift of the wall width right and up before the default
            // shift. Top studs replace the default shift with (-1400, WallWidth / 2). Other stud
            // types add half the wall width downward.
            if (_identity.StudType == Classes.Mark.StudType.BottomPad)
            {
                tw.Children.Add(new TranslateTransform(_previewData.WallWidth, -_previewData.WallWidth));
            }
            else if (identity.StudType == Classes.Mark.StudType.TopStud)
            {
                translateTransform = new TranslateTransform(-1400, _previewData.WallWidth / 2);
            }
            else
            {
                tw.Children.Add(new TranslateTransform(0,+ _previewData.WallWidth / 2));
            }

            tw.Children.Add(translateTransform);

            // Scaling comes after every translation, so all the offsets above are halved as well.
            // The negative X factor mirrors the top stud drawing.
            if (identity.StudType == Classes.Mark.StudType.TopStud)
            {
                tw.Children.Add(new ScaleTransform(-0.5, 0.5));
            }
            else
            {
                tw.Children.Add(new ScaleTransform(0.5, 0.5));
            }

            return tw;
        }

        /// <summary>
        /// Rotates about the canvas top-left from the preview data. The angle is +90 degrees when
        /// the horizontal drawing is rotated as a top stud, otherwise -90.
        /// </summary>
        private RotateTransform GetHeaderSillRotateTransform(CustomJoinTypeIdentity identity, Point rotateOrigin)
        {
            if (_identity.IsHorizontalDrawingRotatedAsTopStud())
            {
                return new RotateTransform()
                {
                    CenterX = rotateOrigin.X,
                    CenterY = rotateOrigin.Y,
                    Angle = 90,
                };
            }
            else
            {
                return new RotateTransform()
                {
                    CenterX = rotateOrigin.X,
                    CenterY = rotateOrigin.Y,
                    Angle = -90,
                };
            }
        }



        /// <summary>
        /// Outlines the wall with two black side lines and one closing line. By default the closing
        /// line joins the start of side 1 to the virtual start of side 2.
        /// </summary>
        private void DrawHorizontalWall(CustomJoinPreviewData previewData)
        {
            var line1 = new Line()
            {
                X1 = previewData.HorizontalWallSide1Start.X,
                Y1 = previewData.HorizontalWallSide1Start.Y,
                X2 = previewData.HorizontalWallSide1End.X,
                Y2 = previewData.HorizontalWallSide1End.Y,
            };
            line1.StrokeThickness = 2;
            line1.Stroke = Brushes.Black;

            var line2 = new Line()
            {
                X1 = previewData.HorizontalWallSide2Start.X,
                Y1 = previewData.HorizontalWallSide2Start.Y,
                X2 = previewData.HorizontalWallSide2End.X,
                Y2 = previewData.HorizontalWallSide2End.Y,
            };
            line2.StrokeThickness = 2;
            line2.Stroke = Brushes.Black;

            var line4 = new Line()
            {
                X1 = previewData.HorizontalWallSide1Start.X,
                Y1 = previewData.HorizontalWallSide1Start.Y,
                X2 = previewData.HorizontalWallSide2StartVirtual.X,
                Y2 = previewData.HorizontalWallSide2StartVirtual.Y,
            };
            line4.StrokeThickness = 2;
            line4.Stroke = Brushes.Black;

            // Bottom pads and top covers close the outline at the other end, joining the end
            // points of the two sides instead.
            if (_identity.StudType == Classes.Mark.StudType.BottomPad || _identity.StudType == Classes.Mark.StudType.TopCover)
            {
                line4 = new Line()
                {
                    X1 = previewData.HorizontalWallSide1End.X,
                    Y1 = previewData.HorizontalWallSide1End.Y,
                    X2 = previewData.HorizontalWallSide2End.X,
                    Y2 = previewData.HorizontalWallSide2End.Y ,
                };
                line4.StrokeThickness = 2;
                line4.Stroke = Brushes.Black;
            }

            this.canvas.Children.Add(line1);
            this.canvas.Children.Add(line2);
            this.canvas.Children.Add(line4);
        }

        /// <summary>
        /// Draws vertical wall side 1 as a dashed line. The dash array means 6 stroke thicknesses
        /// drawn, then 8 left blank.
        /// </summary>
        private void DrawVerticalWall()
        {
            var line1 = new Line()
            {
                X1 = _previewData.VerticalWallSide1Start.X,
                Y1 = _previewData.VerticalWallSide1Start.Y,
                X2 = _previewData.VerticalWallSide1End.X,
                Y2 = _previewData.VerticalWallSide1End.Y,
            };
            line1.StrokeThickness = 2;
            line1.Stroke = Brushes.Black;
            line1.StrokeDashArray = new DoubleCollection(new List<double>() { 6, 8 });

            this.canvas.Children.Add(line1);
        }
    }
}
