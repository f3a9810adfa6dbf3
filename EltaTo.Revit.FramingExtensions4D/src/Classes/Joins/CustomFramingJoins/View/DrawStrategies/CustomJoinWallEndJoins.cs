/*
 * Draws a preview of a wall-end join on a WPF canvas: it clears the canvas, builds preview
 * coordinates from the join identity, then draws the horizontal and vertical walls, the members,
 * and the labels chosen by connection type. The drawing and labelling methods all read their
 * positions from the inherited _previewData field, so it has to be rebuilt before any of them run.
 * Once everything is drawn, the whole canvas gets one render transform. That transform halves its
 * size, mirrors it for right-to-left placement and flips it vertically when the global state
 * reports floor or roof.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Text;
using System.Windows.Shapes;

using EltaTo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using EltaTo.Wpf.Styles.Utilities;
using EltaTo.Revit.FramingExtensions4D.Frame.FrameElements;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel.Controller;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Revit.FramingExtensions4D.Frame.FrameElements;
using EltaTo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

using EltaTo.Wpf.Styles.Utilities;
using EltaTo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

using EltaTo.Wpf.Styles.Utilities;
using EltaTo.Wpf.Styles;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies
{
    /// <summary>
    /// Draws the wall-end join preview: a horizontal wall with a second segment, a vertical wall,
    /// members and side labels, then transforms the canvas.
    /// </summary>
    public class CustomJoinWallEndJoins : CustomJoinUIBase
    {
        public CustomJoinWallEndJoins(Canvas canvas)
            : base(canvas)
        {
            // Every drawing and text method below adds its children to this inherited canvas
            // field.
            this.canvas = canvas;
        }
        public void CustomJoinChanged(CustomJoinVm join, CustomJoinTypeIdentity identity)
        {
            // Clearing first makes each call a full redraw, so repeated identity changes never
            // leave earlier lines or labels behind.
            this.canvas.Children.Clear();
            // This has to happen before the draw calls, because every wall line and text point
            // below reads its coordinates from the new preview data.
            _previewData = new CustomJoinPreviewData(identity);
            // Walls are added before beams, so the members come later in the canvas's child order
            // and render on top of the wall lines, as long as no ZIndex is set.
            DrawHorizontalWall(_previewData);
            DrawVerticalWall(_previewData, identity);
            DrawBeams(join);

            var connection = identity.ConnectionType;
            // The L and V joins get both the inside/outside symbol and side labels; butt-L joins
            // get only the symbol.
            var drawTextForVerticalWallWithOutsideWSItem = connection.IsLJoin() || connection.IsVJoin();
            // For example, an L join sets both flags, so it gets the symbol and side labels. A
            // butt-L join sets only this flag and gets the symbol, plus side labels only if
            // IsLikeT holds. A plain T join sets neither flag but still gets side labels through
            // IsLikeT.
            var drawTextForVerticalWallWithOutsideWS = drawTextForVerticalWallWithOutsideWSItem || connection.IsButtLJoin();


            if (drawTextForVerticalWallWithOutsideWS)
            {
                // The large size-70 symbol from the connection type is drawn at the preview's
                // single text point, separate from the two side points.
                AddText(_previewData.TextPoint, connection.GetInternalExternalSymbol(), Colors.Red, 70);
            }

            // Only the first matching case below applies, in this order: ridge, bottom trimmer
            // window-window, bottom trimmer, then plain numbers. A stud-like join that matches
            // none of the earlier cases gets no side labels.
            if (drawTextForVerticalWallWithOutsideWSItem || identity.IsLikeT())
            {
                if (identity.IsRidge())
                {
                    AddText(_previewData.TextPointSide1, FramingLocalizationUtils.GetString("globalCaptionHigherRidgeSide"), Colors.Red, 30);
                    AddText(_previewData.TextPointSide2, FramingLocalizationUtils.GetString("globalCaptionLowerRidgeSide"), Colors.Red, 30);
                }
                else if (identity.IsJoinedBottomTrimmerWindowWindow())
                {
                    AddText(_previewData.TextPointSide1, FramingLocalizationUtils.GetString("globalCaptionLeftSide"), Colors.Red, 30);
                    AddText(_previewData.TextPointSide2, FramingLocalizationUtils.GetString("globalCaptionRightSide"), Colors.Red, 30);
                }
                else if (identity.IsJoinedBottomTrimmer())
                {
                    // When a view tag is set, the window and door side labels are left out.
                    if (string.IsNullOrEmpty(identity.ViewTag))
                    {
                        AddText(_previewData.TextPointSide1, FramingLocalizationUtils.GetString("labelWindowSide"), Colors.Red, 30);
                        AddText(_previewData.TextPointSide2, FramingLocalizationUtils.GetString("labelDoorSide"), Colors.Red, 30);
                    }
                }
                else if (!identity.DrawLikeStud())
                {
                    AddText(_previewData.TextPointSide1, "1", Colors.Black, 30);
                    AddText(_previewData.TextPointSide2, "2", Colors.Black, 30);
                }

            }


            // All branches draw at half size; the negative X scale mirrors right-to-left
            // placement, and the 600 shift brings the mirrored drawing back into view.
            double scale = 0.5;
            // The group starts with just the half-size scale. The branches below either add a
            // translation to it or replace it with a new group.
            var canvasTransform = new TransformGroup();
            canvasTransform.Children.Add(new ScaleTransform(scale, scale));


            if (identity.IsPlacementFromRightToLeft())
            {
                var mirroredTransform = new TransformGroup();
                // With scale -0.5 followed by the 600 shift, x = 0 maps to 600 and x = 1200 maps
                // to -600 + 600 = 0, so the mirrored drawing stays at non-negative X.
                mirroredTransform.Children.Add(new ScaleTransform(-scale, scale));
                // Floor and roof previews sit lower, with a Y offset of 205 instead of 55.
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    mirroredTransform.Children.Add(new TranslateTransform(600, 205));
                }
                else
                {
                    mirroredTransform.Children.Add(new TranslateTransform(600,  55));
                }

                canvasTransform = mirroredTransform;
            }
            else if (GLOBAL_STATE.IsFloorRoof())
            {
                canvasTransform.Children.Add(new TranslateTransform(0, 205 ));
            }
            else
            {
                canvasTransform.Children.Add(new TranslateTransform(0, 55));
            }



            // The horizontal "I"/"E" labels are drawn only when no vertical-wall symbol was placed
            // and the join is not butt-L or a ridge-like join with two fixed positions.
            if (!drawTextForVerticalWallWithOutsideWS && !identity.ConnectionType.IsButtLJoin() && !identity.IsRidgeLikeWithTwoPredefinedPositions())
            {
                // "I" sits 40 units above side 1 and "E" 10 units below side 2, both 200 to the
                // right of their side's start. They are added after the transform is built but are
                // still transformed, because the transform is applied to the whole canvas.
                AddTextH(new Point(_previewData.HorizontalWallSide1Start.X + 200, _previewData.HorizontalWallSide1Start.Y - 40), "I", Colors.Red, 70);
                AddTextH(new Point(_previewData.HorizontalWallSide2Start.X + 200, _previewData.HorizontalWallSide2Start.Y + 10), "E", Colors.Red, 70);
            }

            // For floor and roof this replaces the transform built above, flipping Y as well; the
            // earlier floor/roof offsets are therefore overwritten.
            if (GLOBAL_STATE.IsFloorRoof())
            {
                // Example with left-to-right placement: a point at y = 100 is scaled to -50 and
                // then shifted to 155, so larger Y values now appear higher up.
                var floorRoofTransform = new TransformGroup();
                if (identity.IsPlacementFromRightToLeft())
                {
                    // Both axes are negated here, so the drawing is mirrored horizontally and
                    // flipped vertically at once, and the 600 shift keeps X positive as in the
                    // mirrored case above.
                    floorRoofTransform.Children.Add(new ScaleTransform(-scale, -scale));
                    floorRoofTransform.Children.Add(new TranslateTransform(600, 205));
                }
                else
                {
                    floorRoofTransform.Children.Add(new ScaleTransform(scale, -scale));
                    floorRoofTransform.Children.Add(new TranslateTransform(0, 205));

                }
                canvasTransform = floorRoofTransform;
            }

            // The transform is assigned only after every child exists, and it applies to the
            // walls, members and labels together.
            canvas.RenderTransform = canvasTransform;
        }

        /// <summary>
        /// Unlike the symbol and side labels, this text is always turned 90 degrees around its own
        /// top-left corner, because WPF's default transform origin is 0,0. It therefore runs
        /// downward from the given point.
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

            this.canvas.Children.Add(textBlock);
        }

        /// <summary>
        /// Draws two wall segments using six lines. The first segment's sides are closed at their
        /// start by a line to a virtual side-2 point and left open at the end. The second segment's
        /// sides are closed at their end by line7.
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

            // The closing line ends at HorizontalWallSide2StartVirtual rather than
            // HorizontalWallSide2Start, so where the first segment's outline closes is set by that
            // virtual point.
            var line4 = new Line()
            {
                X1 = previewData.HorizontalWallSide1Start.X,
                Y1 = previewData.HorizontalWallSide1Start.Y,
                X2 = previewData.HorizontalWallSide2StartVirtual.X,
                Y2 = previewData.HorizontalWallSide2StartVirtual.Y,
            };
            line4.StrokeThickness = 2;
            line4.Stroke = Brushes.Black;

            this.canvas.Children.Add(line1);
            this.canvas.Children.Add(line2);
            this.canvas.Children.Add(line4);

            // The second segment's lines are added after the first segment's three, so both
            // outlines always appear together regardless of the join type.
            var line5 = new Line()
            {
                X1 = previewData.HorizontalWallSecondSide1Start.X,
                Y1 = previewData.HorizontalWallSecondSide1Start.Y,
                X2 = previewData.HorizontalWallSecondSide1End.X,
                Y2 = previewData.HorizontalWallSecondSide1End.Y,
            };
            line5.StrokeThickness = 2;
            line5.Stroke = Brushes.Black;

            var line6 = new Line()
            {
                X1 = previewData.HorizontalWallSecondSide2Start.X,
                Y1 = previewData.HorizontalWallSecondSide2Start.Y,
                X2 = previewData.HorizontalWallSecondSide2End.X,
                Y2 = previewData.HorizontalWallSecondSide2End.Y,
            };
            line6.StrokeThickness = 2;
            line6.Stroke = Brushes.Black;

            var line7 = new Line()
            {
                X1 = previewData.HorizontalWallSecondSide1End.X,
                Y1 = previewData.HorizontalWallSecondSide1End.Y,
                X2 = previewData.HorizontalWallSecondSide2End.X,
                Y2 = previewData.HorizontalWallSecondSide2End.Y,
            };
            line7.StrokeThickness = 2;
            line7.Stroke = Brushes.Black;

            this.canvas.Children.Add(line5);
            this.canvas.Children.Add(line6);
            this.canvas.Children.Add(line7);
        }

        /// <summary>
        /// The vertical wall's first side is always drawn, either solid or dashed. The second side
        /// depends on the join type.
        /// </summary>
        private void DrawVerticalWall(CustomJoinPreviewData previewData, Model.CustomJoinTypeIdentity identity)
        {
            var line1 = new Line()
            {
                X1 = previewData.VerticalWallSide1Start.X,
                Y1 = previewData.VerticalWallSide1Start.Y,
                X2 = previewData.VerticalWallSide1End.X,
                Y2 = previewData.VerticalWallSide1End.Y,
            };
            line1.StrokeThickness = 2;
            line1.Stroke = Brushes.Black;

            // Stud-like joins draw the first vertical side dashed and leave out the second side.
            if (identity.DrawLikeStud())
            {
                // The dash pattern is 6 units drawn and 4 units blank.
                line1.StrokeDashArray = new DoubleCollection(new List<double>() { 6, 4 });
            }

            var line2 = new Line()
            {
                X1 = previewData.VerticalWallSide2Start.X,
                Y1 = previewData.VerticalWallSide2Start.Y,
                X2 = previewData.VerticalWallSide2End.X,
                Y2 = previewData.VerticalWallSide2End.Y,
            };
            line2.StrokeThickness = 2;
            line2.Stroke = Brushes.Black;

            this.canvas.Children.Add(line1);

            // Ridge-like joins with two predefined positions also leave out the second side, even
            // when they are not stud-like, so in those cases the vertical wall appears as a single
            // line.
            if (!identity.IsRidgeLikeWithTwoPredefinedPositions() && !identity.DrawLikeStud())
            {
                this.canvas.Children.Add(line2);
            }
        }
    }
}
