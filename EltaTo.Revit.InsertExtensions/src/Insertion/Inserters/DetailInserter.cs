/*
 * Places a line-based detail family on faces of one host element, once per face-searching
 * direction. For each direction it finds a face and a line on it in three stages: projection onto
 * a host face, then the farthest face the search line hits, then the host's side line and the face
 * on it. Each line is turned to match the layout line before InsertLineDetail places it.
 * Directions that yield no face or no insertion add nothing, so the result may be empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CollectionExtensions;
using EltaTo.Geometry;
using EltaTo.Revit.InsertExtensions.Common.ExtensionMethods;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.Interfaces;

namespace EltaTo.Revit.InsertExtensions.Insertion.Inserters
{
    public class DetailInserter : DetailInserterBase
    {
        /// <summary>
        /// Hides the base member of the same name, so code in this class reads this field, which
        /// the constructor sets to the same host passed to the base.
        /// </summary>
        protected new ElementHost _elementHost;

        public DetailInserter(ElementHost elementHost, IDetailsLayouter detailLayouter)
            : base(elementHost, elementHost.CurrentProjectDocument, detailLayouter)
        {
            _elementHost = elementHost;
        }

        public override IEnumerable<LineDetailInsertion> InsertDetail(Line line, FamilySymbol familySymbol, IEnumerable<XYZ> faceSearchingDirections)
        {
            XYZ centerLine = line.GetCenter();
            var output = new List<LineDetailInsertion>();
            var faceSearchingLines = _elementHost.GetFaceSearchingLines(centerLine, faceSearchingDirections).ToList();
            // Declared outside the loop but reassigned at the start of every iteration, so no face
            // carries over between directions.
            FaceAndTransfom face = null;
            foreach (Line faceSearchingLine in faceSearchingLines)
            {
                Tuple<Line, FaceAndTransfom> result = GetLineOnFace(_elementHost.AllFaces, line, faceSearchingLine.Direction);
                Line lineOnFace = result.Item1;
                face = result.Item2;
                if (face == null)
                {
                    // Second stage: the line is projected along the search direction, scaled by
                    // the host Length, onto the plane through the hit point with the face normal.
                    face = _elementHost.GetFarestFace(faceSearchingLine, out XYZ intPoint);
                    if (face != null)
                    {
                        lineOnFace = ProjectionUtils.LineProjectationOnPlane(PlaneUtils.NewPlane(face.GetNormal(), intPoint), line, faceSearchingLine.Direction * _elementHost.Length);
                    }
                    
                    if (face == null)
                    {
                        // Third stage, used only when no face was hit.
                        lineOnFace = _elementHost.GetSideLine(faceSearchingLine.Direction, line);
                        face = _elementHost.GetFaceOnLine(lineOnFace, faceSearchingLine.Direction);
                    }
                }

                if (face != null && lineOnFace != null)
                {
                    // Keeps every placed line running like the layout line, e.g. layout (1,0,0)
                    // and found (-1,0,0) gives a reversed line (1,0,0).
                    if (!GetLayoutLine().Direction.IsAlmostEqualTo(lineOnFace.Direction))
                    {
                        lineOnFace = lineOnFace.ReverseLine();
                    }

                    LineDetailInsertion lineDetailInsertion = InsertLineDetail(familySymbol, face, lineOnFace, faceSearchingLine);

                    if (lineDetailInsertion != null)
                    {
                        output.Add(lineDetailInsertion);
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// Ignores the insertion point, because this inserter always works on its single host.
        /// </summary>
        protected override ElementHost GetElementHost(XYZ insertionPoint)
        {
            return _elementHost;
        }

        private Tuple<Line, FaceAndTransfom> GetLineOnFace(List<FaceAndTransfom> faces, Line line, XYZ direction)
        {
            IList<Tuple<Line, FaceAndTransfom>> aboveFaces = GetLinesOnAboveFaces(faces, line, direction);
            if (aboveFaces.Count == 0)
            {
                return new Tuple<Line, FaceAndTransfom>(null, null);
            }

            // Of all candidates, takes the one GetMax ranks highest by the 3D distance between the
            // original line and its projection.
            return aboveFaces.GetMax(lf => line.Distance3D(lf.Item1)).Item1;
        }

        private IList<Tuple<Line, FaceAndTransfom>> GetLinesOnAboveFaces(List<FaceAndTransfom> faces, Line line, XYZ direction)
        {
            XYZ lineCenter = line.GetCenter();
            IList<Tuple<Line, FaceAndTransfom>> output = new List<Tuple<Line, FaceAndTransfom>>();
            foreach (FaceAndTransfom face in faces)
            {
                var projectionPlane = PlaneUtils.NewPlane(direction, face.GetOrigin());
                Line lineOnFace = ProjectionUtils.LineProjectationOnPlane(projectionPlane, line);
                // Faces whose plane has the line centre on side 1 are skipped.
                if (PlaneUtils.PointSideOfPlane(projectionPlane, lineCenter) != 1)
                {
                    if (face.Intersect(lineOnFace) == SetComparisonResult.Subset)
                    {
                        // Pairs the projected line with every face that it crosses and whose
                        // normal is parallel to the direction, within 0.0001, so one face can
                        // yield several candidates.
                        foreach (FaceAndTransfom secondFace in faces)
                        {
                            List<XYZ> faceIntersections = secondFace.GetIntersections(lineOnFace);
                            if (faceIntersections != null && faceIntersections.Count > 0 && secondFace.GetNormal().IsParallel(direction, 0.0001))
                            {
                                output.Add(new Tuple<Line, FaceAndTransfom>(lineOnFace, secondFace));
                            }
                        }
                    }
                }
            }

            return output;
        }
    }
}
