/*
 * Places generated beam shapes on a preview canvas and computes the transform that puts each one
 * in place. DrawBeams gets a join's items from BeemsGeneratorReinforcement and walks them in
 * order, carrying cursor points from item to item. It hands each cursor to _previewData and a
 * Y-rotation calculator to get the item's final top-left corner. GetRenderTransform turns that
 * corner into a translation, a rotation from GetRotateTransfrom and, for items not turned 90
 * degrees, a vertical shift or half-height scale. The flip helpers change the rotation angle in
 * place according to the tool and structure kind in GLOBAL_STATE and the join identity.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel.Controller;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Utilities;
using EltaTo.Wpf.Styles.Utilities;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View
{
    public class CustomJoinReinforcementUIBase
    {
        /// <summary>
        /// Target for every shape and label; the constructor sets it once.
        /// </summary>
        protected Canvas canvas;
        /// <summary>
        /// Layout data for the current join; DrawBeams and GetRotateTransfrom dereference it, so a
        /// derived class has to assign it before drawing.
        /// </summary>
        protected CustomJoinPreviewData _previewData;
        public CustomJoinReinforcementUIBase(Canvas canvas)
        {
            this.canvas = canvas;
        }
        /// <summary>
        /// Each item is placed relative to the ones before it, so the generator's list order is the
        /// drawing order.
        /// </summary>
        protected void DrawBeams(CustomJoinVm join)
        {
            var gen = new BeemsGeneratorReinforcement();
            var items = new List<BeamItemOnGrid>();
            // Any failure during generation is swallowed and items stays an empty list, so the
            // preview then shows walls without beams.
            try
            {
                items = gen.Generate(join);
            }
            catch
            {
            }
            // Shapes are treated as laid out from (10, 10); GetRenderTransform subtracts this
            // point, so that point maps onto the computed corner.
            var defaultItemsTopLeftPoint = new Point(10d, 10d);
            // spacedLeftTop is the spot just right of the last item, and groupLeftTop is the last
            // item's corner, used for stacking within a group. withPrevious is the corner of the
            // last group start that was not itself joined to its predecessor, and
            // firstInGroupLeftTop is the current group's first corner. All start at the canvas top
            // left.
            var spacedLeftTop = _previewData.CanvasTopLeft;
            var groupLeftTop = _previewData.CanvasTopLeft;
            var withPrevious = _previewData.CanvasTopLeft;
            var firstInGroupLeftTop = _previewData.CanvasTopLeft;
            var cdc = new CustomJoinYRotatedJoinToPreviousDrawCalculator();
            var dInfo = new CustomJoinDrawInfo();
            // Index of the item within items, passed on so _previewData can look at neighbouring
            // items.
            int j = 0;
            foreach (var item in items)
            {
                // Both branches place items the same way; the reinforcement environment draws
                // item.Round and the other branch draws item.Poly.
                if (join.IsWallReinforcementEnviroment)
                {
                    var defLeftTop = spacedLeftTop;
                    if (item.IndexInGroup == 0)
                    {
                        defLeftTop = spacedLeftTop;
                    }
                    else
                    {
                        defLeftTop = groupLeftTop;
                    }
                    cdc.OnNewGroupStart(item);
                    // JoinWithPrevious overlays the item on the start of the previous group,
                    // AttachToPrevious puts it right after the previous item, and other items keep
                    // the group or spaced cursor.
                    if (item.AllignType == JoinItemAllignType.JoinWithPrevious)
                    {
                        defLeftTop = withPrevious;
                    }
                    else if (item.AllignType == JoinItemAllignType.AttachToPrevious)
                    {
                        defLeftTop = spacedLeftTop;
                    }
                    defLeftTop = _previewData.GetItemsTopLeftPoint(item, 
                        defLeftTop, items, j, dInfo);
                    // The calculator may adjust the corner by reference after the preview data has
                    // computed it, and it is told the final corner once the shape is on the
                    // canvas.
                    cdc.OnYTranslationCalculated(item, ref defLeftTop);
                    item.Round.RenderTransform = GetRenderTransform(defLeftTop, defaultItemsTopLeftPoint, item, join);
                    canvas.Children.Add(item.Round);
                    cdc.OnNewGroupEnd(item, defLeftTop);
                    // After a group's last item, Y returns to the canvas top so the next group
                    // starts there; e.g. a last item at (100, 40) with width 30 gives
                    // spacedLeftTop (130, top Y).
                    if (item.IndexInGroup == item.TotalCountInGroup - 1)
                    {
                        defLeftTop = new Point(defLeftTop.X, _previewData.CanvasTopLeft.Y);
                    }
                    spacedLeftTop = new Point(defLeftTop.X + item.GetWidth(), defLeftTop.Y);
                    groupLeftTop = defLeftTop;
                    if (item.IndexInGroup == 0)
                    {
                        firstInGroupLeftTop = defLeftTop;
                        if (item.AllignType != JoinItemAllignType.JoinWithPrevious)
                        {
                            withPrevious = defLeftTop;
                        }
                    }
                    if (item.IndexInGroup == item.TotalCountInGroup - 1)
                    {
                        // dInfo records the group's span, from its first corner to the point after
                        // its last item, and later GetItemsTopLeftPoint calls receive it.
                        dInfo.OnGroupDrawEnd(firstInGroupLeftTop, spacedLeftTop, item);
                    }
                }
                else
                {
                    // Same cursor choice as the reinforcement branch, written as one conditional.
                    var defLeftTop = item.IndexInGroup == 0 ? spacedLeftTop : groupLeftTop;
                    cdc.OnNewGroupStart(item);
                    if (item.AllignType == JoinItemAllignType.JoinWithPrevious)
                    {
                        defLeftTop = withPrevious;
                    }
                    else if (item.AllignType == JoinItemAllignType.AttachToPrevious)
                    {
                        defLeftTop = spacedLeftTop;
                    }
                    // now calculate relative position
                    // first calc our position 
                    defLeftTop = _previewData.GetItemsTopLeftPoint(item, 
                        defLeftTop, items, j, dInfo);
                    cdc.OnYTranslationCalculated(item, ref defLeftTop);
                    item.Poly.RenderTransform = GetRenderTransform(defLeftTop, defaultItemsTopLeftPoint, item, join);
                    canvas.Children.Add(item.Poly);
                    cdc.OnNewGroupEnd(item, defLeftTop);

                    if (item.IndexInGroup == item.TotalCountInGroup - 1)
                    {
                        defLeftTop = new Point(defLeftTop.X, _previewData.CanvasTopLeft.Y);
                    }
                    spacedLeftTop = new Point(defLeftTop.X + item.GetWidth(), defLeftTop.Y);
                    groupLeftTop = defLeftTop;
                    if (item.IndexInGroup == 0)
                    {
                        firstInGroupLeftTop = defLeftTop;
                        if (item.AllignType != JoinItemAllignType.JoinWithPrevious)
                        {
                            withPrevious = defLeftTop;
                        }
                    }
                    if (item.IndexInGroup == item.TotalCountInGroup - 1)
                    {
                        dInfo.OnGroupDrawEnd(firstInGroupLeftTop, spacedLeftTop, item);
                    }
                }
                j++;
            }
        }

        /// <summary>
        /// The order matters: translation first, then rotation about the item's placed centre, then
        /// any shift or scale, all in canvas coordinates.
        /// </summary>
        protected Transform GetRenderTransform(Point currentItemTopLeft,
            Point defaultItemsTopLeftPoint, BeamItemOnGrid item, CustomJoinVm join)
        {
            var tg = new TransformGroup();
            // With the default (10, 10) and a corner of (130, 40), the shape moves by (120, 30).
            var placeTransform = new TranslateTransform(currentItemTopLeft.X - defaultItemsTopLeftPoint.X,
                currentItemTopLeft.Y - defaultItemsTopLeftPoint.Y);
            tg.Children.Add(placeTransform);
            var rt = GetRotateTransfrom(currentItemTopLeft, item, join.Identity);
            tg.Children.Add(rt);
            if (join.IsWallReinforcementEnviroment)
            {
                if (!item.Rotate90)
                {
                    if ((item.RotatedPosition == default(JoinItemRotatedPositionType)
                        || item.RotatedPosition == JoinItemRotatedPositionType.Center
                        || item.RotatedPosition == JoinItemRotatedPositionType.Internal
                        || item.RotatedPosition == JoinItemRotatedPositionType.OppositeSideOfConnectedWall
                        || (item.RotatedPosition.IsPositionNearConnectedWall()
                            && !item.RotatedPosition.IsInternalOutsideForDrawReasons())))
                    {
                        // Center, default and opposite-side positions move the round down, while
                        // Internal and near-wall positions leave it at the top. Example: item
                        // Height 40, round Height 10 and top margin 4 give 20 - 5 - 2 = 13 for
                        // Center and 40 - 10 - 4 = 26 otherwise.
                        if (item.RotatedPosition != JoinItemRotatedPositionType.Internal
                            && !item.RotatedPosition.IsPositionNearConnectedWall())
                        {
                            if (item.RotatedPosition == JoinItemRotatedPositionType.Center)
                            {
                                var roundHeight = item.Height / 2 - item.Round.Height / 2 - item.Round.Margin.Top / 2;
                                tg.Children.Add(new TranslateTransform(0, roundHeight));
                            }
                            else
                            {
                                var roundHeight = item.Height - item.Round.Height - item.Round.Margin.Top;
                                tg.Children.Add(new TranslateTransform(0, roundHeight));
                            }
                        }
                        tg.Children.Add(new ScaleTransform(1, 1, currentItemTopLeft.X, currentItemTopLeft.Y));
                    }
                }
            } else
            {
                if (!item.Rotate90)
                {
                    // Center is not in this list, so Center polys outside the reinforcement
                    // environment get no shift or scale.
                    if ((item.RotatedPosition == default(JoinItemRotatedPositionType)
                        || item.RotatedPosition == JoinItemRotatedPositionType.Internal
                        || item.RotatedPosition == JoinItemRotatedPositionType.OppositeSideOfConnectedWall
                        || (item.RotatedPosition.IsPositionNearConnectedWall()
                            && !item.RotatedPosition.IsInternalOutsideForDrawReasons())))
                    {
                        // The scale is centred on the item's top, so Internal and near-wall items
                        // are squeezed into the upper half. Other items are first moved down by
                        // their full height, so after halving they fill the lower half: with
                        // Height 40, top y maps to y + 20 and y + 40 stays at y + 40.
                        if (item.RotatedPosition == JoinItemRotatedPositionType.Internal
                            || item.RotatedPosition.IsPositionNearConnectedWall())
                        {
                            var st = new ScaleTransform(1, 0.5, currentItemTopLeft.X, currentItemTopLeft.Y);
                            tg.Children.Add(st);
                        }
                        else
                        {
                            var farSideShift = new TranslateTransform(0, item.Height);
                            tg.Children.Add(farSideShift);
                            var st = new ScaleTransform(1, 0.5, currentItemTopLeft.X, currentItemTopLeft.Y);
                            tg.Children.Add(st);
                        }
                    }
                }
            }
            return tg;
        }
        /// <summary>
        /// r stays referenced after it is added to the group, so later changes to its Angle still
        /// take effect in the returned transform.
        /// </summary>
        private Transform GetRotateTransfrom(Point currentItemTopLeft,
            BeamItemOnGrid item, CustomJoinTypeIdentity identity)
        {
            var tg = new TransformGroup();
            var r = new RotateTransform
            {
                CenterX = currentItemTopLeft.X + item.Width / 2,
                CenterY = currentItemTopLeft.Y + item.Height / 2
            };
            // Lets FlipStandartStud add r only when it is missing. It stays false on the 90-degree
            // path even though r is added there, and that path never reaches FlipStandartStud.
            bool isRotateTransformApplied = false;
            if (item.Rotate90)
            {
                // Rotate180 together with Rotate90 gives a quarter turn the other way: -90 instead
                // of 90.
                if (item.Rotate180)
                {
                    r.Angle = -90;
                }
                else
                {
                    r.Angle = 90;
                }
                tg.Children.Add(r);
                tg.Children.Add(_previewData.GetRotate90TranslateTransform(item));
                // Each flip below negates the angle in place, so the final sign depends on how
                // many apply: an even count leaves 90 as 90 and an odd count gives -90.
                if (item.RotatedPosition.IsPositionNearConnectedWall() && GLOBAL_STATE.IsSteelTool())
                {
                    r.Angle = -r.Angle;
                }
                if (GLOBAL_STATE.IsSteelTool() 
                    && identity.IsTrimmerOrKing() && !GLOBAL_STATE.IsSteelFloorRoof())
                {
                    FlipRotated90Stud(item, identity, r);
                }
                if (GLOBAL_STATE.IsWoodWall())
                {
                    // A failure while reading the connection type is ignored and leaves the angle
                    // as it is.
                    try
                    {
                        var types = identity.ConnectionType;
                        var isLJoin = WallJoinTypeUtils.IsInternalLJoins(types) || WallJoinTypeUtils.IsInternalVJoins(types);
                        if (isLJoin)
                        {
                            FlipRotateTransformsAngle(r);
                        }
                    }
                    catch
                    {
                    }
                }
            } else if (item.Rotate180)
            {
                // A half turn without Rotate90 is the one case where r is added here and marked as
                // applied.
                r.Angle = 180;
                tg.Children.Add(r);
                isRotateTransformApplied = true;
            }
            // Headers and top supports not turned 90 degrees get the half-turn flip; on walls this
            // happens only with the wood tool.
            if (identity.IsHeader() || identity.IsTopSupport())
            {
                if (!item.Rotate90)
                {
                    if (!GLOBAL_STATE.IsWall()
                        || (GLOBAL_STATE.IsWall() && GLOBAL_STATE.IsWoodTool()))
                    {
                        FlipStandartStud(r, isRotateTransformApplied, tg);
                    }
                }
            }
            if (GLOBAL_STATE.IsSteelTool() && item.RotatedPosition.IsPositionNearConnectedWall() && identity.IsLikeT())
            {
                FlipRotateTransformsAngle(r);
            }
            // For items not turned 90 degrees, at most one of these flips applies. Wood floors and
            // roofs flip everything but trimmers and kings; elsewhere trimmers and kings flip, or
            // else steel sills off walls flip.
            if (!item.Rotate90)
            {
                if (GLOBAL_STATE.IsWoodFloorRoof())
                {
                    if (!identity.IsTrimmerOrKing())
                    {
                        FlipStandartStud(r, isRotateTransformApplied, tg);
                    }
                } else if (identity.IsTrimmerOrKing())
                { 
                    FlipStandartStud(r, isRotateTransformApplied, tg);
                } else if (identity.IsSill() && GLOBAL_STATE.IsSteelTool() && !GLOBAL_STATE.IsWall())
                {
                    FlipStandartStud(r, isRotateTransformApplied, tg);
                }
            }
            return tg;
        }
        /// <summary>
        /// Negates the angle, then negates it back for near-wall items of T-like joins, so those
        /// keep their angle.
        /// </summary>
        private static void FlipRotated90Stud(BeamItemOnGrid item, CustomJoinTypeIdentity identity, RotateTransform rotateTransform)
        {
            FlipRotateTransformsAngle(rotateTransform);
            if (item.RotatedPosition.IsPositionNearConnectedWall() && identity.IsLikeT())
            {
                FlipRotateTransformsAngle(rotateTransform);
            }
        }
        public static void FlipRotateTransformsAngle(RotateTransform rotateTransform)
        {
            rotateTransform.Angle = -rotateTransform.Angle;
        }
        /// <summary>
        /// Toggles between 0 and 180 degrees and leaves any other angle unchanged; an unrotated
        /// item gets 180, and a Rotate180 item returns to 0. The transform is added only if it was
        /// not added before, so the new angle takes effect either way.
        /// </summary>
        private static void FlipStandartStud(RotateTransform rotateTransform
            , bool isRotateTransformApplied, TransformGroup t)
        {
            if (DoubleUtilities.IsDoublesEqual(rotateTransform.Angle, 0))
            {
                rotateTransform.Angle = 180;
            }
            else if (DoubleUtilities.IsDoublesEqual(rotateTransform.Angle, 180))
            {
                rotateTransform.Angle = 0;
            }
            if (!isRotateTransformApplied)
            {
                t.Children.Add(rotateTransform);
            }
        }
        /// <summary>
        /// Places bold text with its top-left corner at the point, in canvas coordinates that the
        /// canvas transform later scales and flips.
        /// </summary>
        protected void AddText(Point point, string text, Color color, int fontSize)
        {
            var textBlock = new TextBlock();
            textBlock.Text = text;
            textBlock.FontSize = fontSize;
            textBlock.FontWeight = FontWeights.Bold;
            textBlock.Foreground = ColorUtils.SolidColorBrushFromColor(color);
            Canvas.SetLeft(textBlock, point.X);
            Canvas.SetTop(textBlock, point.Y);
            canvas.Children.Add(textBlock);
        }
    }
}
