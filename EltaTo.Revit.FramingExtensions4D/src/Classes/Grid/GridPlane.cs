/*
 * Wraps one grid line and what is derived from it: the Revit grid itself, a plane and a curve, or
 * a lone point, depending on which constructor is used. Code that uses a GridPlane reads these
 * through the properties. GetOutline builds a tall bounding box from the curve, so it needs an
 * instance that has a curve set.
 */
using EltaTo.Geometry;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Grid
{
  public class GridPlane
  {
    private Autodesk.Revit.DB.Grid _grid;
    private Plane _gridsPlane;
    private Curve _gridCurve;
    /// <summary>
    /// True если координаты грани посчитаны относительно стены.
    /// </summary>
    bool _isWallEndPlane;

    XYZ _gridPoint;

    /// <summary>
    /// True если координаты грани посчитаны относительно стены.
    /// </summary>
    public bool IsWallEndPlane {
      get {
        return _isWallEndPlane;
      }
      set {
        _isWallEndPlane = value;
      }
    }

    public Curve GridCurve {
      get {
        return _gridCurve;
      }
      set {
        _gridCurve = value;
      }
    }

    public Autodesk.Revit.DB.Grid Grid {
      get {
        return _grid;
      }
      set {
        _grid = value;
      }
    }

    public Plane GridsPlane {
      get {
        return _gridsPlane;
      }
      set {
        _gridsPlane = value;
      }
    }

    public XYZ GridPoint {
      get {
        return _gridPoint;
      }
      set {
        _gridPoint = value;
      }
    }

    public bool IsInOpeningBounds { get; set; }

    /// <summary>
    /// Both the plane and the curve are derived from the Revit grid, and IsWallEndPlane stays
    /// false.
    /// </summary>
    public GridPlane(Autodesk.Revit.DB.Grid grid) {
      _grid = grid;
      _gridsPlane = GridUtilities.GetGridPlane(grid);
      _gridCurve = CurveUtils.GetGridCurve(grid);
    }

    /// <summary>
    /// No Revit grid is attached here, and the plane is derived from the curve alone.
    /// </summary>
    public GridPlane(Curve gridCurve, bool isWallEndPlane = true) {
      _isWallEndPlane = isWallEndPlane;
      _gridsPlane = GridUtilities.GetGridPlane(gridCurve);
      _gridCurve = gridCurve;
    }

    /// <summary>
    /// Only the point is set, so the plane and curve stay null and GetOutline would throw on this
    /// instance.
    /// </summary>
    public GridPlane(XYZ gridPoint) {
      _gridPoint = gridPoint;
    }

    /// <summary>
    /// A null list gives an empty result. Any exception is swallowed, so the list holds only the
    /// planes built before the failing grid.
    /// </summary>
    public static List<GridPlane> GetGridPlanes(List<Autodesk.Revit.DB.Grid> grids) {
      List<GridPlane> result = new List<GridPlane>();

      try {
        if (grids != null) {
          foreach (Autodesk.Revit.DB.Grid item in grids) {
            result.Add(new GridPlane(item));
          }
        }
      }
      catch {
      }

      return result;
    }

    public Outline GetOutline() {
      XYZ point1 = _gridCurve.GetEndPoint(0);
      XYZ point2 = _gridCurve.GetEndPoint(1);

      // The first endpoint is shifted 10000 down and the second 10000 up, so the box spans far
      // above and below the curve. For example, (0,0,0) and (10,5,0) become (0,0,-10000) and
      // (10,5,10000).
      point1 += XYZ.BasisZ.Negate() * 10000;
      point2 += XYZ.BasisZ * 10000;

      // Определяем min max точки линии выборки.
      return new Outline(point1.GetXYZMin(point2), point1.GetXYZMax(point2));
    }
  }
}
