/*
 * Decides whether a nogging overlaps, or sits closer than a minimum distance to, a top or bottom
 * plate of the frame. On the first query, boxes for all TopStud and BottomStud beams are built and
 * cached in _plateBoxes. Each nogging is turned into the same kind of box and compared only with
 * plates parallel to it. NoggingToPlateLimits.MeasureDistanceBetweenAxis chooses the box shape:
 * the bare axis endpoints, or endpoints offset by the beam's face offsets and half its height. A
 * hit is either overlap or a distance below MinimalDistance, and any exception gives false.
 */
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features
{
    public class DeleteNoggingIfLessThenMinimalDistanceFromPlates
    {
        /// <summary>
        /// Supplies the plate beams and, in the constructor, the distance limits.
        /// </summary>
        private TotalFrame _frame;

        private FramingHost _frameHost;

        private NoggingToPlateLimits _limits;

        private List<OutlineHelper> _helpers = new List<OutlineHelper>();

        /// <summary>
        /// Filled by Init on the first query and reused for later noggings. If no plate yields a
        /// box, the list stays empty and Init runs again on every call.
        /// </summary>
        private List<PointsAndTransform> _plateBoxes = new List<PointsAndTransform>();

        public DeleteNoggingIfLessThenMinimalDistanceFromPlates(TotalFrame frame, FramingHost frameHost)
        {
            _frame = frame;
            _frameHost = frameHost;
            // Limits are read only once here, so later changes to the tool settings are not seen
            // by this instance.
            _limits = frame.CommonWallFrameInfo.ToolsSettings.NoggingToPlateLimits;
        }

        public bool IsNoggingIntersectingPlate(FamilyInstance nogging)
        {
            try
            {
                // In axis mode with a zero minimum distance the check is off and every nogging
                // passes.
                if (IsEmptyLimits())
                {
                    return false;
                }

                if (!_plateBoxes.Any())
                {
                    Init();
                }

                var noggingBox = GetElementBox(nogging);

                if (noggingBox != null)
                {
                    foreach (var plateBox in _plateBoxes)
                    {
                        // Plates that are not parallel to the nogging are skipped entirely; 0.01
                        // is the tolerance given to CurveUtils.AreParallel.
                        if (IsParalel(plateBox, noggingBox))
                        {
                            var measuredDistance = 0D;

                            // Projects both boxes into the plate's own plane and also returns the
                            // smallest gap between their Y bounds.
                            if (plateBox.IsIntersecting(noggingBox, out measuredDistance))
                            {
                                return true;
                            }

                            // Example: MinimalDistance 0.1 and measured 0.05 gives true; a
                            // distance equal to the minimum, by DoubleUtilities' comparison, does
                            // not count.
                            if (DoubleUtilities.IsLessAndNotEqual(measuredDistance, _limits.MinimalDistance))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        private bool IsParalel(PointsAndTransform plateBox, PointsAndTransform noggingBox)
        {
            return CurveUtils.AreParallel(plateBox?.Curve, noggingBox?.Curve, 0.01);
        }

        private bool IsEmptyLimits()
        {
            // The check is skipped only in axis mode; in face mode a zero minimum still flags
            // boxes that overlap.
            return _limits.MeasureDistanceBetweenAxis && DoubleUtilities.IsZero(_limits.MinimalDistance);
        }

        /// <summary>
        /// Collects the frame's beams of the top and bottom plate stud types and stores a box for
        /// each one that can be built.
        /// </summary>
        public void Init()
        {
            var c = _frame;
            var d = _frameHost.Document;

            var h = new List<StudType>
            {
                StudType.TopStud,
                StudType.BottomStud
            };

            var plates = c.GetBeams(d, h);
            foreach (var plate in plates)
            {
                AddByBeamInfo(plate);
            }
            Draw();
        }

        private void Draw()
        {
        }

        /// <summary>
        /// Maps the plate's points through t, draws their axis-aligned bounding box into the
        /// document and refreshes the active view; errors are swallowed.
        /// </summary>
        private void Draw(PointsAndTransform plateBox, Transform t)
        {
            try
            {
                var pts = plateBox.GetTransformedPoints(t);
                var otl = new Outline(pts.GetXYZMinFromMany(), pts.GetXYZMaxFromMany());
                var bbox = new BoundingBoxXYZ()
                {
                    Min = otl.MinimumPoint,
                    Max = otl.MaximumPoint
                };

                var doc = _frameHost.Document;
                doc.DrawBoundingBox(bbox);
                doc.RegenerateWithRefreshActiveView();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Beams for which no box can be built are ignored, so one bad plate does not stop the
        /// others.
        /// </summary>
        public void AddByBeamInfo(FamilyInstance beam)
        {
            try
            {
                var box = GetElementBox(beam);

                if (box != null)
                {
                    _plateBoxes.Add(box);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds a four-point box around a beam's location curve. Its frame takes LeftToRight from
        /// the curve direction, BottomToTop from the beam facing and Normal from the host. Returns
        /// null when any step throws.
        /// </summary>
        private PointsAndTransform GetElementBox(FamilyInstance beam)
        {
            try
            {
                var curve = beam.GetLocationCurveCurve();
                var left = curve.GetVectorOfCurve();
                var p1 = curve.GetEndPoint(0);
                var p2 = curve.GetEndPoint(1);

                var x1 = 0D;
                var x2 = 0D;
                var h = 0D;
                var facing = XYZ.Zero;
                var faceOffsetVector = XYZ.Zero;

                // Face mode: the start points move along the facing by x1 and against it by x2,
                // and the end points move by half the height each way along curve direction ×
                // facing. With h = 0.2 that is ±0.1, so the box spans the beam section and not
                // only its axis.
                if (!_limits.MeasureDistanceBetweenAxis)
                {
                    BeamOpenClosedFaceUtils.GetFaseSideOffset(beam, out x1, out x2);
                    h = beam.GetH();
                    facing = beam.FacingOrientation;
                    faceOffsetVector = left.CrossProduct(facing);

                    return new PointsAndTransform(new List<XYZ>()
                    {
                        p1 + facing * x1,
                        p1 + facing.Negate() * x2,

                        p2 + faceOffsetVector * h / 2
                        , p2 + faceOffsetVector.Negate() * h / 2
                    },
                        curve,
                        new FrameVectorBase()
                        {
                            LeftToRight = left,
                            BottomToTop = facing,
                            Normal = _frameHost.Fv.Normal
                        });
                }
                else
                {
                    facing = beam.FacingOrientation;
                    faceOffsetVector = left.CrossProduct(_frameHost.Fv.Normal);

                    // With offst at 0 the four points reduce to the two curve endpoints, each
                    // taken twice, so the box collapses onto the axis.
                    var offst = 0;

                    return new PointsAndTransform(new List<XYZ>()
                    {
                        p1 + _frameHost.Fv.Normal * offst,
                        p1,

                        p2 + faceOffsetVector * offst
                        , p2
                    },
                        curve,
                        new FrameVectorBase()
                        {
                            LeftToRight = left,
                            BottomToTop = facing,
                            Normal = _frameHost.Fv.Normal
                        });
                }
            }
            catch
            {
            }

            return null;
        }
        
        /// <summary>
        /// Wraps the outline of the box's XY-projected points together with the box's element id
        /// and the box itself.
        /// </summary>
        private OutlineHelper GetHelper(OrientedXYZBox box)
        {
            return new OutlineHelper(box.GetPointsTransformedToXY().ToArray().GetOutlineFromPoints(), box.ElemenUid, box);
        }

        /// <summary>
        /// Gives the same XY outline as GetHelper without the wrapper.
        /// </summary>
        private Outline GetXyOutline(OrientedXYZBox box)
        {
            return box.GetPointsTransformedToXY().ToArray().GetOutlineFromPoints();
        }
    }
}
