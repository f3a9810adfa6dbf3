/*
 * Computes the canvas geometry for previewing a custom framing join. This covers the outline
 * points of the horizontal and vertical walls, where labels go, and the top-left point of each
 * beam item placed in the join. The constructor stores the join identity and calls SetPoints.
 * SetPoints picks offsets from the join type, fixes CanvasTopLeft, calls SetWallPoints for the
 * wall polylines, and then derives the side, internal, external and center anchors from
 * CanvasTopLeft. GetItemsTopLeftPoint later reads those anchors, plus what previouslyDrawnInfo
 * returns, to place each item. GetRotate90TranslateTransform gives the shift for items drawn
 * rotated by 90 degrees, with Y growing downward as on a WPF canvas.
 */
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View;
/// <summary>
/// All state is computed once in the constructor; the public point fields are plain fields, so
/// callers read them directly after construction.
/// </summary>
public class CustomJoinPreviewData
{
    /// <summary>
    /// Reference corner for all item anchors: (WidthOffset, HeightOffset) for most joins, moved
    /// right by _joiningWallWidth for T butt, F and T joins, e.g. (300, 50) with the default
    /// offsets.
    /// </summary>
    public Point CanvasTopLeft;

    /// <summary>
    /// Vertical wall outline: two parallel lines _wallWidth apart in X; all four are reset to the
    /// origin for totally free ends and F splitted joins.
    /// </summary>
    public Point VerticalWallSide1Start;
    public Point VerticalWallSide2Start;
    public Point VerticalWallSide1End;
    public Point VerticalWallSide2End;

    /// <summary>
    /// Horizontal wall outline: side 2 lies _wallWidth below side 1 and both run to X 5000, or 5200
    /// for F joins.
    /// </summary>
    public Point HorizontalWallSide1Start;
    public Point HorizontalWallSide2Start;
    /// <summary>
    /// Copy of the side 2 start taken before the F join change to it, or the side 1 start for T
    /// butt joins.
    /// </summary>
    public Point HorizontalWallSide2StartVirtual;
    public Point HorizontalWallSide1End;
    public Point HorizontalWallSide2End;

    /// <summary>
    /// Top-left anchors for each item position, all on the CanvasTopLeft row; SetPoints fills them
    /// and GetItemsTopLeftPoint reads them.
    /// </summary>
    protected Point _externalSide1TopLeft;
    protected Point _externalSide2TopLeft;
    protected Point _internalSide1TopLeft;
    protected Point _internalSide2TopLeft;
    protected Point _side1CenterTopLeft;
    protected Point _side2CenterTopLeft;
    protected Point _centerTopLeft;

    /// <summary>
    /// ConnectionType copied from _identity in the constructor; WallJoinTypeUtils checks use it,
    /// while the identity's own checks go through _identity.
    /// </summary>
    protected readonly WallJoinType _jointType;
    protected CustomJoinTypeIdentity _identity;

    public double WallWidth
    {
        get { return _wallWidth; }
    }

    public double WidthOffset
    {
        get { return _widthOffset; }
        set { _widthOffset = value; }
    }

    /// <summary>
    /// Y of the top horizontal wall line; SetPoints changes it from 50 to 40 for T butt joins
    /// before SetWallPoints reads it.
    /// </summary>
    protected double HeightOffset
    {
        get { return _heightOffset; }
        set { _heightOffset = value; }
    }

    /// <summary>
    /// Fixed sizes: _width is one unrotated item's extent along X and the step between items in a
    /// group, _height takes its place for rotated items, and _wallWidth is the gap between the two
    /// lines of a wall.
    /// </summary>
    protected double _heightOffset = 50;
    protected readonly double _height = 200;
    protected readonly double _wallWidth = 200;
    protected readonly double _width = 50;
    protected double _widthOffset = 100;

    /// <summary>
    /// Second horizontal wall segment; only F splitted joins set it, otherwise all four points stay
    /// at the origin.
    /// </summary>
    public Point HorizontalWallSecondSide1Start = new Point(0, 0);
    public Point HorizontalWallSecondSide2Start = new Point(0, 0);
    public Point HorizontalWallSecondSide1End = new Point(0, 0);
    public Point HorizontalWallSecondSide2End = new Point(0, 0);


    /// <summary>
    /// Distance between the side 1 and side 2 anchors; SetPoints sets it to 0 for stud-like
    /// drawing, which pulls the side 2 and center anchors onto CanvasTopLeft.
    /// </summary>
    protected double _joiningWallWidth = 200;

    /// <summary>
    /// Label positions; they keep (-100, -100) unless SetPoints chooses a position for the join
    /// type.
    /// </summary>
    public Point TextPoint = new Point(-100, -100);
    public Point TextPointSide1 = new Point(-100, -100);
    public Point TextPointSide2 = new Point(-100, -100);

    /// <summary>
    /// SetPoints is virtual, so an override runs here before any derived constructor body and sees
    /// only derived field initializers, not state assigned in that body.
    /// </summary>
    public CustomJoinPreviewData(CustomJoinTypeIdentity jointType)
    {
        _identity = jointType;
        _jointType = jointType.ConnectionType;
        SetPoints();
    }
    /// <summary>
    /// Order matters: offsets first, then CanvasTopLeft, then SetWallPoints, which reads
    /// WidthOffset and HeightOffset, then labels, which read the wall points, then anchors, which
    /// read CanvasTopLeft.
    /// </summary>
    protected virtual void SetPoints()
    {
        // Ridge-like joins get a left margin of 400; the stud check below runs later and wins if
        // both hold, giving 600.
        if (_identity.IsRidgeLikeWithTwoPredefinedPositions())
        {
            WidthOffset = 400;
        }

        if (_identity.DrawLikeStud())
        {
            _joiningWallWidth = 0;
            WidthOffset = 600;
        }

        CanvasTopLeft = new Point(WidthOffset, HeightOffset);
        // T butt changes HeightOffset first, so both CanvasTopLeft and the wall lines drawn later
        // use Y 40.
        if (WallJoinTypeUtils.IsTButt(_jointType))
        {
            HeightOffset = 40.0;
            CanvasTopLeft = new Point(WidthOffset + _joiningWallWidth, HeightOffset);
        }
        else if (!WallJoinTypeUtils.IsTotalyFreeEnd(_jointType))
        {
            if (WallJoinTypeUtils.IsFJoin(_jointType))
            {
                CanvasTopLeft = new Point(WidthOffset + _joiningWallWidth, HeightOffset);
            }
            else if (WallJoinTypeUtils.IsTJoin(_jointType))
            {
                CanvasTopLeft = new Point(WidthOffset + _joiningWallWidth, HeightOffset);
            }
        }


        SetWallPoints();

        // Placed 20 right of and 90 above the top wall line's start; the L and LV block below runs
        // after and replaces it if both match.
        if (WallJoinTypeUtils.IsButtLJoin(_jointType) || WallJoinTypeUtils.IsFVJoin(_jointType) || _identity.IsCustomHeadersSills())
        {
            TextPoint = new Point(HorizontalWallSide1Start.X + 20, HorizontalWallSide1Start.Y - 90);
        }

        if (WallJoinTypeUtils.IsLJoin(_jointType) || WallJoinTypeUtils.IsLVJoin(_jointType))
        {
            TextPoint = new Point(VerticalWallSide2End.X + 100, VerticalWallSide2End.Y - 100);
        }

        // Side labels sit 55 above the ends of the two vertical lines; for ridge-like joins the
        // next block overrides both relative to side 1 only, 210 to its left and 18 to its right.
        if (WallJoinTypeUtils.IsLJoin(_jointType) || WallJoinTypeUtils.IsLVJoin(_jointType) || WallJoinTypeUtils.IsTJoin(_jointType))
        {
            TextPointSide2 = new Point(VerticalWallSide2End.X + 0, VerticalWallSide2End.Y - 55);
            TextPointSide1 = new Point(VerticalWallSide1End.X - 18, VerticalWallSide1End.Y - 55);
        }

        if (_identity.IsRidgeLikeWithTwoPredefinedPositions())
        {
            TextPointSide1 = new Point(VerticalWallSide1End.X - 210, VerticalWallSide1End.Y - 55);
            TextPointSide2 = new Point(VerticalWallSide1End.X + 18, VerticalWallSide1End.Y - 55);
        }

        // With CanvasTopLeft (300, 50) and joining width 200: external side 1 is (250, 50),
        // external side 2 (500, 50), internal side 1 (300, 50) and internal side 2 (450, 50), so
        // internal items start inside the joining width and external ones outside it.
        _externalSide1TopLeft = new Point(CanvasTopLeft.X - _width, CanvasTopLeft.Y);
        _externalSide2TopLeft = new Point(CanvasTopLeft.X + _joiningWallWidth, CanvasTopLeft.Y);
        _internalSide1TopLeft = CanvasTopLeft;
        _internalSide2TopLeft = new Point(CanvasTopLeft.X + _joiningWallWidth - _width, CanvasTopLeft.Y);

        // Side centers straddle the two edges by half an item, (275, 50) and (475, 50) in the
        // example; butt L joins swap which edge counts as side 1 and which as side 2.
        if (!WallJoinTypeUtils.IsButtLJoin(_jointType))
        {
            _side1CenterTopLeft = new Point(CanvasTopLeft.X - _width / 2, CanvasTopLeft.Y);
            _side2CenterTopLeft = new Point(CanvasTopLeft.X + _joiningWallWidth - _width / 2, CanvasTopLeft.Y);
        }
        else
        {
            _side1CenterTopLeft = new Point(CanvasTopLeft.X + _joiningWallWidth - _width / 2, CanvasTopLeft.Y);
            _side2CenterTopLeft = new Point(CanvasTopLeft.X - _width / 2, CanvasTopLeft.Y);
        }

        // Centers one item in the joining width: 300 + 100 - 25 = 375.
        _centerTopLeft = new Point(CanvasTopLeft.X + _joiningWallWidth / 2 - _width / 2, CanvasTopLeft.Y);

        // With _joiningWallWidth already 0, external side 2 sits on CanvasTopLeft and the center
        // half an item left of it, e.g. (575, 50) for a corner at (600, 50).
        if (_identity.DrawLikeStud())
        {
            _externalSide1TopLeft = new Point(CanvasTopLeft.X - _width, CanvasTopLeft.Y);
            _externalSide2TopLeft = new Point(CanvasTopLeft.X, CanvasTopLeft.Y);
            _centerTopLeft = new Point(CanvasTopLeft.X - _width / 2, CanvasTopLeft.Y);
        }
    }

    /// <summary>
    /// Each later block may override earlier ones, so the free-end, splitted and stud resets must
    /// stay after the general cases. T join with defaults: horizontal lines (0,50)-(5000,50) and
    /// (0,250)-(5000,250), vertical lines (300,-1000)-(300,50) and (500,-1000)-(500,50).
    /// </summary>
    protected virtual void SetWallPoints()
    {
        //Set wall points, polyline
        var customJoinFramingWallWidth = _wallWidth;

        HorizontalWallSide1Start = new Point(WidthOffset, HeightOffset);
        HorizontalWallSide1End = new Point(5000, HeightOffset);

        //If t join, alignment from anchor wall
        if (WallJoinTypeUtils.IsTJoin(_jointType))
        {
            // T joins start the horizontal wall at X 0, so the vertical wall, shifted right by the
            // wall width below, meets it away from its start.
            HorizontalWallSide1Start = new Point(0, HeightOffset);
        }
        else if (!WallJoinTypeUtils.IsTotalyFreeEnd(_jointType))
        {
            // F joins shift both ends right by the wall width, e.g. the top line becomes
            // (300,50)-(5200,50), leaving room for the vertical wall at WidthOffset.
            if (WallJoinTypeUtils.IsFJoin(_jointType))
            {
                HorizontalWallSide1Start = new Point(HorizontalWallSide1Start.X + customJoinFramingWallWidth, HorizontalWallSide1Start.Y);
                HorizontalWallSide1End = new Point(HorizontalWallSide1End.X + customJoinFramingWallWidth, HorizontalWallSide1End.Y);
            }
        }


        // Side 2 is side 1 moved down by _wallWidth, e.g. Y 50 becomes 250.
        HorizontalWallSide2Start = new Point(HorizontalWallSide1Start.X, HorizontalWallSide1Start.Y + _wallWidth);
        HorizontalWallSide2End = new Point(HorizontalWallSide1End.X, HorizontalWallSide1End.Y + _wallWidth);

        HorizontalWallSide2StartVirtual = HorizontalWallSide2Start;

        if (WallJoinTypeUtils.IsTButt(_jointType))
        {
            HorizontalWallSide2StartVirtual = HorizontalWallSide1Start;
        }

        // For F joins that are neither T butt nor splitted, the bottom line starts back at
        // WidthOffset, (100, 250) instead of (300, 250), so the two walls form an L corner.
        if (!WallJoinTypeUtils.IsTotalyFreeEnd(_jointType))
        {
            if (!WallJoinTypeUtils.IsTButt(_jointType) && !WallJoinTypeUtils.IsFSplittedJoin(_jointType))
            {
                if (WallJoinTypeUtils.IsFJoin(_jointType))
                {
                    HorizontalWallSide2Start = new Point(WidthOffset, HorizontalWallSide2Start.Y);
                }
            }
        }

        // The vertical wall starts at Y -1000, above the canvas top, and by default ends on the
        // top horizontal line.
        VerticalWallSide1Start = new Point(WidthOffset, -1000);
        VerticalWallSide1End = new Point(WidthOffset, HeightOffset);

        //changet vertical wall side points
        if (WallJoinTypeUtils.IsTButt(_jointType))
        {
            VerticalWallSide1End = new Point(VerticalWallSide1End.X, VerticalWallSide1End.Y + 5000);
        }
        else
        {
            if (WallJoinTypeUtils.IsFJoin(_jointType))
            {
                VerticalWallSide1End = new Point(VerticalWallSide1End.X, VerticalWallSide1End.Y + customJoinFramingWallWidth);
            }
            else if (WallJoinTypeUtils.IsTJoin(_jointType))
            {
                VerticalWallSide1Start = new Point(VerticalWallSide1Start.X + customJoinFramingWallWidth, VerticalWallSide1Start.Y);
                VerticalWallSide1End = new Point(VerticalWallSide1End.X + customJoinFramingWallWidth, VerticalWallSide1End.Y);
            }
        }

        // Side 2 is side 1 shifted right by the wall width, e.g. X 100 to 300 for an F join.
        VerticalWallSide2Start = new Point(VerticalWallSide1Start.X + customJoinFramingWallWidth, VerticalWallSide1Start.Y);
        VerticalWallSide2End = new Point(VerticalWallSide1End.X + customJoinFramingWallWidth, VerticalWallSide1End.Y);

        if (WallJoinTypeUtils.IsTotalyFreeEnd(_jointType) || WallJoinTypeUtils.IsFSplittedJoin(_jointType))
        {
            VerticalWallSide1Start = new Point(0, 0);
            VerticalWallSide1End = new Point(0, 0);
            VerticalWallSide2Start = new Point(0, 0);
            VerticalWallSide2End = new Point(0, 0);
        }

        // Draws a second stub of the horizontal wall from X 0 up to 40 short of the main start, on
        // the same two Y lines.
        if (WallJoinTypeUtils.IsFSplittedJoin(_jointType))
        {
            HorizontalWallSecondSide1Start = new Point(0, HorizontalWallSide1Start.Y);
            HorizontalWallSecondSide2Start = new Point(0, HorizontalWallSide2Start.Y);
            HorizontalWallSecondSide1End = new Point(HorizontalWallSide1Start.X - 40, HorizontalWallSide1Start.Y);
            HorizontalWallSecondSide2End = new Point(HorizontalWallSide2Start.X - 40, HorizontalWallSide2Start.Y);
        }

        // Replaces only side 1, with a line at WidthOffset from Y -1000 to 9000; side 2 keeps what
        // the code above gave it.
        if (_identity.DrawLikeStud())
        {
            VerticalWallSide1Start = new Point(WidthOffset, -1000);
            VerticalWallSide1End = new Point(VerticalWallSide1Start.X, VerticalWallSide1Start.Y + 10000);
        }
    }

    /// <summary>
    /// The first switch sets the point from the item's position, the second replaces it for rotated
    /// items, AttachToNext may replace it again, and item.Spacing is added last unless a branch set
    /// reduceSpacing. Positions no case handles, such as unrotated Standart, start from
    /// previousItemTopRight.
    /// </summary>
    public Point GetItemsTopLeftPoint(BeamItemOnGrid item, Point previousItemTopRight, List<BeamItemOnGrid> allItems, int currentIndex, CustomJoinDrawInfo previouslyDrawnInfo)
    {
        // When true, the final item.Spacing shift is skipped; it is set by each side branch except
        // unrotated ExternalSide2, and by AttachToNext.
        bool reduceSpacing = false;

        var previousTopRightPoints = previousItemTopRight;

        switch (item.Position)
        {
            // External side 1 fills leftward so the group's last item ends at lastPoint: with 3
            // items, index 0 lands at lastPoint.X - 2 * 50 - GroupSpacing and index 2 at
            // lastPoint.X - GroupSpacing.
            case JoinItemPossition.ExternalSide1:
            {
                reduceSpacing = true;
                var lastPoint = previouslyDrawnInfo.GetLast(item, _externalSide1TopLeft, _width);
                previousTopRightPoints = new Point(lastPoint.X - (item.TotalCountInGroup - (item.IndexInGroup + 1)) * _width - item.GroupSpacing, lastPoint.Y);
                break;
            }
            // Fills rightward, index i at lastPoint.X + i * 50 + GroupSpacing; reduceSpacing stays
            // false here, so item.Spacing is added as well.
            case JoinItemPossition.ExternalSide2:
            {
                var lastPoint = previouslyDrawnInfo.GetLast(item, _externalSide2TopLeft, _width);
                previousTopRightPoints = new Point(lastPoint.X + item.IndexInGroup * _width + item.GroupSpacing, lastPoint.Y);
                break;
            }
            // Internal side 1 fills rightward from the corner; internal side 2 below mirrors
            // external side 1 and fills leftward.
            case JoinItemPossition.InternalSide1:
            {
                reduceSpacing = true;
                var lastPoint = previouslyDrawnInfo.GetLast(item, _internalSide1TopLeft, _width);
                previousTopRightPoints = new Point(lastPoint.X + item.IndexInGroup * _width + item.GroupSpacing, lastPoint.Y);
                break;
            }
            case JoinItemPossition.InternalSide2:
            {
                reduceSpacing = true;
                var lastPoint = previouslyDrawnInfo.GetLast(item, _internalSide2TopLeft, _width);
                previousTopRightPoints = new Point(lastPoint.X - (item.TotalCountInGroup - (item.IndexInGroup + 1)) * _width - item.GroupSpacing, lastPoint.Y);
                break;
            }
            // Center positions spread the group around the anchor instead of taking it from
            // GetLast.
            case JoinItemPossition.CenterSide1:
                previousTopRightPoints = ItemTopLeftPointCenterPositioning(item, _side1CenterTopLeft, _width);
                break;
            case JoinItemPossition.CenterSide2:
                previousTopRightPoints = ItemTopLeftPointCenterPositioning(item, _side2CenterTopLeft, _width);
                break;
            case JoinItemPossition.Center:
                previousTopRightPoints = ItemTopLeftPointCenterPositioning(item, _centerTopLeft, _width);
                break;
            // Anchor is one joining width plus half an item left of CanvasTopLeft, e.g. 300 - 200
            // - 25 = 75, and the group fills rightward.
            case JoinItemPossition.ConnectedLayerOppositeSideCenter:
            {
                var oppositeCenterTopLeft = new Point(CanvasTopLeft.X - _joiningWallWidth - _width / 2, CanvasTopLeft.Y);
                previousTopRightPoints = new Point(oppositeCenterTopLeft.X + item.IndexInGroup * _width + item.GroupSpacing, oppositeCenterTopLeft.Y);
                break;
            }
        }

        // Rotated items span _height along X, so anchors and GetLast sizes use _height and most
        // groups stack downward by _width per index.
        if (item.Rotate90)
        {
            switch (item.Position)
            {
                // Standart: index 0 keeps the incoming point; index 1 and 2 move by (-200, +50),
                // index 3 by (-200, +100).
                case JoinItemPossition.Standart:
                    if (item.IndexInGroup == 0)
                    {
                        previousTopRightPoints = new Point(previousTopRightPoints.X, previousTopRightPoints.Y + item.IndexInGroup * _width);
                    }
                    else if (item.IndexInGroup > 1)
                    {
                        previousTopRightPoints = new Point(previousTopRightPoints.X - _height, previousTopRightPoints.Y + (item.IndexInGroup - 1) * _width);
                    }
                    else
                    {
                        previousTopRightPoints = new Point(previousTopRightPoints.X - _height, previousTopRightPoints.Y + item.IndexInGroup * _width);
                    }
                    break;
                case JoinItemPossition.InternalSide1:
                {
                    reduceSpacing = true;
                    var lastPoint = previouslyDrawnInfo.GetLast(item, _internalSide1TopLeft, _height);
                    previousTopRightPoints = new Point(lastPoint.X + item.GroupSpacing, lastPoint.Y + item.IndexInGroup * _width);
                    break;
                }
                // Anchor makes the rotated item end at the side 2 edge, 300 + 200 - 200 = 300 in
                // the example, and the group stacks down in reverse index order.
                case JoinItemPossition.InternalSide2:
                {
                    var rotatedTopLeft = new Point(CanvasTopLeft.X + _joiningWallWidth - _height, CanvasTopLeft.Y);
                    reduceSpacing = true;
                    var lastPoint = previouslyDrawnInfo.GetLast(item, rotatedTopLeft, _height);
                    previousTopRightPoints = new Point(lastPoint.X - item.GroupSpacing, lastPoint.Y + (item.TotalCountInGroup - (item.IndexInGroup + 1)) * _width);
                    break;
                }
                // Places the rotated item fully left of CanvasTopLeft, keeps the Y from the first
                // switch, and stacks in reverse index order.
                case JoinItemPossition.ExternalSide1:
                {
                    var rotatedTopLeft = new Point(CanvasTopLeft.X - _height, previousTopRightPoints.Y);
                    reduceSpacing = true;
                    var lastPoint = previouslyDrawnInfo.GetLast(item, rotatedTopLeft, _height);
                    previousTopRightPoints = new Point(lastPoint.X - item.GroupSpacing, lastPoint.Y + (item.TotalCountInGroup - (item.IndexInGroup + 1)) * _width);
                    break;
                }
                case JoinItemPossition.ExternalSide2:
                {
                    reduceSpacing = true;
                    var lastPoint = previouslyDrawnInfo.GetLast(item, _externalSide2TopLeft, _height);
                    previousTopRightPoints = new Point(lastPoint.X + item.GroupSpacing, lastPoint.Y + item.IndexInGroup * _width);
                    break;
                }
                // Rotated center items are centered on the side edge or joining width by half of
                // _height and stack down by _width, without ItemTopLeftPointCenterPositioning.
                case JoinItemPossition.CenterSide1:
                    previousTopRightPoints = new Point(CanvasTopLeft.X - _height / 2, CanvasTopLeft.Y);
                    previousTopRightPoints = new Point(previousTopRightPoints.X, previousTopRightPoints.Y + item.IndexInGroup * _width);
                    break;
                case JoinItemPossition.CenterSide2:
                    previousTopRightPoints = new Point(CanvasTopLeft.X + _joiningWallWidth - _height / 2, CanvasTopLeft.Y);
                    previousTopRightPoints = new Point(previousTopRightPoints.X, previousTopRightPoints.Y + item.IndexInGroup * _width);
                    break;
                case JoinItemPossition.Center:
                {
                    var rotatedCenterTopLeft = new Point(CanvasTopLeft.X + _joiningWallWidth / 2 - _height / 2, CanvasTopLeft.Y);
                    previousTopRightPoints = new Point(rotatedCenterTopLeft.X, rotatedCenterTopLeft.Y + item.IndexInGroup * _width);
                    break;
                }
                case JoinItemPossition.ConnectedLayerOppositeSideCenter:
                {
                    var oppositeCenterTopLeft = new Point(CanvasTopLeft.X - _joiningWallWidth - _height / 2, CanvasTopLeft.Y);
                    // Stacks by _height per index rather than _width.
                    previousTopRightPoints = new Point(oppositeCenterTopLeft.X + item.GroupSpacing, oppositeCenterTopLeft.Y + item.IndexInGroup * _height);
                    break;
                }
            }
        }

        // Ignore one item overlaping if we have attach to next
        if (item.AllignType == JoinItemAllignType.AttachToNext)
        {
            // Looks for the first later item in a different group; if every later item shares this
            // GroupUid, nextGroupUid stays empty and the point is kept.
            if (allItems.Count > currentIndex + 1)
            {
                string nextGroupUid = "";

                for (int i = currentIndex + 1; i < allItems.Count; i++)
                {
                    if (allItems[i].GroupUid != allItems[currentIndex].GroupUid)
                    {
                        nextGroupUid = allItems[i].GroupUid;
                        break;
                    }
                }

                if (!string.IsNullOrWhiteSpace(nextGroupUid))
                {
                    // FindAll searches the whole list, so this group holds at least one item and
                    // FirstOrDefault always finds a point; each item is placed by a recursive call
                    // with currentIndex + 1 and the original previousItemTopRight.
                    var nextGroupItems = allItems.FindAll(x => x.GroupUid == nextGroupUid);
                    var leftXCoordinates = new List<Point>();

                    foreach (var nextGroupItem in nextGroupItems)
                    {
                        leftXCoordinates.Add(GetItemsTopLeftPoint(nextGroupItem, previousItemTopRight, allItems, (currentIndex + 1), previouslyDrawnInfo));
                    }

                    // Packs this group flush before the leftmost next-group item: with that X at
                    // 400, GroupSpacing 10 and 2 items of GetWidth 50, index 0 goes to 390 - 100 =
                    // 290 and index 1 to 340, at that point's Y.
                    Point firstPointOnLeft = leftXCoordinates.OrderBy(x => x.X).FirstOrDefault();
                    var nextGroupItemPoint = new Point(firstPointOnLeft.X - item.GroupSpacing, firstPointOnLeft.Y);
                  
                    previousTopRightPoints = new Point(nextGroupItemPoint.X - (item.TotalCountInGroup - item.IndexInGroup) * item.GetWidth(), nextGroupItemPoint.Y );
                  
                    reduceSpacing = true;
                }
            }
        }

        // Adds the item's own spacing only when no branch above has handled spacing.
        if(!reduceSpacing)
        {
             previousTopRightPoints = new Point(previousTopRightPoints.X + item.Spacing, previousTopRightPoints.Y);
        }

        return previousTopRightPoints;
    }

    /// <summary>
    /// Only X moves. Odd counts keep index 0 on the anchor, odd indexes go left and even ones
    /// right: with width 50, index 1 is at -50, 2 at +50, 3 at -75 and 4 at +75. Even counts put
    /// even indexes left and odd ones right: 0 at -25, 1 at +25, 2 at -50 and 3 at +50.
    /// </summary>
    private Point ItemTopLeftPointCenterPositioning(BeamItemOnGrid item, Point topLeftPoint, double width)
    {
        Point newPoint;

        if (item.TotalCountInGroup % 2 == 1)
        {
            //Item is center
            if(item.IndexInGroup == 0)
            {
                newPoint = topLeftPoint;
            }
            else
            {
                //item is odd or event
                if (item.IndexInGroup % 2 == 1)
                {
                    //is left and its odd
                    var indexConverted = (item.IndexInGroup + 1) / 2;
                    newPoint = new Point(topLeftPoint.X - width / 2 - width / 2 - (indexConverted - 1) * (width / 2), topLeftPoint.Y);
                }
                else
                {
                    //its is right and its even
                    var indexConverted = (item.IndexInGroup + 1 - 1) / 2;
                    newPoint = new Point(topLeftPoint.X + width / 2 + width / 2 + (indexConverted - 1) * (width / 2), topLeftPoint.Y);
                }
            }

        }
        else
        {
            //item is to left of the center
            if (item.IndexInGroup % 2 == 0)
            {
                //is left and its even
                var indexConverted = (item.IndexInGroup + 1 + 1) / 2;
                newPoint = new Point(topLeftPoint.X - width / 2 - (indexConverted - 1) * (width / 2), topLeftPoint.Y);
            }
            else
            {
                //its is right and its ODD
                var indexConverted = (item.IndexInGroup + 1) / 2;
                newPoint = new Point(topLeftPoint.X + width / 2 + (indexConverted - 1) * (width / 2), topLeftPoint.Y);
            }
        }

        return newPoint;
    }

    /// <summary>
    /// Every branch keeps X at Height / 2 - Width / 2, and only Y depends on RotatedPosition and on
    /// whether the join's internal/external symbol is "E". With Height 200 and Width 50, X is 75
    /// and Y starts at 75.
    /// </summary>
    public TranslateTransform GetRotate90TranslateTransform(BeamItemOnGrid item)
    {
        var translate = new TranslateTransform
        {
            X = item.Height / 2 - item.Width / 2,
            Y = item.Height / 2 - item.Width / 2
        };

        // In the same example, near-connected-wall positions that are not internal-outside, and
        // Internal, get Y -75; ExternalOutside gets 125 and internal-outside -125.
        if (JoinItemRotatedPositionTypeUtils.IsPositionNearConnectedWall(item.RotatedPosition) && !JoinItemRotatedPositionTypeUtils.IsInternalOutsideForDrawReasons(item.RotatedPosition) 
            || item.RotatedPosition == JoinItemRotatedPositionType.Internal)
        {
            translate = new TranslateTransform
            {
                X = item.Height / 2 - item.Width / 2,
                Y = -(item.Height / 2 - item.Width / 2)
            };
        }
        else if (item.RotatedPosition == JoinItemRotatedPositionType.ExternalOutside)
        {
            translate = new TranslateTransform
            {
                X = item.Height / 2 - item.Width / 2,
                Y = item.Height / 2 + item.Width / 2
            };
        }

        else if (JoinItemRotatedPositionTypeUtils.IsInternalOutsideForDrawReasons(item.RotatedPosition))
        {
            translate = new TranslateTransform
            {
                X = item.Height / 2 - item.Width / 2,
                Y = -(item.Height / 2 + item.Width / 2)
            };
        }

        // "E" joins reassign these: Internal goes to 75, internal-outside to 125, Standart to -75
        // and ExternalOutside to -125. ExternalOutside then moves up by one Width per extra item
        // in its group.
        if (WallJoinTypeUtils.GetInternalExternalSymbol(_jointType) == "E")
        {
            if (item.RotatedPosition == JoinItemRotatedPositionType.Internal)
            {
                translate = new TranslateTransform
                {
                    X = item.Height / 2 - item.Width / 2,
                    Y = item.Height / 2 - item.Width / 2
                };
            }
            else if (JoinItemRotatedPositionTypeUtils.IsInternalOutsideForDrawReasons(item.RotatedPosition))
            {
                translate = new TranslateTransform
                {
                    X = item.Height / 2 - item.Width / 2,
                    Y = item.Height / 2 + item.Width / 2
                };
            }
            else if (item.RotatedPosition == JoinItemRotatedPositionType.Standart)
            {
                translate = new TranslateTransform
                {
                    X = item.Height / 2 - item.Width / 2,
                    Y = -(item.Height / 2 - item.Width / 2)
                };
            }
            else if (item.RotatedPosition == JoinItemRotatedPositionType.ExternalOutside)
            {
                translate = new TranslateTransform
                {
                    X = item.Height / 2 - item.Width / 2,
                    Y = -(item.Height / 2 + item.Width / 2)
                };
            }

            if (item.RotatedPosition == JoinItemRotatedPositionType.ExternalOutside)
            {
                translate.Y -= (item.TotalCountInGroup - 1) * item.Width;
            }
        }
        else
        {
            // Other joins move ExternalOutside down and internal-outside up by one Width per extra
            // item, except custom headers and sills, which adjust only internal-outside.
            if (!_identity.IsCustomHeadersSills())
            {
                if (item.RotatedPosition == JoinItemRotatedPositionType.ExternalOutside)
                {
                    translate.Y += (item.TotalCountInGroup - 1) * item.Width;
                }

                if (JoinItemRotatedPositionTypeUtils.IsInternalOutsideForDrawReasons(item.RotatedPosition))
                {
                    translate.Y -= (item.TotalCountInGroup - 1) * item.Width;
                }
            }
            else
            {
                if (JoinItemRotatedPositionTypeUtils.IsInternalOutsideForDrawReasons(item.RotatedPosition))
                {
                    translate.Y -= (item.TotalCountInGroup - 1) * item.Width;
                }
            }
        }

        // The three center positions override everything above: Center gets Y 0, CenterExternal
        // Width / 2, and CenterInternal -Width / 2 less one Width per extra item, e.g. -25 - 100 =
        // -125 for 3 items.
        if (item.RotatedPosition == JoinItemRotatedPositionType.Center)
        {
            translate = new TranslateTransform
            {
                X = item.Height / 2 - item.Width / 2,
                Y = 0
            };
        }

        if (item.RotatedPosition == JoinItemRotatedPositionType.CenterExternal)
        {
            translate = new TranslateTransform
            {
                X = item.Height / 2 - item.Width / 2,
                Y = item.Width / 2
            };
        }

        if (item.RotatedPosition == JoinItemRotatedPositionType.CenterInternal)
        {
            translate = new TranslateTransform
            {
                X = item.Height / 2 - item.Width / 2,
                Y = -item.Width / 2 - (item.TotalCountInGroup - 1) * item.Width
            };
        }

        // Standart is scaled last from whatever Y it already has: Y -= (count - 1) * Y * 2 / 3, so
        // in an "E" join Y -75 with 3 items becomes -75 + 100 = 25.
        if (item.RotatedPosition == JoinItemRotatedPositionType.Standart)
        {
            translate.Y -= (item.TotalCountInGroup - 1) * translate.Y/3*2;
        }

        return translate;
    }
}
