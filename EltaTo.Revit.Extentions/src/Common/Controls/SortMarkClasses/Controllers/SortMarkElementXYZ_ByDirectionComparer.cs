/*
 * Orders elements along one axis chosen from the sort parameter: X for the ±X parameters, Y for
 * ±Y, Z for ±Z, and X for anything else. Compare reads each element's sorting point through
 * SMParameterReader and compares the two points with XYZ_ByDirectionComparer.
 */
using Autodesk.Revit.DB;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using System.Collections.Generic;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
	public class SortMarkElementXYZ_ByDirectionComparer : IComparer<Element>
	{
		SMParameter _sMParameter;
		SMConfig _config;
		XYZ_ByDirectionComparer _xyzByDirectionComparer;

		public SortMarkElementXYZ_ByDirectionComparer(
			SMParameter sMParameter,
			SMConfig config)
		{
			this._sMParameter = sMParameter;
			this._config = config;
			_xyzByDirectionComparer = new XYZ_ByDirectionComparer(GetDirection(sMParameter, config));
		}

		public int Compare(Element x, Element y)
		{
			try
			{
				var xp = SMParameterReader.GetElementPointForSorting(x, _sMParameter, _config);
				var yp = SMParameterReader.GetElementPointForSorting(y, _sMParameter, _config);
				// When both points are equal, the comparer retries with the bounding-box
				// midpoints, passed through the config-based reader, to separate the elements. If
				// either midpoint is null, the equal points are kept.
				if (xp.IsTwoPointsEqualByDoubleComparison(yp))
				{
					var xbb = x.GetBoundingBoxMidPoint();
					var ybb = y.GetBoundingBoxMidPoint();
					if (xbb != null && ybb != null)
					{
						xp = SMParameterReader.GetElementPointForSortingByConfig(xbb, _sMParameter, _config);
						yp = SMParameterReader.GetElementPointForSortingByConfig(ybb, _sMParameter, _config);
					}
				}
				return _xyzByDirectionComparer.Compare(xp, yp);
			}
			catch { }
			// Any exception makes the pair compare as equal.
			return 0;
		}

		/// <summary>
		/// The minus variants return the same positive basis vector as their plus counterparts.
		/// </summary>
		private XYZ GetDirection(SMParameter smParameter, SMConfig config)
		{
			if (smParameter == config.PredefinedParameters.ParameterPositionX ||
				smParameter == config.PredefinedParameters.ParameterPositionMinusX)
				return XYZ.BasisX;
			else if (smParameter == config.PredefinedParameters.ParameterPositionY ||
				smParameter == config.PredefinedParameters.ParameterPositionMinusY)
				return XYZ.BasisY;
			else if (smParameter == config.PredefinedParameters.ParameterPositionMinusZ ||
				smParameter == config.PredefinedParameters.ParameterPositionZ)
				return XYZ.BasisZ;
			else
				return XYZ.BasisX;
		}
	}
}
