/*
 * Works out where an element should be inserted, plus its size, profile shape and category, by
 * reading the solid faces of a family instance, direct shape or family symbol.
 * GetInsertElementData sorts the face set by how many faces it has and what kind they are, then
 * hands it to one of three shape readers. Each reader works the same way: collect straight edges,
 * pick one edge as the axis, put a plane at each end of that edge, and group the edges that lie in
 * those planes. The two midpoints of those groups become the location segment. The size comes from
 * edge lengths or chord lengths. CorrectThickness can then subtract insulation taken from
 * ConstantsIfc and round the sizes. The direction helpers use neighbouring elements found by
 * bounding box. Every public entry point swallows exceptions and returns null, Shape.None or false
 * instead.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using static EltaTo.ElementUtils.CollectorUtils;
using static EltaTo.ElementUtils.FilteredElementCollectorUtils;
using static EltaTo.Geometry.CurveUtils;
using static EltaTo.Geometry.FaceUtils;
using static EltaTo.Geometry.IntersectionUtils;
using static EltaTo.Geometry.LineUtils;
using static EltaTo.Geometry.LocationUtils;
using static EltaTo.Geometry.PlaneUtils;
using static EltaTo.Geometry.PointUtils;
using static EltaTo.Geometry.ProjectionUtils;
using static EltaTo.Geometry.VectorUtils;
using static EltaTo.Revit.UnitUtilities.UnitsFromApiConversionExtensionMethods;
using static EltaTo.Revit.UnitUtilities.UnitsToApiConversionExtensionMethods;
using static EltaTo.Revit.Utils.ElementUtils.ElementSourceUtils;
using static EltaTo.Utilities.CollectionUtils;
using static EltaTo.Utilities.DoubleUtilities;
using static EltaTo.Utilities.Extensions.ElementIdExtensions;
using static Microsoft.VisualBasic.Information;
using InsertElementData = EltaTo.Revit.Extentions.Common.StorageClasses.InsertElementData;

namespace EltaTo.Revit.Extentions.IFC
{
    public class IfcGeometry
    {
        /// <summary>
        /// Returns null if the element is neither a FamilyInstance nor a DirectShape, if its
        /// category id differs from the requested category, if no shape reader recognises the
        /// faces, or if anything throws. The two 4-face tests cannot both pass, because four faces
        /// cannot include both two cylindrical faces and four planar faces. A 4-face solid that
        /// matches neither test therefore leaves result null.
        /// </summary>
        public static InsertElementData GetInsertElementData(Element element, BuiltInCategory category, bool recalculateThickness = false, bool ifCubeTakeFacingOrientation = false)
        {
            try
            {
                if (element is FamilyInstance || element is DirectShape)
                {
                    // The category id, read through IntOrLong, is compared with the enum value
                    // cast to int, so categories are matched by number.
                    if (element.Category.Id.IntOrLong() == (int)category)
                    {
                        InsertElementData result = null;
                        var faces = GetFacesAll(element);
                        // Four faces fits either a capped cylinder whose side is split into two
                        // cylindrical faces, or four planar faces such as the sides of a box with
                        // no end caps.
                        if (faces.Count == 4)
                        {
                            if(faces.Select(item => new { item, cil = item as CylindricalFace })
                                .Where(a => a.cil is not null)
                                .Select(a => a.item)
                                .Count() == 2)
                            {
                                result = GetShape_Round_Revit(element, faces);
                            }

                            if (faces.Select(item => new { item, pf = item as PlanarFace })
                                .Where(a => a.pf is not null)
                                .Select(a => a.item)
                                .Count() == 4)
                            {
                                result = GetShape_Rectangular(element, faces);
                            }
                        }
                        else if (faces.Count == 6)
                        {
                            result = GetShape_Rectangular(element, faces, ifCubeTakeFacingOrientation);
                        }
                        else
                        {
                            // Any other face count goes to GetShape_Round, which looks only at
                            // straight edges and returns null unless it finds exactly two distinct
                            // edge lengths.
                            result = GetShape_Round(element, faces);
                        }

                        // Insulation correction and rounding happen only on request, so by default
                        // the sizes are the raw geometric lengths.
                        if (recalculateThickness && result is not null)
                        {
                            CorrectThickness(ref result, element.Document);
                        }
                        if (result is not null)
                        {
                            // CreatedFrom lets callers trace the data back to the element it was
                            // measured from.
                            result.CreatedFrom = element;
                        }
                        return result;
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Runs the same face classification as GetInsertElementData, but on a family symbol and
        /// without a category check, thickness correction or the cube-facing option. Only the Shape
        /// is returned. Shape.None is returned for a null symbol, no faces, an unrecognised face
        /// set, or an exception.
        /// </summary>
        public static Common.StorageClasses.Shape GetShapeForFamilySymbol(FamilySymbol familySymbol)
        {
            if(familySymbol is not null)
            {
                try
                {
                    var faces = GetFacesAll(familySymbol);
                    if (faces is not null && faces.Count > 0)
                    {
                        InsertElementData result = null;
                        if (faces.Count == 4)
                        {
                            if (faces.Select(item => new { item, cil = item as CylindricalFace })
                                .Where(a => a.cil is not null)
                                .Select(a => a.item)
                                .Count() == 2)
                            {
                                result = GetShape_Round_Revit(familySymbol, faces);
                            }

                            if (faces.Select(item => new { item, pf = item as PlanarFace })
                                .Where(a => a.pf is not null)
                                .Select(a => a.item)
                                .Count() == 4)
                            {
                                result = GetShape_Rectangular(familySymbol, faces);
                            }
                        }
                        else if (faces.Count == 6)
                        {
                            result = GetShape_Rectangular(familySymbol, faces);
                        }
                        else
                        {
                            result = GetShape_Round(familySymbol, faces);
                        }
                        if(result is not null) { return result.Shape; }
                    }
                }
                catch
                {
                }
            }
            return Common.StorageClasses.Shape.None;
        }

        /// <summary>
        /// Converts the stored shape to Revit's connector profile type. Any shape other than
        /// rectangular, round or oval maps to Invalid.
        /// </summary>
        public static ConnectorProfileType GetConnectorProfileTypeByIFCShape(Common.StorageClasses.Shape shape)
        {
            return shape switch
            {
                Common.StorageClasses.Shape.Rectangular => ConnectorProfileType.Rectangular,
                Common.StorageClasses.Shape.Round => ConnectorProfileType.Round,
                Common.StorageClasses.Shape.Oval => ConnectorProfileType.Oval,
                _ => ConnectorProfileType.Invalid,// Common.StorageClasses.Shape.Undefined
            };
        }

        /// <summary>
        /// Subtracts insulation from both sizes and then rounds them to whole display units. The
        /// insulation value is doubled because it sits on both sides of the section. For example, a
        /// 0.5 ft duct side with 0.05 ft insulation ends up at 0.4 ft. ConstantsIfc is set up
        /// lazily from this document the first time it is needed. Categories other than pipes and
        /// ducts keep a thickness of 0, so for them only the rounding applies.
        /// </summary>
        public static void CorrectThickness(ref InsertElementData result, Document doc)
        {
            double thickness = 0;
            if(ConstantsIfc.ParameterSet is null) { ConstantsIfc.InitDefault(doc); }
            if(result.Category == BuiltInCategory.OST_PipeCurves)
            {
                thickness = ConstantsIfc.ParameterSet.GetValueDouble1(ConstantsIfc.PipeInsulationThickness_ParameterName) * 2;
            }
            else if(result.Category == BuiltInCategory.OST_DuctCurves)
            {
                // Duct insulation is read from a separate parameter for each profile. A shape with
                // no case here keeps a thickness of 0.
                switch (result.Shape)
                {
                    case Common.StorageClasses.Shape.Round:
                        thickness = ConstantsIfc.ParameterSet.GetValueDouble1(ConstantsIfc.DuctInsulationThicknessRound_ParameterName) * 2;
                        break;
                    case Common.StorageClasses.Shape.Rectangular:
                        thickness = ConstantsIfc.ParameterSet.GetValueDouble1(ConstantsIfc.DuctInsulationThicknessRectangular_ParameterName) * 2;
                        break;
                    case Common.StorageClasses.Shape.Oval:
                        thickness = ConstantsIfc.ParameterSet.GetValueDouble1(ConstantsIfc.DuctInsulationThicknessOval_ParameterName) * 2;
                        break;
                }
            }
            // A negative parameter value skips the subtraction. A subtraction that would leave
            // 0.001 or less is dropped, so the size never collapses to zero or below.
            if(thickness >= 0)
            {
                double val = result.Dimention0 - thickness;
                if (val > 0.001) { result.Dimention0 = val; }
                val = result.Dimention1 - thickness;
                if (val > 0.001) { result.Dimention1 = val; }
            }
            // Rounding runs whether or not any insulation was subtracted. A Dimention1 of 0, as
            // set for round shapes, stays 0.
            result.Dimention0 = RoundDimention(doc, result.Category, result.Dimention0);
            result.Dimention1 = RoundDimention(doc, result.Category, result.Dimention1);
        }

        /// <summary>
        /// Handles solids that match neither the 4-face nor the 6-face pattern. Only edges whose
        /// tessellation has exactly two points, meaning straight edges, are gathered. Arcs and
        /// curves are ignored. Exactly two distinct lengths are required: the longer one is taken
        /// as the axis and the shorter one as chords across the end faces. The diameter is the
        /// largest distance between points lying in the first end plane.
        /// </summary>
        private static InsertElementData GetShape_Round(Element element, List<Face> faces)
        {
            try
            {
                var result = new InsertElementData();
                var resultSet = new Common.StorageClasses.PlaneData();
                var lines = new List<Common.StorageClasses.PointsPair>();
                foreach (var face in faces)
                {
                    foreach (var edgeloop in face.EdgeLoops)
                    {
                        foreach (var ed in edgeloop as EdgeArray)
                        {
                            // Tessellating a straight edge gives just its two endpoints. Curved
                            // edges give more points and are skipped here.
                            var pair = ((Edge)ed).Tessellate().ToList();
                            if (pair.Count == 2)
                            {
                                lines.Add(new Common.StorageClasses.PointsPair(pair[0], pair[1]));
                            }
                        }
                    }
                }
                var distances = lines.Select(item => new { item, dist = item.GetDistance(3) }).OrderByDescending(a => a.dist).Select(a => a.dist).Distinct().ToList();
                var distances1 = lines.Select(item => new { item, dist = item.GetDistance(3) }).OrderByDescending(a => a.dist).Select(a => a.dist).ToList();

                // Returning null here covers solids with no straight edges and solids with more
                // than two edge lengths, such as boxes.
                if (distances.Count != 2) { return null; }
                Common.StorageClasses.PointsPair l0 = null;
                // The first edge with the longest length sets the first guess for the axis. Its
                // endpoints later anchor the two end planes.
                l0 = lines.Select(item => new { item, dist = item.GetDistance(3) }).Where(a => a.dist == distances[0]).Select(a => a.item).ToList()[0];
                var vector = (l0.Point1 - l0.Point0).Normalize();
                // This test is true when the longest length is less than twice the shorter one.
                // For lengths 3 and 2, 3-2=1<2, so the axis is checked again. For lengths 5 and 2,
                // 3≥2, so the longest edge is kept.
                if(distances[0] -  distances[1] < distances[1])
                {
                    // For each edge, counts how many edges point along the same line, itself
                    // included. The edge with the highest count is taken as the axis candidate,
                    // because edges running along the body are assumed to outnumber edges across
                    // it.
                    var secnd = lines.Select(item => new { item, count = lines.Count(other => IsCollinearVectors(other.GetVector(), item.GetVector())) })
                        .OrderByDescending(a => a.count)
                        .Select(a => new { firstDist = a.item.GetDistance(3), count = a.count, first = a.item })
                        .FirstOrDefault();
                    // The candidate replaces the axis only when its length differs from the
                    // longest length. If they are equal, the longest edge stays as the axis.
                    if ((secnd is not null) && (secnd.firstDist != distances[0]) )
                    {
                        l0 = secnd.first;
                        vector = (l0.Point1 - l0.Point0).Normalize();
                    }
                }

                // The two planes are perpendicular to the axis, one through each end of the axis
                // edge, with opposite normals. Together they pick out the edges of the two end
                // faces.
                Plane pl0 = NewPlane(vector, l0.Point0);
                Plane pl1 = NewPlane(vector.Negate(), l0.Point1);
                foreach (var item in lines)
                {
                    XYZ prj00 = PointProjectionOnPlane(pl0, item.Point0);
                    XYZ prj01 = PointProjectionOnPlane(pl0, item.Point1);
                    XYZ prj10 = PointProjectionOnPlane(pl1, item.Point0);
                    XYZ prj11 = PointProjectionOnPlane(pl1, item.Point1);
                    // An edge belongs to an end plane only if both endpoints lie within 0.001
                    // internal units of that plane. Axis-direction edges touch each plane at just
                    // one end, so they fall out.
                    if (item.Point0.DistanceTo(prj00) < 0.001 && item.Point1.DistanceTo(prj01) < 0.001)
                    {
                        resultSet.AddItem(0, pl0, item.Point0);
                        resultSet.AddItem(0, pl0, item.Point1);
                    }
                    else if (item.Point0.DistanceTo(prj10) < 0.001 && item.Point1.DistanceTo(prj11) < 0.001)
                    {
                        resultSet.AddItem(1, pl1, item.Point0);
                        resultSet.AddItem(1, pl1, item.Point1);
                    }
                }
                // The point group for plane 0 and the group for plane 1 give the midpoints at
                // index 0 and 1. These become the start and end of the location segment.
                var midles = resultSet.GetMidlePoints();
                var p0 = resultSet.Items[0].Points[0];
                // The point in end plane 0 farthest from the first one sets the diameter. For
                // example, points (0,0,0) and (0.5,0,0) give 0.5.
                var p1 = resultSet.Items[0].Points.Select(item => new { item, dist = p0.DistanceTo(item) }).OrderByDescending(a => a.dist).Select(a => a.item).First();

                result.LocationPoints = new Common.StorageClasses.PointsPair(midles[0], midles[1]);

                result.Dimention0 = p0.DistanceTo(p1);
                result.Shape = Common.StorageClasses.Shape.Round;
                result.Category = (BuiltInCategory)element.Category.Id.IntOrLong();
                return result;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Handles a capped cylinder. The straight edges of the two cylindrical faces give the
        /// axis, and the cap edges give the diameter. If there are not exactly two planar faces,
        /// the method returns a new InsertElementData with nothing filled in rather than null.
        /// pairForVector is only set when there are exactly two cylindrical faces. Otherwise the
        /// dereference below throws, the exception is caught, and the method returns null.
        /// </summary>
        private static InsertElementData GetShape_Round_Revit(Element element, List<Face> faces)
        {
            try
            {
                var result = new InsertElementData();
                var resultSet = new Common.StorageClasses.PlaneData();
                Common.StorageClasses.PointsPair pairForVector = null;
                var cilFaces = faces.Select(item => new { item, cil = item as CylindricalFace })
                                .Where(a => a.cil is not null)
                                .Select(a => a.item);
				if (cilFaces.Count() == 2)
                {
                    var lines = new List<Common.StorageClasses.PointsPair>();
                    foreach (var face in cilFaces)
                    {
                        foreach (var edgeloop in face.EdgeLoops)
                        {
                            foreach (var ed in edgeloop as EdgeArray)
                            {
                                var pair = ((Edge)ed).Tessellate().ToList();
                                if (pair.Count == 2)
                                {
                                    lines.Add(new Common.StorageClasses.PointsPair(pair[0], pair[1]));
                                }
                            }
                        }
                    }
                    var distances = lines.Select(item => new { item, dist = item.GetDistance(3) }).OrderByDescending(a => a.dist).Select(a => a.dist).Distinct().ToList();
                    // The first straight edge with the longest length on the cylindrical faces is
                    // used as the axis segment. Its two endpoints sit in the two cap planes.
                    pairForVector = lines.Select(item => new { item, dist = item.GetDistance(3) })
                        .Where(a => a.dist == distances[0])
                        .Select(a => a.item).ToList()[0];
                }
                var planarFaces = faces.Select(item => new { item, pf = item as PlanarFace })
                    .Where(a => a.pf is not null)
                    .Select(a => a.item);
                if (planarFaces.Count() == 2)
                {
                    var lines = new List<Common.StorageClasses.PointsPair>();
                    foreach (var face in planarFaces)
                    {
                        foreach (var edgeloop in face.EdgeLoops)
                        {
                            foreach (var ed in edgeloop as EdgeArray)
                            {
                                var pair = ((Edge)ed).Tessellate().ToList();
                                // Cap edges are curved, so each one is reduced to the chord from
                                // its first tessellated point to its last. When a cap edge is a
                                // half circle, that chord runs right across it, so the
                                // farthest-point distance below equals the diameter.
                                if (pair.Count > 2)
                                {
                                    lines.Add(new Common.StorageClasses.PointsPair(pair[0], pair[pair.Count - 1]));
                                }
                            }
                        }
                    }
                    // The planes are built exactly as in GetShape_Round, and chord endpoints are
                    // assigned with the same 0.001 tolerance.
                    var vector = (pairForVector.Point1 - pairForVector.Point0).Normalize();
                    Plane plane0 = NewPlane(vector, pairForVector.Point0);
                    Plane plane1 = NewPlane(vector.Negate(), pairForVector.Point1);
                    foreach (var item in lines)
                    {
                        XYZ prj00 = PointProjectionOnPlane(plane0, item.Point0);
                        XYZ prj01 = PointProjectionOnPlane(plane0, item.Point1);
                        XYZ prj10 = PointProjectionOnPlane(plane1, item.Point0);
                        XYZ prj11 = PointProjectionOnPlane(plane1, item.Point1);
                        if (item.Point0.DistanceTo(prj00) < 0.001 && item.Point1.DistanceTo(prj01) < 0.001)
                        {
                            resultSet.AddItem(0, plane0, item.Point0);
                            resultSet.AddItem(0, plane0, item.Point1);
                        }
                        else if (item.Point0.DistanceTo(prj10) < 0.001 && item.Point1.DistanceTo(prj11) < 0.001)
                        {
                            resultSet.AddItem(1, plane1, item.Point0);
                            resultSet.AddItem(1, plane1, item.Point1);
                        }
                    }
                    var midles = resultSet.GetMidlePoints();
                    var p0 = resultSet.Items[0].Points[0];
                    var p1 = resultSet.Items[0].Points.Select(item => new { item, dist = p0.DistanceTo(item) }).OrderByDescending(a => a.dist).Select(a => a.item).First();
                    result.LocationPoints = new Common.StorageClasses.PointsPair(midles[0], midles[1]);
                    result.Dimention0 = p0.DistanceTo(p1);
                    result.Shape = Common.StorageClasses.Shape.Round;
                    result.Category = (BuiltInCategory)element.Category.Id.IntOrLong();

                }
                return result;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Handles box-like solids. The axis comes from GetEadgeVector when that finds a direction,
        /// otherwise from the longest straight edge. The axis length is removed from the list of
        /// distinct edge lengths. Whatever lengths remain are the two section sizes: one length
        /// means a square section, two mean a rectangle. For example, lengths 10, 0.6 and 0.4 with
        /// the axis at 10 give Dimention0 0.6 and Dimention1 0.4. A cube, which has a single edge
        /// length, needs a direction from a host, or optionally from FacingOrientation, and
        /// otherwise returns null.
        /// </summary>
        private static InsertElementData GetShape_Rectangular(Element element, List<Face> faces, bool ifCubeTakeFacingOrientation = false)
        {
            try
            {
                XYZ facingVector = GetEadgeVector(element, faces);
                var resultSet = new Common.StorageClasses.PlaneData();
                var result = new InsertElementData();

                var lines = new List<Common.StorageClasses.PointsPair>();
                foreach (var face in faces)
                {
                    foreach (var edgeloop in face.EdgeLoops)
                    {
                        foreach (var ed in edgeloop as EdgeArray)
                        {
                            var pair = ((Edge)ed).Tessellate().ToList();
                            if (pair.Count == 2)
                            {
                                lines.Add(new Common.StorageClasses.PointsPair(pair[0], pair[1]));
                            }
                        }
                    }
                }
                var distances = lines.Select(item => new { item, dist = item.GetDistance(3) }).OrderByDescending(a => a.dist).Select(a => a.dist).Distinct().ToList();
                double thickness0 = 0;
                double thickness1 = 0;
                Common.StorageClasses.PointsPair l0 = null;
                // Three distinct lengths fit a box with a rectangular section. Two fit a square
                // section, or a rectangular section of the same length as its axis.
                if (distances.Count == 3 || distances.Count == 2)
                {
                    l0 = lines.Select(item => new { item, dist = item.GetDistance(3) }).Where(a => a.dist == distances[0]).Select(a => a.item).ToList()[0];
                    var vector = (l0.Point1 - l0.Point0).Normalize();
                    if (facingVector is not null)
                    {
                        vector = facingVector;
                        // Every straight edge along the facing direction qualifies, and the first
                        // one in edge order becomes the axis. The edge is chosen by direction, not
                        // by length, so it can be shorter than the section sides.
                        var longestLine = lines
                            .Select(item => new { item, vect = item.GetVector() }).Select(a => new { a, dist = a.item.GetDistance(3) })
                            .Where(a => IsCollinearVectors(facingVector, a.a.vect))
                            .Select(a => new { a.dist, a.a.item })
                            .ToList();
                        l0 = longestLine[0].item;
                        vector = (l0.Point1 - l0.Point0).Normalize();
                        var distMax = longestLine[0].dist;
                        // Only the first distinct length within 0.001 of the axis edge's length is
                        // removed. This leaves the section sizes in descending order.
                        foreach (var dist1 in distances)
                        {
                            if(Math.Abs(dist1 - distMax) < 0.001)
                            {
                                distances.Remove(dist1);
                                break;
                            }
                        }
                    }
                    else { distances.RemoveAt(0); }
                    Plane pl0 = NewPlane(vector, l0.Point0);
                    Plane pl1 = NewPlane(vector.Negate(), l0.Point1);
                    // All edges with the largest remaining length are edges of the end faces. Any
                    // of them that lie in an end plane supply the points used for the midpoints.
                    var thicknes0 = lines.Select(item => new { item, dist = item.GetDistance(3) }).Where(a => a.dist == distances[0]).Select(a => a.item).ToList();
                    // The grouping uses GetDistance(3) values, but the stored size is taken from
                    // GetDistance(-1) of the first matching edge.
                    thickness0 = thicknes0[0].GetDistance(-1);
                    foreach (var item in thicknes0)
                    {
                        XYZ prj00 = PointProjectionOnPlane(pl0, item.Point0);
                        XYZ prj01 = PointProjectionOnPlane(pl0, item.Point1);
                        XYZ prj10 = PointProjectionOnPlane(pl1, item.Point0);
                        XYZ prj11 = PointProjectionOnPlane(pl1, item.Point1);
                        if (item.Point0.DistanceTo(prj00) < 0.001 && item.Point1.DistanceTo(prj01) < 0.001)
                        {
                            resultSet.AddItem(0, pl0, item.Point0);
                            resultSet.AddItem(0, pl0, item.Point1);
                        }
                        else if (item.Point0.DistanceTo(prj10) < 0.001 && item.Point1.DistanceTo(prj11) < 0.001)
                        {
                            resultSet.AddItem(1, pl1, item.Point0);
                            resultSet.AddItem(1, pl1, item.Point1);
                        }
                    }
                    var midles = resultSet.GetMidlePoints();
                    // When two lengths remain, the second one is the other section side. Otherwise
                    // the section is square and both sizes equal thickness0.
                    if (distances.Count == 2)
                    {
                        var thicknes1 = lines.Select(item => new { item, dist = item.GetDistance(3) }).Where(a => a.dist == distances[1]).Select(a => a.item).ToList()[0];
                        thickness1 = thicknes1.GetDistance(-1);
                    }
                    else if (thickness0 > 0.001) { thickness1 = thickness0; }
                    else if (thickness1 > 0.001) { thickness0 = thickness1; }
                    result.LocationPoints = new Common.StorageClasses.PointsPair(midles[0], midles[1]);
                    result.Dimention0 = thickness0;
                    result.Dimention1 = thickness1;
                    result.Shape = Common.StorageClasses.Shape.Rectangular;
                    result.Category = (BuiltInCategory)element.Category.Id.IntOrLong();
                    return result;
                }
                else if (distances.Count == 1 && faces.Count == 6)
                {
                    var first = faces[0].Area;
                    if (faces.All(f => f.Area.IsDoublesEqual(first)))
                    {
                        facingVector = GetEadgeVectorByIntersectionWihtAnyHost(element, faces);
                        if(ifCubeTakeFacingOrientation && facingVector is null && element is FamilyInstance famInst)
                        {
                            // FacingOrientation is used only when the caller asked for it, no host
                            // direction was found, and the element is a FamilyInstance.
                            facingVector = famInst.FacingOrientation;
                        }
                        if (facingVector is not null)
                        {
                            // The first edge parallel to the chosen direction anchors the two end
                            // planes.
                            var longestLine = lines
                            .Select(item => new { item, vect = item.GetVector() }).Select(a => new { a, dist = a.item.GetDistance(3) })
                            .Where(a => IsCollinearVectors(facingVector, a.a.vect))
                            .Select(a => new { a.dist, a.a.item })
                            .ToList()[0].item;
                            Plane pl0 = NewPlane(facingVector, longestLine.Point0);
                            Plane pl1 = NewPlane(facingVector.Negate(), longestLine.Point1);
                            var linesOfFirstDistance = lines.Select(item => new { item, dist = item.GetDistance(3) }).Where(a => a.dist == distances[0]).Select(a => a.item).ToList();

                            thickness0 = linesOfFirstDistance[0].GetDistance(-1);
                            // A cube's section is square, so both sizes equal the shared edge
                            // length.
                            thickness1 = thickness0;
                            foreach (var item in linesOfFirstDistance)
                            {
                                XYZ prj00 = PointProjectionOnPlane(pl0, item.Point0);
                                XYZ prj01 = PointProjectionOnPlane(pl0, item.Point1);
                                XYZ prj10 = PointProjectionOnPlane(pl1, item.Point0);
                                XYZ prj11 = PointProjectionOnPlane(pl1, item.Point1);
                                if (item.Point0.DistanceTo(prj00) < 0.001 && item.Point1.DistanceTo(prj01) < 0.001)
                                {
                                    resultSet.AddItem(0, pl0, item.Point0);
                                    resultSet.AddItem(0, pl0, item.Point1);
                                }
                                else if (item.Point0.DistanceTo(prj10) < 0.001 && item.Point1.DistanceTo(prj11) < 0.001)
                                {
                                    resultSet.AddItem(1, pl1, item.Point0);
                                    resultSet.AddItem(1, pl1, item.Point1);
                                }
                            }
                            var midles = resultSet.GetMidlePoints();
                            result.LocationPoints = new Common.StorageClasses.PointsPair(midles[0], midles[1]);
                            result.Dimention0 = thickness0;
                            result.Dimention1 = thickness1;
                            result.Shape = Common.StorageClasses.Shape.Rectangular;
                            result.Category = (BuiltInCategory)element.Category.Id.IntOrLong();
                            return result;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Builds a new set on each call: floors, roofs, ceilings, walls and structural
        /// foundations, plus the column set. Values are category ids stored as long.
        /// </summary>
        public static HashSet<long> PredefinedHostCategoriesToCut() { return new HashSet<long>(new long[] { (long)BuiltInCategory.OST_Floors, (long)BuiltInCategory.OST_Roofs, (long)BuiltInCategory.OST_Ceilings, (long)BuiltInCategory.OST_Walls }).Union(PredefinedColumnCategoriesToCut()).Union(new long[] { (long)BuiltInCategory.OST_StructuralFoundation }).ToHashSet(); }

        /// <summary>
        /// Structural framing and structural columns, used as part of the host categories.
        /// </summary>
        public static HashSet<long> PredefinedColumnCategoriesToCut() { return new HashSet<long>(new long[] { (long)BuiltInCategory.OST_StructuralFraming, (long)BuiltInCategory.OST_StructuralColumns }).ToHashSet(); }

        /// <summary>
        /// Finds the axis direction of a 6-face box by checking which faces touch host elements
        /// near its bounding box. A face counts as touching as soon as one of its edges intersects
        /// any host, and checking that face stops there. With four or five touching faces, the
        /// normal of the first face in list order that touches nothing is returned. Any other
        /// count, no hosts nearby, or an exception gives null.
        /// </summary>
        public static XYZ GetEadgeVectorByIntersectionWihtAnyHost(Element element, List<Face> faces)
        {
			try
            {
                if(faces.Count == 6)
                {
                    List<Element> elements = GetElementsByBoundingBoxXYZ(element, true);
                    if (!elements.IsNullOrEmptyIList())
                    {
                        // Keeps only elements that have a category and whose category id is in the
                        // host set. The host set is rebuilt for every element tested.
                        elements.RemoveAll(x => x.Category == null || PredefinedHostCategoriesToCut().All(c => !(c == x.Category.Id.IntOrLong())));
                        if (!elements.IsNullOrEmptyIList())
                        {
                            List<Face> excludedFaces = new List<Face>();
                            foreach (var face in faces)
                            {
                                foreach (Edge edge in GetEdges(face))
                                {
                                    var stop = false;
                                    foreach (var e in elements)
                                    {
                                        if (!FindIntersectionsMethod(edge.AsCurve(), e).IsNullOrEmptyIList())
                                        {
                                            excludedFaces.Add(face); stop = true; break;
                                        }
                                    }
                                    if (stop) { break; }
                                }
                            }
                            if(excludedFaces.Count == 4 || excludedFaces.Count == 5)
                            {
                                var excludedFace = faces.FirstOrDefault(x => !excludedFaces.Any(ef => ef.Equals(x)));
                                if (excludedFace is not null)
                                {
                                    return GetNormal(excludedFace);
                                }
                            }
                        }
                    }
                }
			}
			catch
            {

            }
            return null;
        }

        /// <summary>
        /// For a 6-face solid, finds faces that sit flush against a neighbouring element. A
        /// unit-length line is cast from each planar face's centre along its normal, and the face
        /// counts if any intersection with a neighbour lies within 0.001 of that centre. A face can
        /// be counted once for each neighbour it touches. All counted normals must be collinear
        /// with the first, otherwise null is returned. The first normal is the result. For a 4-face
        /// solid whose first face is planar, the result is the cross product of the normals of two
        /// perpendicular side faces.
        /// </summary>
        public static XYZ GetEadgeVector(Element element, List<Face> faces)
        {
            try
            {
                if (faces.Count == 6)
                {
                    var elms = GetElementsByBoundingBoxXYZ(element, true);

                    var planarFaces = new List<PlanarFace>(0);
                    foreach (var face in faces)
                    {
                        if ((face as PlanarFace) is PlanarFace pf)
                        {
                            var nrm = pf.FaceNormal;
                            var fc = GetFaceCenter(face);
                            var ln = NewLineBound(fc, fc + nrm * 1);
                            foreach (var elm in elms)
                            {
                                if (FindIntersectionsMethod(ln, elm).Select(item => new { item, dist = fc.DistanceTo(item) }).Where(a => a.dist < 0.001).Select(a => a.item).Count() > 0)
                                {
                                    planarFaces.Add(pf);
                                }
                            }
                        }
                    }
                    // No touching face leaves planarFaces empty, and the method then returns null.
                    if (planarFaces.Count > 0)
                    {
                        var nrm1 = planarFaces[0].FaceNormal;
                        foreach (var planarFace in planarFaces)
                        {
                            if (IsCollinearVectors(nrm1, planarFace.FaceNormal))
                            {
                                continue;
                            }
                            else
                            {
                                return null;
                            }
                        }
                        return nrm1;
                    }
                }
                else if (faces.Count == 4)
                {
                    if (faces[0] is PlanarFace fclass)
                    {
                        var faceVector = fclass.FaceNormal;
                        // Picks the first planar face whose normal is within 0.001 radians of
                        // perpendicular to the first face's normal. First throws if there is none,
                        // and the exception is caught, giving null.
                        var res = faces.Select(item => new { item, pff = item as PlanarFace })
                            .Select(a => new { a, norm = a.pff is null ? null : a.pff.FaceNormal })
                            .Select(a => new { a, angle = a.a.pff is null ? 0 : faceVector.AngleTo(a.a.pff.FaceNormal) })
                            .Where(a => a.a.norm is not null && Math.Abs(Math.PI / 2 - a.angle) < 0.001)
                            .Select(a => new { a.a.norm, a.a.a.item }).First();
                        // The cross product of two perpendicular side normals runs along the open
                        // direction of the tube. For example, (1,0,0)×(0,0,1) gives (0,-1,0).
                        return res.norm.CrossProduct(faceVector);
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Converts an internal length to millimetres or inches, depending on the document's
        /// display unit system, rounds it to a whole number, and converts it back. For example,
        /// 0.4921 ft is 149.99 mm, which becomes 150 mm. Math.Round rounds midpoints to even, so
        /// 2.5 becomes 2. For a display unit system other than these two the result stays 0.
        /// </summary>
        private static double RoundDimention(Document document, BuiltInCategory category, double value)
        {
            double result = 0;
            switch(document.DisplayUnitSystem)
            {
                case DisplayUnit.METRIC:
                    result = Math.Round(value.DUT_MILLIMETERS_FromApi(), 0).DUT_MILLIMETERS_ToApi();
                    break;
                case DisplayUnit.IMPERIAL:
                    result = Math.Round(value.DUT_DECIMAL_INCHES_FromApi(), 0).DUT_DECIMAL_INCHES_ToApi();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Stores the segment's length as the height if the segment is vertical, or as the width if
        /// it is horizontal. A sloped segment leaves both values as they were.
        /// </summary>
        private static void GetWidthHeigt(ref double width, ref double heigt, Common.StorageClasses.PointsPair lbp)
        {
            var line = lbp.ToLine();
            if (IsLineVertical(line) == Microsoft.VisualBasic.TriState.True)
            {
                heigt = lbp.GetDistance();
            }
            else if (IsHorizontal(line))
            {
                width = lbp.GetDistance();
            }
        }

        /// <summary>
        /// Checks whether an MEP curve of the given category already runs through this element. The
        /// element's own location segment is computed, elements containing its midpoint are
        /// collected, and the method returns true as soon as one of them is an MEPCurve of that
        /// category whose location-curve midpoint is within 0.001 of it. It returns false if the
        /// element is null or of a different category, if no data can be derived, or if anything
        /// throws.
        /// </summary>
        public static bool ContainsMepCurve(Element element, BuiltInCategory bic)
        {
			try
            {
                if (element is null) { return false; }
                var dataIfc = GetInsertElementData(element, bic);
                if (dataIfc is not null)
                {
                    var middle = GetMiddlePoint(dataIfc.LocationPoints.Point0, dataIfc.LocationPoints.Point1);
                    var elements = GetFilteredElementCollectorByPointContains(element.Document, middle);
                    foreach (var e in elements)
                    {
                        if (e is MEPCurve && e.Category.Id.IntOrLong() == (long)bic)
                        {
                            var mid1 = GetMiddlePointOfCurve(GetLocationCurveCurve(e));
                            if(middle.DistanceTo(mid1) < 0.001)
                            {
                                return true;
                            }
                        }
                    }
                }
            } catch (Exception)
            {
            }
            return false;
        }
    }
}
