/*
 * Adapts three kinds of Revit annotation (independent tags, room tags and multi-reference
 * annotations) to ITagElement, so placement code can read and move them the same way. Each adapter
 * forwards to the wrapped element where the API has a matching member; otherwise it returns a
 * fixed value and ignores writes. Orientation crosses the interface as an int and is cast back to
 * the element's own enum. The multi-reference adapter also holds an options object and an
 * independent tag, plus static helpers that measure a box along view axes and find an offset along
 * a preferred direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap;
using EltaTo.ElementUtils;
using EltaTo.Geometry.Extensions;
using Classes = EltaTo.Revit.FramingExtensions4D.Classes;

/// <summary>
/// Every member forwards directly to the wrapped IndependentTag.
/// </summary>
internal class TagIndependent(IndependentTag it) : ITagElement
{
    private IndependentTag _it = it;

    public Element GetElement()
    {
        return _it;
    }

    public bool HasLeader
    {
        get => _it.HasLeader;
        set => _it.HasLeader = value;
    }

    public LeaderEndCondition LeaderEndCondition
    {
        get => _it.LeaderEndCondition;
        set => _it.LeaderEndCondition = value;
    }

    public XYZ TagHeadPosition
    {
        get => _it.TagHeadPosition;
        set => _it.TagHeadPosition = value;
    }

    public int TagOrientation
    {
        // Exposed as an int so different orientation enums can share one interface; the setter
        // casts the number back.
        get => (int)_it.TagOrientation;
        set => _it.TagOrientation = (TagOrientation)value;
    }

    public ElementId ChangeTypeId(ElementId typeId)
    {
        return _it.ChangeTypeId(typeId);
    }

    public BoundingBoxXYZ get_BoundingBox(View v)
    {
        return _it.get_BoundingBox(v);
    }
}

/// <summary>
/// Wraps a RoomTag, which has no leader end condition of its own to forward.
/// </summary>
internal class TagRoom(RoomTag rt) : ITagElement
{
    RoomTag _rt = rt;

    public Element GetElement()
    {
        return _rt;
    }

    public bool HasLeader
    {
        get => _rt.HasLeader;
        set => _rt.HasLeader = value;
    }

    public LeaderEndCondition LeaderEndCondition
    {
        // Always reports Attached, and writes are dropped.
        get => LeaderEndCondition.Attached;
        set { }
    }

    public XYZ TagHeadPosition
    {
        get => _rt.TagHeadPosition;
        set => _rt.TagHeadPosition = value;
    }

    public int TagOrientation
    {
        get => (int)_rt.TagOrientation;
        // The int is cast by numeric value into the room tag's own orientation enum.
        set => _rt.TagOrientation = (SpatialElementTagOrientation)value;
    }

    public ElementId ChangeTypeId(ElementId typeId)
    {
        return _rt.ChangeTypeId(typeId);
    }

    public BoundingBoxXYZ get_BoundingBox(View v)
    {
        return _rt.get_BoundingBox(v);
    }
}

/// <summary>
/// Leader and head position live on the options object; the independent tag is used only to check
/// visibility in GetElement's bounding box.
/// </summary>
internal class TagMultiReferenceAnnotation(MultiReferenceAnnotation mra, MultiReferenceAnnotationOptions options, IndependentTag tag) : ITagElement
{
    MultiReferenceAnnotation _mra = mra;
    IndependentTag _tag = tag;

    MultiReferenceAnnotationOptions _options = options;

    public bool HasLeader
    {
        // Reads and writes the options object passed in, not the annotation itself.
        get => _options.TagHasLeader;
        set => _options.TagHasLeader = value;
    }

    public LeaderEndCondition LeaderEndCondition
    {
        get => LeaderEndCondition.Attached;
        set { }
    }

    public XYZ TagHeadPosition
    {
        get => _options.DimensionLineOrigin;
        set 
        { 
            // Updates the options and moves the annotation, so the getter, which reads the
            // options, matches the new location.
            _options.DimensionLineOrigin = value;
            _mra.SetLocationPoint(value);
        }
    }

    public int TagOrientation
    {
        // Always 0, and writes are ignored.
        get => 0;
        set { }
    }

    /// <summary>
    /// Measures the box's extent along the view's right and up axes. For example, Min (0,0,0), Max
    /// (2,1,0), identity transform, rightDir (1,0,0) and upDir (0,1,0) give width 2 and height 1.
    /// With rightDir (0,1,0) the width becomes 1. A null box gives (0, 0).
    /// </summary>
    public static (double width, double height) GetTagSizeInView(
                                                                 BoundingBoxXYZ bbox,
                                                                 XYZ rightDir,           // view.RightDirection
                                                                 XYZ upDir)              // view.UpDirection
    {
        if (bbox == null)
            return (0.0, 0.0);

        // Min and Max are in the box's local frame, so each corner is mapped through this
        // transform before projecting.
        Transform xform = bbox.Transform;

        // 1) Build the 8 corners in WORLD coordinates:
        List<XYZ> worldCorners = new List<XYZ>();
        // Three nested two-way loops yield all 8 corner combinations of min and max.
        for (int ix = 0; ix <= 1; ix++)
        {
            for (int iy = 0; iy <= 1; iy++)
            {
                for (int iz = 0; iz <= 1; iz++)
                {
                    double localX = (ix == 0) ? bbox.Min.X : bbox.Max.X;
                    double localY = (iy == 0) ? bbox.Min.Y : bbox.Max.Y;
                    double localZ = (iz == 0) ? bbox.Min.Z : bbox.Max.Z;

                    XYZ localPt = new XYZ(localX, localY, localZ);
                    XYZ worldPt = xform.OfPoint(localPt);
                    worldCorners.Add(worldPt);
                }
            }
        }

        // 2) Project each world corner onto "rightDir" and "upDir":
        List<double> projX = new List<double>();
        List<double> projY = new List<double>();
        // The spread of the projected values, not their absolute size, gives the on-screen extent,
        // so rotated boxes are measured along the view axes.
        foreach (XYZ pt in worldCorners)
        {
            double xOnRight = pt.DotProduct(rightDir); // distance along the view's right
            double yOnUp = pt.DotProduct(upDir);    // distance along the view's up
            projX.Add(xOnRight);
            projY.Add(yOnUp);
        }

        // 3) The tag-width in the view = (max X proj) - (min X proj)
        //    The tag-height in the view = (max Y proj) - (min Y proj)
        double width = projX.Max() - projX.Min();
        double height = projY.Max() - projY.Min();

        return (width, height);
    }

    /// <summary>
    /// Picks a direction from the preferred position, then takes the absolute length of the
    /// annotation-to-host vector along it. For example, annotation (0,0,0), host point (3,4,0),
    /// horizontal with Right preferred and RightDirection (1,0,0) give distance 3.
    /// </summary>
    private static void CalculateRebarAnnotationOffsetToHostElementEdge(
                                                                        Autodesk.Revit.DB.View view,
                                                                        Classes.WorkShop.SmartTags.TaggingDetails tagD,
                                                                        Classes.WorkShop.SmartTags.TagOverlap.PlacePointInPrefferedElementEdgePosition rebarHostPositioner,
                                                                        RebarOrientation rebarOrientation,
                                                                        XYZ pstRebarAnnotation,                  // midpoint of rebar tag bounding box
                                                                        out XYZ rebarOrientationVector,
                                                                        out double projectedDistance)
    {
        // Starts at zero, so any orientation or preference not matched below leaves a zero vector
        // and a distance of 0.
        rebarOrientationVector = XYZ.Zero;

        XYZ pstPointRebarHostElement = rebarHostPositioner.GetPoint(tagD);

        if (rebarOrientation == RebarOrientation.Horizontal)
        {
            if (tagD.PreferredPosition.TagginRulePositionHorizontal == Classes.WorkShop.SmartTags.Enums.TagginRulePositionHorizontal.Left)
            {
                rebarOrientationVector = -view.RightDirection;
            }
            else if (tagD.PreferredPosition.TagginRulePositionHorizontal == Classes.WorkShop.SmartTags.Enums.TagginRulePositionHorizontal.Right)
            {
                rebarOrientationVector = view.RightDirection;
            }
        }
        else if (rebarOrientation == RebarOrientation.Vertical)
        {
            if (tagD.PreferredPosition.TagginRulePositionVertical == Classes.WorkShop.SmartTags.Enums.TagginRulePositionVertical.Top)
            {
                rebarOrientationVector = view.UpDirection;
            }
            else if (tagD.PreferredPosition.TagginRulePositionVertical == Classes.WorkShop.SmartTags.Enums.TagginRulePositionVertical.Bottom)
            {
                rebarOrientationVector = -view.UpDirection;
            }
        }

        // 3) Form the vector from pstRebarAnnotation -> pstPointRebarHostElement
        XYZ vectorToTargetElementFromAnnotationPostion = pstPointRebarHostElement - pstRebarAnnotation;

        // 4) The actual distance is the portion of that vector in the 'n' direction
        projectedDistance = Math.Abs(vectorToTargetElementFromAnnotationPostion.DotProduct(rebarOrientationVector));
    }

    /// <summary>
    /// Returns the annotation's own Id and changes no type.
    /// </summary>
    public ElementId ChangeTypeId(ElementId typeId)
    {
        return _mra.Id;
    }

    public Element GetElement()
    {
        return _mra;
    }

    public BoundingBoxXYZ get_BoundingBox(View v)
    {
        // Returns null when the companion tag has no box in this view, so the annotation counts as
        // absent there.
        if (_tag.get_BoundingBox(v) == null) return null;
        return _mra.get_BoundingBox(v);
    }
}
