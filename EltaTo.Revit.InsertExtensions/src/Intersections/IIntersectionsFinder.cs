using EltaTo.Revit.InsertExtensions.Intersections.Validators;
using EltaTo.Revit.InsertExtensions.Model.DTOs;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace EltaTo.Revit.InsertExtensions.Intersections;

public interface IIntersectionsFinder
{
    /// <summary>
    /// Finds elements left, right or under the main line that intersect
    /// with the YZ plane.
    /// </summary>
    /// <remarks>
    /// An intersection along the main line length will not be considered.
    /// </remarks>
    IEnumerable<Tuple<XYZ, Element, Autodesk.Revit.DB.Transform, IPlaceOnHostSideValidator, double, Line>> FindIntersectionsOnPlane();

    /// <summary>
    /// Finds elements placed below or above parallel to the main line.
    /// </summary>
    /// <returns>
    /// Returns element that intersects 
    /// </returns>
    IEnumerable<Tuple<Element, Line, XYZ, Line, Transform>> FindParallelBelowOrAbove();

    /// <summary>
    /// Finds connection elements that are under the main element.
    /// </summary>
    Tuple<Element, Autodesk.Revit.DB.Transform, IPlaceOnHostSideValidator> FindConnection(XYZ fromInsertPoint);

    /// <summary>
    /// Finds intersections with elements placed left, right 
    /// or in front of the main element.
    /// </summary>
    IEnumerable<InsertInfo> FindIntersectionsWithArroundElements();
}
