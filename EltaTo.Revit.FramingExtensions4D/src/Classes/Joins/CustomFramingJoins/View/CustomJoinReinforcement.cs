/*
 * Redraws a join preview on a WPF canvas. Each call to CustomJoinChanged clears the canvas, builds
 * CustomJoinPreviewData from the join identity, draws wall outlines, then the beams through the
 * base class's DrawBeams, then red and black labels chosen by join type and by whether the join is
 * in the wall reinforcement environment. It then sets one render transform on the whole canvas
 * that halves the drawing, mirrors it for right-to-left placement and flips it vertically for
 * floors and roofs. The preview data made here goes into the shared _previewData field, which
 * DrawBeams and the base class's rotation code read, so it has to exist before beams are drawn.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel.Controller;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Wpf.Styles.Utilities;
using EltaTo.Wpf.Extensions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View
{
    public class CustomJoinReinforcement: CustomJoinReinforcementUIBase
    {
        public CustomJoinReinforcement(Canvas canvas)
            : base(canvas)
        {
            this.canvas = canvas;
        }

        /// <summary>
        /// Rebuilds the preview from scratch for the given join; clearing first keeps repeated
        /// calls from stacking shapes left by earlier joins.
        /// </summary>
        public void CustomJoinChanged(CustomJoinVm join, CustomJoinTypeIdentity identity)
        {
            canvas.Children.Clear();
            // Must come before DrawBeams, which positions every item from _previewData.
            _previewData = new CustomJoinPreviewData(identity);
            DrawHorizontalWall(_previewData);
            DrawVerticalWall(_previewData, identity, join);
            DrawBeams(join);
            var types = identity.ConnectionType;
            // V joins are labelled the same way as L joins, so isLJoin is true for either.
            var isLJoin = WallJoinTypeUtils.IsLJoin(types) || WallJoinTypeUtils.IsVJoin(types);
            // The internal/external symbol appears only for L, V or butt L joins, and only outside
            // the wall reinforcement environment.
            if (isLJoin || WallJoinTypeUtils.IsButtLJoin(types))
            {
                if (!join.IsWallReinforcementEnviroment)
                {
                    AddText(_previewData.TextPoint, WallJoinTypeUtils.GetInternalExternalSymbol(types), Colors.Red, 70);
                }
            }
            if (!join.IsWallReinforcementEnviroment)
            {
                if (isLJoin || identity.IsLikeT())
                {
                    // Ridge joins name their sides as higher and lower ridge through localized
                    // captions; other L or T-like joins get the plain numbers 1 and 2.
                    if (identity.IsRidge())
                    {
                        AddText(_previewData.TextPointSide1, FramingLocalizationUtils.GetString("globalCaptionHigherRidgeSide"),
                            Colors.Red, 30);
                        AddText(_previewData.TextPointSide2, FramingLocalizationUtils.GetString("globalCaptionLowerRidgeSide"),
                            Colors.Red, 30);
                    }
                    else
                    {
                        AddText(_previewData.TextPointSide1, "1", Colors.Black, 30);
                        AddText(_previewData.TextPointSide2, "2", Colors.Black, 30);
                    }
                }
            }
            // Scale factor for the whole canvas, so the preview is shown at half size.
            var k = 0.5;
            var transformGroup = new TransformGroup();
            transformGroup.Children.Add(new ScaleTransform(k, k));
            // Right-to-left placement mirrors horizontally with a negative X scale, and the 600
            // shift brings the mirrored drawing back into view: x' = -0.5·x + 600, so x = 0 lands
            // at 600 and x = 1200 lands at 0. TransformGroup children apply in order, so the scale
            // happens before the shift.
            if (identity.IsPlacementFromRightToLeft())
            {
                var tg = new TransformGroup();
                tg.Children.Add(new ScaleTransform(-k, k));
                // The vertical offset is 205 for floors and roofs and 55 otherwise, giving y' =
                // 0.5·y + 55 on walls.
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    tg.Children.Add(new TranslateTransform(600, 205));
                }
                else
                {
                    tg.Children.Add(new TranslateTransform(600, 55));
                }
                // The mirrored group replaces the one started above, so only tg's own scale and
                // shift are kept.
                transformGroup = tg;
            }
            else
            {
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    transformGroup.Children.Add(new TranslateTransform(0, 205));
                }
                else
                {
                    transformGroup.Children.Add(new TranslateTransform(0, 55));
                }
            }
            if (!isLJoin && !WallJoinTypeUtils.IsButtLJoin(types) && !identity.IsRidgeLikeWithTwoPredefinedPositions())
            {
                AddTextH(new Point(_previewData.HorizontalWallSide1Start.X + 200, _previewData.HorizontalWallSide1Start.Y - 40), "I", Colors.Red, 70);
                AddTextH(new Point(_previewData.HorizontalWallSide2Start.X + 200, _previewData.HorizontalWallSide2Start.Y + 10), "E", Colors.Red, 70);
            }
            // For floors and roofs the group is rebuilt with a negative Y scale, so the preview is
            // also flipped vertically: y' = -0.5·y + 205 maps y = 0 to 205 and y = 410 to 0. This
            // replaces whichever group was chosen above.
            if (GLOBAL_STATE.IsFloorRoof())
            {
                var tg = new TransformGroup();
                if (identity.IsPlacementFromRightToLeft())
                {
                    tg.Children.Add(new ScaleTransform(-k, -k));
                    tg.Children.Add(new TranslateTransform(600, 205));
                } else {
                   tg.Children.Add(new ScaleTransform(k, -k));
                   tg.Children.Add(new TranslateTransform(0, 205));
                }
                transformGroup = tg;
            }
            // Set on the canvas itself, so it moves every wall line, beam and label added above.
            canvas.RenderTransform = transformGroup;
        }

        /// <summary>
        /// Works like AddText, but the block is turned 90 degrees about its top-left corner, so the
        /// text runs downward from the given point.
        /// </summary>
        protected void AddTextH(Point point, string text, Color color, int fontSize)
        {
            var textBlock = new TextBlock();
            textBlock.Text = text;
            textBlock.FontSize = fontSize;
            textBlock.FontWeight = FontWeights.Bold;
            textBlock.Foreground = ColorUtils.SolidColorBrushFromColor(color);
            Canvas.SetLeft(textBlock, point.X);
            Canvas.SetTop(textBlock, point.Y);
            textBlock.RenderTransform = new RotateTransform(90);
            canvas.Children.Add(textBlock);
        }
        /// <summary>
        /// Draws two horizontal wall segments as outlines, each from its two side lines plus one
        /// closing line. The first closes from side 1's start to a virtual start point on side 2;
        /// the second closes across the end points of its two sides.
        /// </summary>
        private void DrawHorizontalWall(CustomJoinPreviewData previewData)
        {
            var side1 = new Line
            {
                X1 = previewData.HorizontalWallSide1Start.X,
                Y1 = previewData.HorizontalWallSide1Start.Y,
                X2 = previewData.HorizontalWallSide1End.X,
                Y2 = previewData.HorizontalWallSide1End.Y,
                StrokeThickness = 2,
                Stroke = Brushes.Black
            };
            var side2 = new Line
            {
                X1 = previewData.HorizontalWallSide2Start.X,
                Y1 = previewData.HorizontalWallSide2Start.Y,
                X2 = previewData.HorizontalWallSide2End.X,
                Y2 = previewData.HorizontalWallSide2End.Y,
                StrokeThickness = 2,
                Stroke = Brushes.Black
            };
            var side3 = new Line
            {
                X1 = previewData.HorizontalWallSide1Start.X,
                Y1 = previewData.HorizontalWallSide1Start.Y,
                X2 = previewData.HorizontalWallSide2StartVirtual.X,
                Y2 = previewData.HorizontalWallSide2StartVirtual.Y,
                StrokeThickness = 2,
                Stroke = Brushes.Black
            };
            canvas.Children.Add(side1);
            canvas.Children.Add(side2);
            canvas.Children.Add(side3);
            var side1_1 = new Line
            {
                X1 = previewData.HorizontalWallSecondSide1Start.X,
                Y1 = previewData.HorizontalWallSecondSide1Start.Y,
                X2 = previewData.HorizontalWallSecondSide1End.X,
                Y2 = previewData.HorizontalWallSecondSide1End.Y,
                StrokeThickness = 2,
                Stroke = Brushes.Black
            };
            var side2_2 = new Line
            {
                X1 = previewData.HorizontalWallSecondSide2Start.X,
                Y1 = previewData.HorizontalWallSecondSide2Start.Y,
                X2 = previewData.HorizontalWallSecondSide2End.X,
                Y2 = previewData.HorizontalWallSecondSide2End.Y,
                StrokeThickness = 2,
                Stroke = Brushes.Black
            };
            var side3_3 = new Line
            {
                X1 = previewData.HorizontalWallSecondSide1End.X,
                Y1 = previewData.HorizontalWallSecondSide1End.Y,
                X2 = previewData.HorizontalWallSecondSide2End.X,
                Y2 = previewData.HorizontalWallSecondSide2End.Y,
                StrokeThickness = 2,
                Stroke = Brushes.Black
            };
            canvas.Children.Add(side1_1);
            canvas.Children.Add(side2_2);
            canvas.Children.Add(side3_3);
        }
        /// <summary>
        /// Both lines are built, but they are added only outside the wall reinforcement
        /// environment, and ridge joins show side 1 only.
        /// </summary>
        private void DrawVerticalWall(CustomJoinPreviewData previewData, CustomJoinTypeIdentity identity, CustomJoinVm join)
        {
            var side1 = new Line
            {
                X1 = previewData.VerticalWallSide1Start.X,
                Y1 = previewData.VerticalWallSide1Start.Y,
                X2 = previewData.VerticalWallSide1End.X,
                Y2 = previewData.VerticalWallSide1End.Y,
                StrokeThickness = 2,
                Stroke = Brushes.Black
            };
            var side2 = new Line
            {
                X1 = previewData.VerticalWallSide2Start.X,
                Y1 = previewData.VerticalWallSide2Start.Y,
                X2 = previewData.VerticalWallSide2End.X,
                Y2 = previewData.VerticalWallSide2End.Y,
                StrokeThickness = 2,
                Stroke = Brushes.Black
            };
            if (!join.IsWallReinforcementEnviroment)
            {
                canvas.Children.Add(side1);
                if (!identity.IsRidge())
                {
                    canvas.Children.Add(side2);
                }
            }
        }
    }
}
