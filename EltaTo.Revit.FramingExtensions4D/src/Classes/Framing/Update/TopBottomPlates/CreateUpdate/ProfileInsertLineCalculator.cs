/*
 * Extends plate insert lines to end planes, and uses CustomJoinDimensionAnalyzer to measure how
 * far a custom join block lets elements pass through from its end. The LengthenToPlanes overloads
 * lead into two workers that clip or extend a straight curve to the left and right EndLengthen
 * planes, either as given or moved to supplied origins. The GetToLastConnectableMidPoint family
 * shares one private worker whose results give the pass-through distance, the flange of the
 * element that stops it, and that element's index. GetConnectedElement maps that index back to a
 * framing beam. Failures are swallowed and come back as 0, -1, an unchanged curve or null.
 */
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Utilities;
using Autodesk.Revit.DB;


namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate {
    public static class ProfileInsertLineCalculator {
        /// <summary>
        /// A null segment passes two null lengthens, which leaves the curve unchanged.
        /// </summary>
        public static Curve LengthenToPlanes(Curve insertCurve, ProfileSegment segment) {
            return LengthenToPlanes(insertCurve, segment?.LeftLengthen, segment?.RightLengthen);
        }

        public static Curve LengthenToPlanes(Curve insertCurve, HorizontalFrameSegment segment) {
            return LengthenToPlanes(insertCurve, segment?.LeftLengthen, segment?.RightLengthen);
        }
        
        public static Curve LengthenToPlanes(Curve insertCurve, HorizontalFrameSegment segment, XYZ startOrigin, XYZ endOrigin)
        {
            return LengthenToPlanes(insertCurve, segment?.LeftLengthen, segment?.RightLengthen, startOrigin, endOrigin);
        }

        /// <summary>
        /// Both ends are found on one unbound copy of the line, so the left plane is intersected
        /// with the original line even after the right end was replaced. The right step keeps the
        /// start point, then the left step keeps the possibly new end point. Arcs, missing planes
        /// or no intersection leave that end as it was, and any exception returns whatever curve
        /// was built so far.
        /// </summary>
        public static Curve LengthenToPlanes(Curve insertCurve, EndLengthen leftLengthen, EndLengthen rightLengthen) {
            try {
                if (!(insertCurve is Arc)) {
                    if (leftLengthen != null || rightLengthen != null) {
                        var unbound = insertCurve.MakeUnbound();
                        if (rightLengthen?.Plane != null) {
                            var intersectWithRightPlane = unbound.CurvePlaneIntersection(rightLengthen.Plane, true);
                            if (intersectWithRightPlane != null) {
                                insertCurve = LineUtils.NewLineBound(insertCurve.GetEndPoint(0), intersectWithRightPlane);
                            }
                        }
                        if (leftLengthen?.Plane != null) {
                            var intersectWithLeftPlane = unbound.CurvePlaneIntersection(leftLengthen.Plane, true);
                            if (intersectWithLeftPlane != null) {
                                insertCurve = LineUtils.NewLineBound(intersectWithLeftPlane, insertCurve.GetEndPoint(1));
                            }
                        }
                    }
                }
            }
            catch 
            {            }
            return insertCurve;
        }
        
        /// <summary>
        /// Follows the same steps as the overload above, but each end plane keeps its normal and is
        /// moved to pass through endOrigin on the right or startOrigin on the left. This places the
        /// ends at chosen points while keeping each plane's angle.
        /// </summary>
        public static Curve LengthenToPlanes(
            Curve insertCurve,
            EndLengthen leftLengthen,
            EndLengthen rightLengthen,
            XYZ startOrigin,
            XYZ endOrigin)
        {
            try
            {
                if (insertCurve is not Arc)
                {
                    if (leftLengthen != null || rightLengthen != null)
                    {
                        var unbound = insertCurve.MakeUnbound();
                        if (rightLengthen?.Plane != null)
                        {
                            var intersectWithRightPlane = unbound.CurvePlaneIntersection(Plane.CreateByNormalAndOrigin(rightLengthen.Plane.Normal,endOrigin), true);
                            if (intersectWithRightPlane != null)
                            {
                                insertCurve = LineUtils.NewLineBound(insertCurve.GetEndPoint(0), intersectWithRightPlane);
                            }
                        }

                        if (leftLengthen?.Plane != null)
                        {
                            var intersectWithLeftPlane =
                                unbound.CurvePlaneIntersection(Plane.CreateByNormalAndOrigin(leftLengthen.Plane.Normal,startOrigin), true);
                            if (intersectWithLeftPlane != null)
                            {
                                insertCurve = LineUtils.NewLineBound(intersectWithLeftPlane, insertCurve.GetEndPoint(1));
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return insertCurve;
        }
        /// <summary>
        /// Returns only the pass-through distance, or 0 when the analysis fails.
        /// </summary>
        public static double GetToLastConnectableMidPoint(
            TotalFrame frame,
            Document doc,
            CustomConnectionBase block) {
            var flangeOfElementThatStopsPassThrough = 0d;
            return GetToLastConnectableMidPoint(frame, doc, block, out flangeOfElementThatStopsPassThrough);
        }

        /// <summary>
        /// Runs the same analysis but returns the flange of the element that stops the
        /// pass-through, or 0.
        /// </summary>
        public static double GetLastConnectableElementFlange(
            TotalFrame frame,
            Document doc,
            CustomConnectionBase block) {
            var flangeOfElementThatStopsPassThrough = 0d;
            GetToLastConnectableMidPoint(frame, doc, block, out flangeOfElementThatStopsPassThrough);
            return flangeOfElementThatStopsPassThrough;
        }

        /// <summary>
        /// Finds the stopping item's index, pairs the segment's framing beams with the block's
        /// items, and returns the beam at that index in a PointAndElement with no point. Null is
        /// returned when no stopping item exists (index -1), the pairing list is too short, or
        /// anything throws.
        /// </summary>
        public static PointAndElement GetConnectedElement(
            TotalFrame frame,
            Document doc,
            ProfileSegment segment, StudType segmentStudType) {
            try {
                var block=PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, frame, segmentStudType)?.Block;
                    int flangeElementIndex;
                    var flangeOfElementThatStopsPassThrough = 0d;
                    GetToLastConnectableMidPoint(frame, doc, block, out flangeOfElementThatStopsPassThrough, out flangeElementIndex);
                    if (flangeElementIndex != -1) {
                        var elements = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(
                            segment?.ProfileCurve?.GetAllFramingBeams(),
                            block, doc);
                        if (elements.Count > flangeElementIndex) {
                            return new PointAndElement(null, elements[flangeElementIndex].Item1);
                        }
                    }
            }
            catch { }

            return null;
        }

        private static double GetToLastConnectableMidPoint(TotalFrame frame, Document doc,
            CustomConnectionBase block,
            out double flangeOfElementThatStopsPassThrough) {
            int jsonElementIndex;
            return GetToLastConnectableMidPoint(frame,doc,block, out flangeOfElementThatStopsPassThrough,out jsonElementIndex);
        }
        
        private static double GetToLastConnectableMidPoint(TotalFrame frame, Document doc,
            CustomConnectionBase block,
            out double flangeOfElementThatStopsPassThrough, out int flangeElementIndex) {
            // Defaults are set before the try so callers see 0 and -1 when the analyzer throws;
            // the analyzer measures in the X/Y basis at the frame's current layer width.
            flangeOfElementThatStopsPassThrough = 0;
            flangeElementIndex = -1;
            try {
                var customJoinAnalyzer = new CustomJoinDimensionAnalyzer(
                    block,
                    frame.GetCurrentLayerWidth(), doc, null);
                return customJoinAnalyzer.GetPassThroughFromJoinEnd(XYZ.BasisX, XYZ.BasisY, out flangeOfElementThatStopsPassThrough, out flangeElementIndex);
            }
            catch { }
            return 0;
        }
    }
}
