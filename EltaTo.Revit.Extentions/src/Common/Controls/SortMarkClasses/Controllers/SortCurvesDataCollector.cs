/*
 * Attaches elements to a chain of connected model curves picked by the user, then gives each
 * attached element sort marks. Provide first calls CollectCurves, which prompts for one model
 * curve and expands it into the connected open chain. It builds one SortCurvesData per curve and
 * also stores a copy of each curve lengthened by the tolerance. Each element's location point is
 * then tried against the curves by three strategies in turn, and it joins the first curve that
 * matches, so an element belongs to at most one curve. Exceptions are swallowed, and Provide
 * returns whatever curves it had added so far.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.BimCore.Models.BimElement;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.ElementExtentions;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Common.Model;
using EltaTo.BimCore.Services.Parameters;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.Geometry.Extensions;
using EltaTo.ProgressBar;
using EltaTo.Utilities;
using EltaTo.Utilities.Comparers;
using EltaTo.Utilities.Extensions;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.Revit.Extentions.Utilities;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using EltaTo.Wpf.Extensions;
using System.Windows.Interop;
using System.Windows;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
	using ElementData = Config.ElementData;

	public class SortCurvesDataCollector : IValueProvider<List<Element>, List<SortCurvesData>>
	{
		private DocumentContainer _docH;
		/// <summary>
		/// Serves both as the maximum distance for matching and as the length added to each curve
		/// end.
		/// </summary>
		private double _tolerance;
		/// <summary>
		/// When true, a match needs the plan distance within tolerance and the element inside the
		/// level band of the curve point. When false, the 3D distance must be within tolerance.
		/// </summary>
		private bool _levelToleranceCalc = true;

		public SortCurvesDataCollector(DocumentContainer docH, double tolerance, bool levelToleranceCalc)
		{
			this._docH = docH;
			this._tolerance = tolerance;
			this._levelToleranceCalc = levelToleranceCalc;
		}

		public List<SortCurvesData> Provide(List<Element> elements)
		{
			var r = new List<SortCurvesData>();
			try
			{
				var collectedCurves = CollectCurves();
				if (!(collectedCurves.IsNullOrEmptyIList()))
				{
					foreach (var e in elements)
					{
						// Uses the element's location middle point, or its bounding-box midpoint
						// when there is none.
						var locationPoint = GetLocationPointForSort(e);
						//Process perpendicular projection
						if (!ProcessByPerpendicularProjection(e, locationPoint, collectedCurves))
						{
							//Process projection
							if (!ProcessByProjection(e, locationPoint, collectedCurves))
							{
								//Process perpendicular projection on lengthened lines
								ProcessByPerpendicularProjectionOnLengthenedByTolerance(e, locationPoint, collectedCurves);
							}
						}
					}

					// orderingIndex runs across all curves, so OrderingMark is a global sequence while
					// SMmark restarts j on each curve.
					int orderingIndex = 0;
					// Example: curve 0 holds two elements and curve 1 holds one. SMmark gives
					// 00000-00000, 00000-00001 and 00001-00000, OrderByCurves gives "00", "01" and
					// "10", and OrderingMark gives 0, 1 and 2. Curves with no elements still take
					// an index i and are still returned.
					for (int i = 0; i < collectedCurves.Count; i++)
					{
						if (!(collectedCurves[i].Elements.IsNullOrEmptyIList()))
						{
							// Elements on a curve are ordered by the distance of their location
							// point from the curve's start plane, so j follows the curve's
							// direction.
							collectedCurves[i].Elements = collectedCurves[i].Elements.OrderBy(x => x.LP.DistanceTo(collectedCurves[i].StartPlane)).ToList();
							for (int j = 0; j < collectedCurves[i].Elements.Count; j++)
							{
								var elementData = collectedCurves[i].Elements[j];
								elementData.SMmark
									= $"{i.ToString("00000")}-{j.ToString("00000")}";


								elementData.OrderByCurves = $"{i}{j}";
								elementData.OrderingMark = $"{orderingIndex}";
								orderingIndex++;
							}
						}
						r.Add(collectedCurves[i]);
					}
				}
			}
			catch (Exception)
			{

			}
			return r;
		}

		/// <summary>
		/// Matches when the plan distance is within tolerance and locationPoint lies in the same level band as
		/// pointOnCurve: at or above the highest level at or below pointOnCurve, below the next level above.
		/// </summary>
		private bool IsWithinRectangleLevel(XYZ locationPoint, XYZ pointOnCurve)
		{
			// Example: levels at 0, 3000 and 6000 with pointOnCurve.Z = 3000 give floor 3000 and
			// ceiling 6000, so locationPoint.Z must lie in [3000, 6000). With no level below,
			// floor is double.MinValue. With no level above, ceiling is double.MaxValue.
			var levels = _docH.ActiveUiDocument.Document.GetAllLevels()
				.OrderBy(l => l.Elevation).Select(l => l.Elevation);
			var floor = levels
				.Where(h => h.IsLessOrEqual(pointOnCurve.Z)).DefaultIfEmpty(double.MinValue).LastOrDefault();
			var ceiling = levels
				.Where(h => pointOnCurve.Z.IsLessAndNotEqual(h)).DefaultIfEmpty(double.MaxValue).FirstOrDefault();
					return locationPoint.Get2DDistance(pointOnCurve).IsLessOrEqual(_tolerance) &&
						locationPoint.Z.IsLessAndNotEqual(ceiling) &&
						floor.IsLessOrEqual(locationPoint.Z);
		}

		/// <summary>
		/// Tries each curve in list order and adds the element to the first curve whose
		/// perpendicular foot point passes the distance test. A curve for which
		/// GetOnCurvePerpendicular returns null is skipped.
		/// </summary>
		private bool ProcessByPerpendicularProjection(Element e, XYZ locationPoint, List<SortCurvesData> collectedCurves)
		{
			try
			{
				//Process perpendicular projection
				for (int i = 0; i < collectedCurves.Count; i++)
				{
					var sortCurvesData = collectedCurves[i];
					var pointOnCurve = locationPoint.GetOnCurvePerpendicular(sortCurvesData.Curve);
					if (pointOnCurve != null)
					{
						if (_levelToleranceCalc ?
							IsWithinRectangleLevel(locationPoint, pointOnCurve) : locationPoint.DistanceTo(pointOnCurve).IsLessOrEqual(_tolerance))
						{
							var elementData = new ElementData()
							{
								LP = locationPoint, LPOnC = pointOnCurve,
								Element = e,
								ElementUID = e.UniqueId,
							};
							sortCurvesData.Elements.Add(elementData);
							return true;
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return false;
		}

		/// <summary>
		/// The distance test here only holds when _levelToleranceCalc is false. In level mode this
		/// stage never matches, and elements go on to the lengthened-curve stage.
		/// </summary>
		private bool ProcessByProjection(Element e, XYZ locationPoint, List<SortCurvesData> collectedCurves)
		{
			try
			{
				//Process projection
				for (int i = 0; i < collectedCurves.Count; i++)
				{
					var sortCurvesData = collectedCurves[i];
					var pointOnCurve = locationPoint.GetOnCurve(sortCurvesData.Curve);
					if (pointOnCurve != null)
					{
						if (!_levelToleranceCalc && locationPoint.DistanceTo(pointOnCurve).IsLessOrEqual(_tolerance))
						{
							var elementData = new ElementData()
							{
								LP = locationPoint, LPOnC = pointOnCurve,
								Element = e,
								ElementUID = e.UniqueId,
							};
							sortCurvesData.Elements.Add(elementData);
							return true;
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return false;
		}

		/// <summary>
		/// Calls GetOnCurve on CurveLengthenedByTolerance, so a point just past a curve end, within
		/// tolerance, can still attach. In that case LPOnC may lie beyond the curve itself.
		/// </summary>
		private bool ProcessByPerpendicularProjectionOnLengthenedByTolerance(Element e, XYZ locationPoint, List<SortCurvesData> collectedCurves)
		{
			try
			{
				for (int i = 0; i < collectedCurves.Count; i++)
				{
					var sortCurvesData = collectedCurves[i];
					var pointOnCurve = locationPoint.GetOnCurve(sortCurvesData.CurveLengthenedByTolerance);
					if (pointOnCurve != null)
					{
						var d = locationPoint.DistanceTo(pointOnCurve);
						if (_levelToleranceCalc ?
							IsWithinRectangleLevel(locationPoint, pointOnCurve) : d.IsLessOrEqual(_tolerance))
						{
							var elementData = new ElementData()
							{
								LP = locationPoint, LPOnC = pointOnCurve,
								Element = e,
								ElementUID = e.UniqueId,
							};
							sortCurvesData.Elements.Add(elementData);
							return true;
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return false;
		}

		private XYZ GetLocationPointForSort(Element e)
		{
			XYZ locationPoint = e.GelLocationMiddlePoint()!;
			if (locationPoint == null)
			{
				locationPoint = e.GetBoundingBoxMidPoint()!;
			}
			return locationPoint;
		}

		private List<SortCurvesData> CollectCurves()
		{
			// Progress is hidden while the user picks in the model and shown again afterwards,
			// including after a failure.
			Progress.Hide();
			var r = new List<SortCurvesData>();
			try
			{
				var mc = _docH.UiDoc.PromptUserToSelectInModel(
							ObjectType.Element,
							new EltaTo.ElementUtils.SelectionFilter.ModelCurveFilter(),
							Localization.GetString("messageSelectModelCurve"),
							true) as ModelCurve;
				if (mc != null)
				{
					try
					{
						var connectedCurvesOnEnd0 = mc.GetConnectedModelCurvesOnEnd(0);
						var connectedCurvesOnEnd1 = mc.GetConnectedModelCurvesOnEnd(1);
						// The search starts from end 1 only when end 0 has connected curves and
						// end 1 has none. All other cases start from end 0.
						var searchEnd = connectedCurvesOnEnd0.IsNullOrEmptyIList() || !connectedCurvesOnEnd1.IsNullOrEmptyIList() ? 0 : 1;
						var curvesLoop = mc.FindMostDistantCurveAndAllConnectedInNotClosedContinuosLoop(searchEnd);
						var curves = curvesLoop.Convert();
						// Reorders the converted curves into a contour. A count that differs from
						// the chain's count means the pick was not one continuous run, so the user
						// is warned and null is returned.
						curves = curves[0].FindContourLoop(curves);
						if (curves.Count != curvesLoop.Count)
						{
							MessageBoxUtilities.ShowMessage1(Localization.GetString("messagePleaseSelectedModelCurvesAreNotContinuous"), System.Windows.Forms.MessageBoxIcon.Warning, true, false);
							return null!;
						}
						foreach (var curve in curves)
						{
							// Each ordered geometry curve is matched back to its ModelCurve in
							// either direction, so the result follows the contour's order.
							r.Add(new SortCurvesData(curvesLoop.Find(mc => mc.GeometryCurve.AreEqualInAnyDirection(curve))!, curve));
						}
					}
					catch (Exception)
					{
					}
				}
			}
			catch (Exception)
			{
			}
			Progress.Show();
			if (!(r.IsNullOrEmptyIList()))
			{
				foreach (var sortCurvesData in r)
				{
					// Extends each curve by _tolerance at both ends. This copy is used by
					// ProcessByPerpendicularProjectionOnLengthenedByTolerance.
					var l = sortCurvesData.Curve.LenthenCurve(_tolerance, _tolerance);
					sortCurvesData.CurveLengthenedByTolerance = l;
				}
			}
			return r;
		}
	}
}
