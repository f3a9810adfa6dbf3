/*
 * Splits a division curve at the places where profiles lie across it, working in the frame plane
 * given to the constructor. The division curve and each profile's curves are first projected onto
 * that plane. For each crossed profile the code picks the span of the division line that the
 * profile covers. It then finds the uncovered gaps between those spans. Gaps recognised as corners
 * or bridges between profile lines are dropped, and the curve is split again using the remaining
 * gaps. Exceptions are swallowed, so a failure yields partial or empty output rather than an
 * error.
 */
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.Geometry.DataClasses;
using EltaTo.Geometry.Extensions;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Intersect
{
  public class SplittingCurvesIntersectManager
  {
    /// <summary>
    /// Конструктор для работы с коллизиями.
    /// </summary>
    public SplittingCurvesIntersectManager(List<ProfileCurveModel> curveModels, Plane framePlane) {
      // The lists are stored as given, and every later call reads the current ProfileCurveModels
      // and FramePlane.
      ProfileCurveModels = curveModels;
      FramePlane = framePlane;  
    }

    /// <summary>
    /// Наборы линий профиля.
    /// </summary>
    public List<ProfileCurveModel> ProfileCurveModels { get; set; }

    /// <summary>
    /// Плоскость рамы на которой пересекаются линии.
    /// </summary>
    public Plane FramePlane { get; set; }

    /// <summary>
    /// Возвращяет контур разделяющий исключаующии линии профиля.
    /// </summary>
    public List<SplittingCurve> IntersectDivisionCurves(SplittingCurve divisionCurve) {
      Curve curve = divisionCurve.SplitCurve;
      // A null list becomes empty. If no profile crosses the curve, the line list holds just the
      // whole projected division curve, which comes back as one clone.
      List<Curve> lines = GetCrossingFrameLinesNew(curve) ?? new List<Curve>();

      lines = CurveArrayUtils.ConnectAllConnectedOrIntersectedParallelCurves(lines);
      lines = lines.RemoveEqualCurvesAnyDirection();

      return ConvertCurvesToDivisionCurves(divisionCurve, lines);
    }

    private List<Curve> GetCrossingFrameLinesNew(Curve divisionCurve) {
      List<Curve> result = new List<Curve>();
      List<ProfileCurveModel> crossingProfies = new List<ProfileCurveModel>();
      List<Curve> exlusionCurves = new List<Curve>();
      List<Curve> finalCurves = new List<Curve>();
      List<Curve> allNotParalelProfileLines = new List<Curve>();
      List<Curve> allParalelProfileLines = new List<Curve>();
      List<Curve> allCrossingLines = new List<Curve>();

      if (divisionCurve == null) {
        return result;
      }

      try {
        // The projection lets every intersection and parallel test below compare curves lying in
        // one plane.
        divisionCurve = ProjectionUtils.CurveProjectionOnPlane(divisionCurve, FramePlane);

        foreach (ProfileCurveModel item in ProfileCurveModels) {
          List<XYZ> points = new List<XYZ>();

          List<Curve> curves = ProjectionUtils.CurvesProjectionOnPlane(FramePlane, item.AllCurves);

          // Находим линию пересечения со списком линий профиля
          Curve profileCrossingLine = GetProfileCrossingLine(divisionCurve, curves);

          allCrossingLines.Add(profileCrossingLine);

          // Profiles met at fewer than two points give no crossing line and are skipped.
          if (profileCrossingLine == null) {
            continue;
          }

          crossingProfies.Add(item);

          List<Curve> curvesOnProfileLine = GetProfileCurvesOnSplittingLine(divisionCurve, curves);
          curvesOnProfileLine = CurveArrayUtils.ConnectAllConnectedOrIntersectedParallelCurves(curvesOnProfileLine);

          // With exactly one collinear profile piece on the division line, that piece is the
          // covered span, and both branches add the same curve.
          if (curvesOnProfileLine.Count == 1 && profileCrossingLine.AreEqualInAnyDirection(curvesOnProfileLine.First())) {
            finalCurves.Add(curvesOnProfileLine.First());
          }
          else if (curvesOnProfileLine.Count == 1) {
            finalCurves.Add(curvesOnProfileLine.First());
          }
          else if (curvesOnProfileLine.Count >= 2 && CurvesCollectionEndPointsContainsFirstLineEndPoints(divisionCurve, curvesOnProfileLine)) {
            finalCurves.Add(profileCrossingLine);
          }
          else if (curvesOnProfileLine.Count >= 2 && CurvesCollectionEndPointsContainsFirstLineEndPoints(profileCrossingLine, curvesOnProfileLine)) {
            // Measures the profile's full extent along its first curve that is not parallel to the
            // division curve. The crossing span is kept only if that extent touches the division
            // curve or has an end strictly inside it.
            XYZ vectorOfCurve = item.AllCurves.FirstOrDefault(x => !x.AreParallel(divisionCurve)).GetVectorOfCurve();
            List<XYZ> pointsToFindMaxAndMin = item.AllCurves.GetEndPoints(true).SortPointsInDirection(vectorOfCurve);
            Curve proflileLine = LineUtils.NewLineBound(pointsToFindMaxAndMin.FirstOrDefault(), pointsToFindMaxAndMin.LastOrDefault());

            proflileLine = ProjectionUtils.CurveProjectionOnPlane(proflileLine, FramePlane);

            if (divisionCurve.AreConnected(proflileLine) || divisionCurve.IsOnCurveAndNotEndPoint(proflileLine.GetEndPoint(0)) || divisionCurve.IsOnCurveAndNotEndPoint(proflileLine.GetEndPoint(1))) {
              finalCurves.Add(profileCrossingLine);
            }
          }
        }
      }
      catch {
      }

      // This block runs even if the loop above threw, using whatever spans were collected before
      // the failure.
      try {
        finalCurves = CurveArrayUtils.ConnectAllConnectedOrIntersectedParallelCurves(finalCurves);
        // Pieces equal to a covered span are removed, so these are the uncovered gaps of the
        // division line.
        exlusionCurves = DivideCurveByExcludingLinePart(divisionCurve, finalCurves);

        List<int> countOfIntersect = new List<int>();

        // Получаем линии параллельные разделяющей кривой .
        crossingProfies.ForEach(profile => allParalelProfileLines.AddRange(profile.AllCurves.Where(profileCurve => divisionCurve.AreParallel(profileCurve))));

        // Линии не параллельные разделяющей кривой.
        crossingProfies.ForEach(profile => allNotParalelProfileLines.AddRange(profile.AllCurves.Where(profileCurve => !divisionCurve.AreParallel(profileCurve))));
        allNotParalelProfileLines = ProjectionUtils.CurvesProjectionOnPlane(FramePlane, allNotParalelProfileLines) ?? new List<Curve>();
        allParalelProfileLines = ProjectionUtils.CurvesProjectionOnPlane(FramePlane, allParalelProfileLines) ?? new List<Curve>();

        // Находим углы и перемычки в виде 4 . 
        foreach (Curve exlusionCurve in exlusionCurves) {
          // A gap is examined only when every non-parallel profile line either intersects it or
          // touches it.
          if (allNotParalelProfileLines.Where(x => exlusionCurve.Intersect(x) == SetComparisonResult.Disjoint
                                                   && !exlusionCurve.AreConnected(x)).ToList().Count <= 0) {
            int countOfFirstPointConnected = allNotParalelProfileLines.Count(x => x.AreConnectedInEndPoint(exlusionCurve, exlusionCurve.GetEndPoint(0)));
            int countOfSecondPointConnected = allNotParalelProfileLines.Count(x => x.AreConnectedInEndPoint(exlusionCurve, exlusionCurve.GetEndPoint(1)));

            int countOfFirstPointInLine =
              allNotParalelProfileLines.Count(x => x.IsOnCurveAndNotEndPoint(exlusionCurve.GetEndPoint(0)));

            int countOfSecondPointInLine =
              allNotParalelProfileLines.Count(x => x.IsOnCurveAndNotEndPoint(exlusionCurve.GetEndPoint(1)));

            // A gap is marked when two or more profile lines end at each of its endpoints and none
            // passes through either endpoint.
            if (countOfFirstPointConnected >= 2 && countOfSecondPointConnected >= 2
                                                && countOfFirstPointInLine == 0 && countOfSecondPointInLine == 0) {
              countOfIntersect.Add(exlusionCurves.IndexOf(exlusionCurve));
              continue;
            }

            List<Curve> interectingLines = allNotParalelProfileLines.Where(x => exlusionCurve.Intersect(x) == SetComparisonResult.Disjoint
                                                                                && exlusionCurve.AreConnected(x)).ToList();

            int countOfFirstPointConnected2 = interectingLines.Count(x => x.AreConnectedInEndPoint(exlusionCurve, exlusionCurve.GetEndPoint(0)));
            int countOfSecondPointConnected2 = interectingLines.Count(x => x.AreConnectedInEndPoint(exlusionCurve, exlusionCurve.GetEndPoint(1)));

            // Otherwise a gap is marked when two or more touching, non-intersecting lines end at
            // one of its ends.
            if (countOfFirstPointConnected2 >= 2 || countOfSecondPointConnected2 >= 2) {
              countOfIntersect.Add(exlusionCurves.IndexOf(exlusionCurve));
            }
          }
        }

        // The indices were added in ascending order, so removing from the end keeps the earlier
        // indices valid. For example, marks [1,3] remove 3 and then 1.
        countOfIntersect.Reverse();
        countOfIntersect.ForEach(delegate (int index) { exlusionCurves.RemoveAt(index); });
        exlusionCurves = CurveArrayUtils.ConnectAllConnectedOrIntersectedParallelCurves(exlusionCurves);

        // Marked gaps no longer act as split points, so they merge into the neighbouring returned
        // pieces.
        result = DivideCurveByExcludingLinePart(divisionCurve, exlusionCurves);

        return result;
      }
      catch {
        // The result is assigned only right before the return, so this path always yields an empty
        // list.
        return result;
      }
    }

    /// <summary>
    /// Проверяет, содержатся ли оба конца первой линии среди концов кривых коллекции.
    /// </summary>
    private bool CurvesCollectionEndPointsContainsFirstLineEndPoints(Curve firstLine, List<Curve> curvesCollection) {
      // Endpoints are matched within the tolerance of PointUtils, and their order does not matter.
      List<XYZ> firstLinePoints = firstLine.GetEndPoints();
      List<XYZ> curvesCollectionEndPoints = curvesCollection.GetEndPoints(true);

      bool isFirstPoitnFound =
        curvesCollectionEndPoints.Any(x => PointUtils.IsTwoPointsEqual(firstLinePoints.First(), x));

      bool isLastPoitnFound =
        curvesCollectionEndPoints.Any(x => PointUtils.IsTwoPointsEqual(firstLinePoints.Last(), x));

      return isFirstPoitnFound && isLastPoitnFound;
    }

    /// <summary>
    /// Возвращает пересекающую кривую с линиями. В случае если пересекающая линия находится на
    /// выделяющей кривой, функция возвращает линии с максимальной и минимальной точкой.
    /// </summary>
    private Curve GetProfileCrossingLine(Curve divisionCurve, List<Curve> profileCurves) {
      List<XYZ> intersectPoints = new List<XYZ>();

      foreach (Curve profileCurve in profileCurves) {
        intersectPoints.AddRange(profileCurve.GetIntersectPoints(divisionCurve));
      }

      // Fewer than two points cannot bound a span.
      if (intersectPoints.Count < 2) {
        return null;
      }

      XYZ_ByDirectionComparer comparer =
        new XYZ_ByDirectionComparer((divisionCurve as Line).Direction);
      // Sorting along the division line's direction puts the two outermost intersections first and
      // last. For example, points at 2, 5 and 8 along the line give a span from 2 to 8.
      intersectPoints.Sort(comparer);

      XYZ firstPoint = intersectPoints.First();
      XYZ secondPoint = intersectPoints.Last();

      return LineUtils.NewLineBound(firstPoint, secondPoint);
    }

    /// <summary>
    /// Получить линии профиля находящиеся на разделяющей кривой. 
    /// </summary>
    private List<Curve> GetProfileCurvesOnSplittingLine(Curve divisionCurve, List<Curve> profileCurves) {
      List<Curve> curvesOnLine = new List<Curve>();

      foreach (Curve profileCurve in profileCurves) {
        // A profile curve is kept only when it is parallel to the division line and all its points
        // lie on it.
        if (LineUtils.IsLinesParallel(divisionCurve as Line, profileCurve as Line) && LineUtils.IsAllPointsInLine(divisionCurve as Line, LineUtils.GetPointsOfLine(profileCurve as Line))) {
          curvesOnLine.Add(profileCurve);
        }
      }
      return curvesOnLine;
    }
    
    /// <summary>
    /// Разделить кривую на кривые исключая из них соединенные часть кривой.
    /// c  внутренней стороны. 
    /// </summary>
    public List<Curve> DivideCurveByExcludingLinePart(Curve lineExcludeFrom, List<Curve> excluceLines) {
      List<XYZ> points = new List<XYZ>();

      List<Curve> result = new List<Curve>();

      // Every endpoint of the excluded lines becomes a split point. For example, dividing 0–10
      // while excluding 2–4 gives 0–2, 2–4 and 4–10, and 2–4 is then dropped.
      points.AddRange(LineUtils.GetPointsOfCurves(excluceLines));

      // Разделяем линию на линии исключая из них точки пересечения. 
      List<Curve> divprelCurves = DivideCurveByDivisionPoints(lineExcludeFrom, points);

      foreach (Curve curve in divprelCurves) {
        if (!CurveUtils.IsCurvesEqualAnyDirection(curve, excluceLines)) {
          result.Add(curve);
        }
      }
      return result;
    }

    /// <summary>
    /// Преобразовать коллекцию линий в кривые разделения исходную curve.
    /// </summary>
    private List<SplittingCurve> ConvertCurvesToDivisionCurves(SplittingCurve originalSplittingCurve, List<Curve> curves) {
      List<SplittingCurve> resultList = new List<SplittingCurve>();

      foreach (Curve curve in curves) {
        // Each result is a clone of the original with only SplitCurve replaced.
        SplittingCurve splitCurve = originalSplittingCurve.CloneSplittingCurve();
        splitCurve.SplitCurve = curve;
        resultList.Add(splitCurve);
      }

      return resultList;
    }

    /// <summary>
    /// Разделить кривую на кривые в соотвествии с точками обозначения.
    /// </summary>
    public List<Curve> DivideCurveByDivisionPoints(Curve curve, List<XYZ> divisionPoints) {
      List<Curve> resultCurves = new List<Curve>();

      // The curve's own endpoints are added to the caller's list itself, not to a copy.
      divisionPoints.Add((curve as Line).GetEndPoint(0));
      divisionPoints.Add((curve as Line).GetEndPoint(1));

      divisionPoints = divisionPoints.SortPointsInDirection((curve as Line).Direction);
      for (int i = 0; i < (divisionPoints.Count - 1); i++) {

        XYZ firstPoint = divisionPoints[i];
        XYZ secondPoint = divisionPoints[i + 1];
        // Pairs for which NewLineBound returns null produce no piece.
        if (LineUtils.NewLineBound(firstPoint, secondPoint) != null) {
          resultCurves.Add(LineUtils.NewLineBound(firstPoint, secondPoint));
        }
      }

      return resultCurves;
    }
  }
}
