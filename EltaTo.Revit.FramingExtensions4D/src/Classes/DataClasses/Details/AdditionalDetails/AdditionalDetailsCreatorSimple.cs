using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.ElementUtils.CreateElementUtils;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;
using InsertLocation = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.InsertLocation;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    /// <summary>
    /// Puts the details of a configuration for additional details onto the given studs and plates:
    /// on the largest face of each member on the side the configuration names (nested parts
    /// included where it asks), the first at the bottom offset from the chosen end, the others at
    /// the spacing along the member.
    /// </summary>
    public class AdditionalDetailsCreatorSimple
    {
        private const double FacingTolerance = 1e-3;

        protected readonly Document _doc;

        protected DetailOnVerticalConfig _configuration;

        public AdditionalDetailsCreatorSimple(Document doc, DetailOnVerticalConfig configuration)
        {
            _doc = doc;
            _configuration = configuration;
        }

        /// <summary>
        /// Puts the details on each member picked (a member of a frame: its frame gives the
        /// directions and the layer width the detail type is chosen for). The details made.
        /// </summary>
        public List<FamilyInstance> Create(List<FamilyInstance> members)
        {
            var result = new List<FamilyInstance>();
            foreach (var member in members ?? new List<FamilyInstance>())
            {
                try
                {
                    var frameHost = StudInfo.GetStudInfoFromElement(member)?.GetFrameHost(_doc);
                    var frame = GetFrameOfMember(frameHost, member);
                    var fs = _configuration.GetSymbol(_doc, frame?.GetCurrentLayerWidth() ?? 0);
                    if (frameHost == null || fs == null)
                    {
                        continue;
                    }

                    var isPlate = BeamAutoParameterFiller.IsPlate(member);
                    var searchDirection = GetSearchDirection(member, isPlate, frameHost.Fv);
                    var faces = GetBiggestFaceByDirectionIncludedNested(member, searchDirection, e => !isPlate, false);
                    if (faces.Count == 0)
                    {
                        continue;
                    }

                    var face = faces.OrderBy(x => x.Face.Area).Last();
                    var pointTypes = _configuration.DefaultOriginPointType == OriginPointType.StartAndEndPoint
                        ? new[] { OriginPointType.StartPoint, OriginPointType.EndPoint }
                        : new[] { _configuration.DefaultOriginPointType };
                    foreach (var pointType in pointTypes)
                    {
                        var zeroPoint = GetInitialZeroPointAndPlacingVector(out var placingVector, member, pointType);
                        var fp = GetFrameDatumPlane(frameHost, zeroPoint);
                        zeroPoint = RecalculateZeroPointFromVirtualIntersectionIfNeeded(zeroPoint, member, out _);
                        zeroPoint = RecalculateZeroPoint(fp, zeroPoint, !isPlate, face.Face as PlanarFace, member.GetLocationCurveCurve(), placingVector);
                        zeroPoint = fp.OffsetPointOnLayerSurface(zeroPoint, placingVector, _configuration.BottomStartOffset);
                        for (int i = 0; i < _configuration.TotalAmount; i++)
                        {
                            var target = GetMostDistantFaceToInsert(faces, zeroPoint, searchDirection, face);
                            var projected = target.Face.GetPointProjected(target.T.Inverse.OfPoint(zeroPoint));
                            if (projected != null)
                            {
                                var detail = _doc.NewFamilyInstance(target.Face, target.T.OfPoint(projected), XYZ.Zero, fs);
                                if (detail != null)
                                {
                                    DetailsUpdaterBase.FlipFacingToDirection(detail, frameHost.Fv.Normal.Negate());
                                    if (detail.CanFlipWorkPlane && _configuration.FlipWorkPlane)
                                    {
                                        detail.IsWorkPlaneFlipped = true;
                                    }

                                    StudInfo.PersistOn(detail, frameHost.UniqueId);
                                    DetailsUpdaterBase.CutHole(_doc, member, detail);
                                    result.Add(detail);
                                }
                            }

                            zeroPoint = fp.OffsetPointOnLayerSurface(zeroPoint, placingVector, _configuration.DistanceSpacing, !isPlate);
                        }
                    }
                }
                catch
                {
                    // ignored
                }
            }

            return result;
        }

        /// <summary>
        /// The side of the member the details go on: for a stud its side along the frame (left
        /// or right) or its face towards the outside or the inside of the frame; for a plate its
        /// top or bottom, or the outside or the inside.
        /// </summary>
        protected XYZ GetSearchDirection(FamilyInstance member, bool isPlate, FrameVectorBase frameVectors)
        {
            if (isPlate)
            {
                switch (_configuration.DefaultPlateSide)
                {
                    case InsertLocation.Top:
                        return frameVectors.BottomToTop;
                    case InsertLocation.Bottom:
                        return frameVectors.BottomToTop.Negate();
                    case InsertLocation.InternalFlangeFace:
                        return frameVectors.Normal.Negate();
                    default:
                        return frameVectors.Normal;
                }
            }

            switch (_configuration.DefaultStudSide)
            {
                case OffsetFromType.FromLeft:
                case OffsetFromType.FromFrameLeft:
                    return frameVectors.LeftToRight.Negate();
                case OffsetFromType.FromRight:
                case OffsetFromType.FromFrameRight:
                    return frameVectors.LeftToRight;
                case OffsetFromType.FromInternalFlange:
                case OffsetFromType.FromOpenFace:
                    return frameVectors.Normal.Negate();
                default:
                    return frameVectors.Normal;
            }
        }

        /// <summary>
        /// The faces of the member (and, where the configuration asks for nested members of its
        /// kind or includeNested is set, of its nested parts) that face the direction, in model
        /// coordinates.
        /// </summary>
        protected List<FaceAndTransfom> GetBiggestFaceByDirectionIncludedNested(FamilyInstance member, XYZ direction,
            Predicate<Element> isElementStud, bool includeNested)
        {
            var elements = new List<Element> { member };
            var nested = includeNested || (isElementStud(member)
                ? _configuration.AddDetailsIfStudsAreNested
                : _configuration.AddDetailsIfPlatesAreNested);
            if (nested)
            {
                elements.AddRange(member.GetSubComponentIds().Select(_doc.GetElement).Where(x => x != null));
            }

            var result = new List<FaceAndTransfom>();
            foreach (var element in elements)
            {
                foreach (var face in FaceUtils.GetFacesAll(element, out var transform, false, true))
                {
                    var candidate = new FaceAndTransfom(face, transform);
                    if (candidate.GetNormal().DotProduct(direction.Normalize()) > 1 - FacingTolerance)
                    {
                        result.Add(candidate);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The end of the member's line the details start from, and the direction along the
        /// member from it. The end is the start for start points (and the end nearest to a pick,
        /// which is not known here), else the end.
        /// </summary>
        protected XYZ GetInitialZeroPointAndPlacingVector(out XYZ placingVector, FamilyInstance member,
            OriginPointType defaultOriginPointType)
        {
            var curve = member.GetLocationCurveCurve();
            var start = curve.GetEndPoint(0);
            var end = curve.GetEndPoint(1);
            if (defaultOriginPointType.IsOnEnd())
            {
                placingVector = (start - end).Normalize();
                return end;
            }

            placingVector = (end - start).Normalize();
            return start;
        }

        /// <summary>
        /// The plane of the frame's layer through the point.
        /// </summary>
        protected FrameDatumPlane GetFrameDatumPlane(FramingHost frameHost, XYZ point)
        {
            return new FrameDatumPlane(frameHost, Plane.CreateByNormalAndOrigin(frameHost.Fv.Normal, point));
        }

        /// <summary>
        /// Where offsets are measured from another member, the start moves to where the nearest
        /// member of the frame crossing the member's line (in one plane with it) meets that line.
        /// </summary>
        protected XYZ RecalculateZeroPointFromVirtualIntersectionIfNeeded(XYZ zeroPoint, FamilyInstance member, out bool useVirtual)
        {
            useVirtual = false;
            if (!_configuration.CalculateOffsetFromAnotherPickedElement || !(member.GetLocationCurveCurve() is Line line))
            {
                return zeroPoint;
            }

            var frameHost = StudInfo.GetStudInfoFromElement(member)?.GetFrameHost(_doc);
            var others = GetFrameOfMember(frameHost, member)?.GetAllFrameBeams(_doc) ?? new List<FamilyInstance>();
            var nearest = others
                .Where(x => x.Id != member.Id)
                .Select(x => LineBasedElementVirtuallyIntersectingLine.GetVirtualIntersectionOnLine(x, line))
                .Where(x => x != null && line.Distance(x) < FacingTolerance)
                .OrderBy(x => x.DistanceTo(zeroPoint))
                .FirstOrDefault();
            if (nearest == null)
            {
                return zeroPoint;
            }

            useVirtual = true;
            return nearest;
        }

        /// <summary>
        /// The start put onto the layer's plane; for origins on the face, moved along the member to
        /// where the face begins.
        /// </summary>
        protected XYZ RecalculateZeroPoint(FrameDatumPlane fp, XYZ zeroPoint, bool isStud, PlanarFace face, Curve memberCurve,
            XYZ placingVector)
        {
            var point = fp.PointProjectionOnPlane(zeroPoint);
            if (face == null || !_configuration.DefaultOriginPointType.IsOnPointOnFace())
            {
                return point;
            }

            var faceStart = FaceUtils.GetPointsOfFaceEadges(face).Min(x => (x - point).DotProduct(placingVector));
            return fp.OffsetPointOnLayerSurface(point, placingVector, faceStart, isStud);
        }

        /// <summary>
        /// Of the faces that the point's line in the search direction crosses, the one lying
        /// furthest that way; the given face where none is crossed.
        /// </summary>
        protected FaceAndTransfom GetMostDistantFaceToInsert(List<FaceAndTransfom> faces, XYZ point, XYZ searchDirection,
            FaceAndTransfom current)
        {
            var line = Line.CreateUnbound(point, searchDirection);
            return faces
                .Where(x => x.GetIntersections(line).Any())
                .OrderBy(x => x.GetOrigin().DotProduct(searchDirection))
                .LastOrDefault() ?? current;
        }

        private static TotalFrame GetFrameOfMember(FramingHost frameHost, Element member)
        {
            return frameHost?.GetTotalFramesFromElement().FirstOrDefault(x => x.ContainsElement(member.UniqueId));
        }
    }
}
