/*
 * Lays out and draws the beam polygons of a custom join preview on a WPF Canvas. DrawBeams builds
 * BeamItemOnGrid items from the join, walks them in order with a running horizontal cursor, and
 * lets the shared preview data adjust each item's top-left point. Each polygon gets a render
 * transform before it is added to the canvas. The transform is a translation, then a rotation
 * chosen from the item's rotate flags, the join identity and GLOBAL_STATE tool checks, then shifts
 * and half-height scales that depend on position. SetPreviewData must be called before DrawBeams,
 * because the preview data supplies the canvas origin, per-item placement and the 90-degree
 * translation.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel.Controller;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Wpf.Styles.Utilities;
using EltaTo.Utilities;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View
{
    public class CustomJoinUIBase
    {
        /// <summary>
        /// Receives every drawn polygon and text label; nothing here removes children, so repeated
        /// draws accumulate.
        /// </summary>
        protected Canvas canvas;
        /// <summary>
        /// Null until SetPreviewData runs; DrawBeams and GetRotateTransfrom dereference it without
        /// a check.
        /// </summary>
        protected CustomJoinPreviewData _previewData = null;
        public CustomJoinUIBase(Canvas canvas)
        {
            this.canvas = canvas;
        }
        /// <summary>
        /// Returns the generated items, already placed on the canvas; an empty list (failed
        /// generation) draws nothing.
        /// </summary>
        public List<BeamItemOnGrid> DrawBeams(CustomJoinVm join)
        {
            var items = GenerateItems(join);
			// Subtracted from each target point in GetRenderTransform, so the translation is
			// measured relative to (10,10).
			var itemsDefaultTopLeftPoint = new Point(10, 10);

            // Running cursor: where the next item starts by default, advanced by each item's
            // width.
            var curentItemTopLeft = _previewData.CanvasTopLeft;
            // Top-left of the first item of the latest group whose first item was not
            // JoinWithPrevious; JoinWithPrevious items restart here.
            var attachToPreviousTopLeft = _previewData.CanvasTopLeft;
            // Top-left of the current group's first item whatever its align type, passed to info
            // when the group ends.
            var attachToPreviousTopLeftForLastElement = _previewData.CanvasTopLeft;
            var joinWithNextTranslation = new CustomJoinYRotatedJoinToPreviousDrawCalculator();
            var info = new CustomJoinDrawInfo();
            var itemIndex = 0;
            foreach (var item in items)
            {
                var currentItemTopLeft = curentItemTopLeft;
                joinWithNextTranslation.OnNewGroupStart(item);
                // JoinWithPrevious rewinds to the start of the previous group instead of
                // continuing from the cursor; AttachToPrevious keeps the cursor.
                if (item.AllignType == JoinItemAllignType.JoinWithPrevious)
                {
                    currentItemTopLeft = attachToPreviousTopLeft;
                }
                else if (item.AllignType == JoinItemAllignType.AttachToPrevious)
                {
                    currentItemTopLeft = curentItemTopLeft;
                }
                // The preview data may move the point further, using all items, this item's index
                // and the accumulated group info.
                currentItemTopLeft = _previewData.GetItemsTopLeftPoint(item, currentItemTopLeft, items, itemIndex, info);

                // Passed by ref, so the calculator may change the Y position used for drawing.
                joinWithNextTranslation.OnYTranslationCalculated(item, ref currentItemTopLeft);

                // The transform is built from the final point, so later changes to
                // currentItemTopLeft don't move this polygon.
                item.Poly.RenderTransform = GetRenderTransform(currentItemTopLeft, itemsDefaultTopLeftPoint, item, join.Identity);
                canvas.Children.Add(item.Poly);

				joinWithNextTranslation.OnNewGroupEnd(item, currentItemTopLeft);
                // The Y reset after the last item of a group only feeds the cursor for the next
                // item, since this item is already drawn.
                if (item.IndexInGroup == item.TotalCountInGroup - 1)
                {
                    //Reset the current item top left point for elements with join with next for next loop iteration as it should not be affected by other size elements
                    currentItemTopLeft = new Point(currentItemTopLeft.X, _previewData.CanvasTopLeft.Y);
                }

                // E.g. an item drawn at (40,10) with width 25 moves the cursor to (65,10).
                curentItemTopLeft = new Point(currentItemTopLeft.X + item.GetWidth(), currentItemTopLeft.Y);
                // The first item of a group records its own top-left, not the advanced cursor.
                if (item.IndexInGroup == 0)
                {
                    attachToPreviousTopLeftForLastElement = currentItemTopLeft;
                    if (item.AllignType != JoinItemAllignType.JoinWithPrevious)
                        attachToPreviousTopLeft = currentItemTopLeft;
                }
                if (item.IndexInGroup == item.TotalCountInGroup - 1)
                {
                    // Reports the group's first top-left and the cursor after its last item, which
                    // GetItemsTopLeftPoint can use for later items.
                    info.OnGroupDrawEnd(attachToPreviousTopLeftForLastElement, curentItemTopLeft, item);
                }
                itemIndex++;
            }

            return items;
        }

        /// <summary>
        /// Any exception from the generator is swallowed and an empty list is returned; subclasses
        /// may override generation.
        /// </summary>
        protected virtual List<BeamItemOnGrid> GenerateItems(CustomJoinVm join)
        {
            var items = new List<BeamItemOnGrid>(); 
            try
            {
                var generator = new BeamsGenerator();
                items = generator.Generate(join.Items, false);
            }
            catch
            {
            }
            return items;
        }

        /// <summary>
        /// Children of the group apply in order: translation, rotation group, then
        /// position-dependent shifts and vertical scales.
        /// </summary>
        protected Transform GetRenderTransform(Point currentItemTopLeft, Point defaultItemsTopLeftPoint, BeamItemOnGrid item, CustomJoinTypeIdentity identity)
        {
            var result = new TransformGroup();

            #region Move the triangle to the new grid
            // E.g. a target top-left of (50,30) gives a shift of (40,20) from the default (10,10).
            Transform trans = new TranslateTransform(currentItemTopLeft.X - defaultItemsTopLeftPoint.X, currentItemTopLeft.Y - defaultItemsTopLeftPoint.Y);
            result.Children.Add(trans); 
            #endregion

            // The rotation centre is computed from the translated point, so it must follow the
            // translation.
            var rotateTransform = GetRotateTransfrom(currentItemTopLeft, item, identity);
            result.Children.Add(rotateTransform);

            #region AllignType
            // Straight, internal and near-wall positions (except internal-outside ones) get
            // squeezed to half height when not rotated 90 degrees.
            if (!item.Rotate90)
            {
				if (item.RotatedPosition == JoinItemRotatedPositionType.OriginalStraight || item.RotatedPosition == JoinItemRotatedPositionType.Internal || item.RotatedPosition == JoinItemRotatedPositionType.OppositeSideOfConnectedWall || item.RotatedPosition.IsPositionNearConnectedWall() && !item.RotatedPosition.IsInternalOutsideForDrawReasons())
				{ 
					// These cases scale in place; the remaining ones first shift down one full
					// height before halving.
					if (item.RotatedPosition == JoinItemRotatedPositionType.Internal && !identity.ConnectionType.IsInternalLJoins() || item.RotatedPosition == JoinItemRotatedPositionType.OriginalStraight && identity.ConnectionType.IsInternalLJoins() || item.RotatedPosition.IsPositionNearConnectedWall())
                    {
                        // Scaling around the top-left keeps the top edge fixed: height 60 becomes
                        // 30 spanning Y to Y+30.
                        var scale = new ScaleTransform(1, 0.5, currentItemTopLeft.X, currentItemTopLeft.Y);
                        result.Children.Add(scale);
                    }
                    else
                    {
                        Transform heightShift = new TranslateTransform(0, item.Height);
                        result.Children.Add(heightShift);

                        var scale = new ScaleTransform(1, 0.5, currentItemTopLeft.X, currentItemTopLeft.Y);
                        result.Children.Add(scale);
                    }
                }
            }
            if (!item.Rotate90)
            {
                // Positions drawn outside for display reasons are moved above or below the item's
                // slot.
                if (item.RotatedPosition.IsInternalOutsideForDrawReasons() || item.RotatedPosition.IsExternalOutsideForDrawReasons())
                {
                    if (item.RotatedPosition.IsInternalOutsideForDrawReasons() && (!identity.ConnectionType.IsInternalLJoins() || item.RotatedPosition == JoinItemRotatedPositionType.OutsideNearConnectedWall) || identity.ConnectionType.IsInternalLJoins() && item.RotatedPosition.IsExternalOutsideForDrawReasons() && item.RotatedPosition != JoinItemRotatedPositionType.OppositeSideOfConnectedWall)
                    {
                        // Shift up one full height, then halve around the top-left.
                        Transform heightShift = new TranslateTransform(0, -item.Height);
                        result.Children.Add(heightShift);

                        var scale = new ScaleTransform(1, 0.5, currentItemTopLeft.X, currentItemTopLeft.Y);
                        result.Children.Add(scale);
                    }
                    else if (item.RotatedPosition.IsExternalOutsideForDrawReasons() || identity.ConnectionType.IsInternalLJoins() && item.RotatedPosition.IsInternalOutsideForDrawReasons())
                    {
                        if (item.RotatedPosition == JoinItemRotatedPositionType.OppositeSideOfConnectedWall)
                        {
                            // Opposite side of the connected wall gets only a half-height shift
                            // and keeps full height.
                            Transform trans11 = new TranslateTransform(0, item.Height / 2);
                            result.Children.Add(trans11);
                        }
                        else
                        {
                            Transform trans11 = new TranslateTransform(0, item.Height);
                            result.Children.Add(trans11);

                            // Scaling around the bottom edge (Y+Height) keeps that edge fixed
                            // while halving.
                            var scale = new ScaleTransform(1, 0.5, currentItemTopLeft.X, currentItemTopLeft.Y + item.Height);
                            result.Children.Add(scale);
                        }
                    }
                }
            }
            #endregion

            return result;
        }
        /// <summary>
        /// The rotate transform joins the group only in the Rotate90 or Rotate180 branches or
        /// through FlipStandartStud; its angle may be negated or toggled afterwards.
        /// </summary>
        private Transform GetRotateTransfrom(Point currentItemTopLeft, BeamItemOnGrid item, CustomJoinTypeIdentity identity)
        {
            var result = new TransformGroup();
            #region Rotation angle
            // E.g. top-left (40,10), width 20, height 60 gives centre (50,40).
            RotateTransform rotateTransform = new RotateTransform
            {
                CenterX = currentItemTopLeft.X + item.Width / 2,
                CenterY = currentItemTopLeft.Y + item.Height / 2
            };
            // True only when the 180 branch already added rotateTransform, so FlipStandartStud
            // won't add it.
            var usedStandartStud = false;
            if (item.Rotate90)
            {
                if (item.Rotate180)
                {
                    rotateTransform.Angle = -90;
                }
                else
                {
                    rotateTransform.Angle = 90;
                }

                // Later angle negations still take effect because the group holds this same
                // instance.
                result.Children.Add(rotateTransform);
                // The preview data's translation runs after the rotation.
                result.Children.Add(_previewData.GetRotate90TranslateTransform(item));

                if (item.RotatedPosition.IsPositionNearConnectedWall() && GLOBAL_STATE.IsSteelTool())
                {//Steel and near connected walls
                    rotateTransform.Angle = -rotateTransform.Angle;
                }

                if (GLOBAL_STATE.IsSteelTool() && identity.IsTrimmerOrKing() && !GLOBAL_STATE.IsSteelFloorRoof())
                {
                    // Negates the angle, except near a connected wall on T-like joins, where it is
                    // negated twice and stays unchanged.
                    FlipRotated90Stud(item, identity, rotateTransform);
                }
                if (GLOBAL_STATE.IsWoodWall())
                {
                    var isInternalJoins = false;
                    // If reading the connection type throws, isInternalJoins stays false and no
                    // flip happens.
                    try
                    {
                        WallJoinType type = identity.ConnectionType;
                        isInternalJoins = type.IsInternalLJoins() || type.IsInternalVJoins();
                    }
                    catch
                    {

                    }
                    if (isInternalJoins)
                    {
                        FlipRotateTransformsAngle(rotateTransform);
                    }
                }
            }
            else if (item.Rotate180)
            {
                rotateTransform.Angle = 180;
                result.Children.Add(rotateTransform);
                usedStandartStud = true;
            }

            // Headers and top supports are turned 0/180 when not rotated 90 degrees, except on
            // non-wood wall tools.
            if (identity.IsHeader() || identity.IsTopSupport())
            {
                if (!item.Rotate90)
                {
                    if (!GLOBAL_STATE.IsWall() || GLOBAL_STATE.IsWall() && GLOBAL_STATE.IsWoodTool())
                    {
                        FlipStandartStud(rotateTransform, usedStandartStud, result);
                    }
                }
            }

            if (GLOBAL_STATE.IsSteelTool() &&  item.RotatedPosition.IsPositionNearConnectedWall() && identity.IsLikeT())
            {
                FlipRotateTransformsAngle(rotateTransform);
            }

            // For unrotated items, wood floor/roof flips everything but trimmers and kings; other
            // tools flip trimmers/kings and some plate types.
            if (!item.Rotate90)
            {
                if (GLOBAL_STATE.IsWoodFloorRoof())
                {
                    if (!identity.IsTrimmerOrKing())
                    {
                        FlipStandartStud(rotateTransform, usedStandartStud, result);
                    }
                }
                else
                {
                    if (identity.IsTrimmerOrKing())
                    {
                        FlipStandartStud(rotateTransform, usedStandartStud, result);
                    }
                    else
                    {
                        if ((identity.StudType == StudType.TopStud || identity.StudType == StudType.BottomPad) && (!GLOBAL_STATE.IsSteelTool() || GLOBAL_STATE.IsWall()))
                        {
                            FlipStandartStud(rotateTransform, usedStandartStud, result);
                        }
                        else if (identity.IsHorizontalDrawingRotatedAsBottomPlate() && GLOBAL_STATE.IsSteelTool() && !(GLOBAL_STATE.IsWall())) //Steel FloorRoof display bottom plate as UF-C
                        {
                            FlipStandartStud(rotateTransform, usedStandartStud, result);
                        }
                        else if (identity.IsSill() && GLOBAL_STATE.IsSteelTool() && !(GLOBAL_STATE.IsWall())) //Steel FloorRoof display bottom plate as UF-C
                        {
                            FlipStandartStud(rotateTransform, usedStandartStud, result);
                        }
                    }
                }
            }

            #endregion
            return result;
        }

        /// <summary>
        /// Net effect: negate the angle, unless near a connected wall on a T-like join, where the
        /// two negations cancel.
        /// </summary>
        private static void FlipRotated90Stud(BeamItemOnGrid item, CustomJoinTypeIdentity identity, RotateTransform rotateTransform)
        {
            FlipRotateTransformsAngle(rotateTransform);
            if (item.RotatedPosition.IsPositionNearConnectedWall() && identity.IsLikeT())
            {
                FlipRotateTransformsAngle(rotateTransform);
            }
        }
        /// <summary>
        /// Negation: 90 becomes -90; an angle of 0 stays 0.
        /// </summary>
        public static void FlipRotateTransformsAngle(RotateTransform rotateTransform)
        {
            rotateTransform.Angle = -rotateTransform.Angle;
        }

        /// <summary>
        /// Toggles 0 and 180; any other angle, such as 90, is left as is. The transform is added to
        /// the group unless already applied.
        /// </summary>
        private static void FlipStandartStud(RotateTransform rotateTransform, bool isRotateTransformApplied, TransformGroup t)
        {
            if (rotateTransform.Angle.IsDoublesEqual(0))
            {
                rotateTransform.Angle = 180;
            }
            else if (rotateTransform.Angle.IsDoublesEqual(180))
            {
                rotateTransform.Angle = 0;
            }

            if (!isRotateTransformApplied)
            {
                t.Children.Add(rotateTransform);
            }
        }
        /// <summary>
        /// Places a bold label with its top-left at point on the canvas.
        /// </summary>
        protected void AddText(Point point, string text, System.Windows.Media.Color color, int fontSize)
        {
            TextBlock textBlock = new TextBlock();
            textBlock.Text = text;
            textBlock.FontSize = fontSize;
            textBlock.FontWeight = FontWeights.Bold;
            textBlock.Foreground = ColorUtils.SolidColorBrushFromColor(color);
            Canvas.SetLeft(textBlock, point.X);
            Canvas.SetTop(textBlock, point.Y);
            if (GLOBAL_STATE.IsFloorRoof())
            {
                // Mirrors the text vertically about its own top-left, so it extends upward from
                // point.
                textBlock.RenderTransform = new ScaleTransform(1, -1);
            }
            this.canvas.Children.Add(textBlock);
        }

        /// <summary>
        /// Walks up the visual tree from the child's parent, never returning the child itself;
        /// returns null when the root is reached without a match.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);
            if (parentObject == null) return null;

            T parent = parentObject as T;
            if (parent != null)
            {
                return parent;
            }
            else
            {
                return FindParent<T>(parentObject);
            }
        }
        /// <summary>
        /// Must be called before DrawBeams; replaces the data for later draws.
        /// </summary>
        public void SetPreviewData(CustomJoinPreviewData previewData)
        {
            _previewData = previewData;
        }
    }
}
