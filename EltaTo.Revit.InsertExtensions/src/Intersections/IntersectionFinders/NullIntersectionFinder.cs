/*
 * Null-object IIntersectionsFinder exposed through a singleton Instance created on first access.
 * FindIntersectionsOnPlane and FindIntersectionsWithArroundElements yield empty sequences.
 * FindParallelBelowOrAbove and both FindConnection overloads return null, so callers must check
 * those results before use.
 */
using System;
using System.Collections.Generic;
using EltaTo.Revit.InsertExtensions.Intersections.Validators;
using EltaTo.Revit.InsertExtensions.Model.DTOs;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Intersections.IntersectionFinders
{
  public class NullIntersectionFinder : IIntersectionsFinder
  {
    private NullIntersectionFinder() { }

    public IEnumerable<Tuple<Element, Line, XYZ, Line, Transform>> FindParallelBelowOrAbove()
    {
      return null;
    }
    
    public Tuple<Element, Transform, IPlaceOnHostSideValidator> FindConnection()
    {
      return null;
    }

    public Tuple<Element, Transform, IPlaceOnHostSideValidator> FindConnection( XYZ fromInsertPoint )
    {
      return null;
    }

    public IEnumerable<Tuple<XYZ, Element, Transform, IPlaceOnHostSideValidator, double, Line>> FindIntersectionsOnPlane()
    {
      yield break;
    }
    
    public IEnumerable<InsertInfo> FindIntersectionsWithArroundElements()
    {
      yield break;
    }

    
    private static NullIntersectionFinder _instance;

    public static NullIntersectionFinder Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new NullIntersectionFinder();
        }

        return _instance;
      }
    }
  }
}
