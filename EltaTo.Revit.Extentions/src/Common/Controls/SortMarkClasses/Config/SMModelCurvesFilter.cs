/*
 * Accepts a model curve in the Lines category for picking only while the SMConfig has no
 * sort-curve data for it, so one curve cannot be picked twice.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementUtils.SelectionFilter;
using ElementCategoryFilter = EltaTo.ElementUtils.SelectionFilter.ElementCategoryFilter;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
	public class SMModelCurvesFilter : ElementCategoryFilter
	{
		private SMConfig _smConfig;

		public SMModelCurvesFilter(
			SMConfig sMConfig)
			: base(new BuiltInCategory[]
			{
				BuiltInCategory.OST_Lines,
			},
			false,
			null)
		{
			this._smConfig = sMConfig;
		}

		public override bool AllowElement(Element element)
		{
			if (element != null)
			{
				if (!(element is ModelCurve)) return false;
				if (element is ElementType)
				{
					return false;
				}

				if (element.Category != null)
				{
					foreach (var item in AllowedCategories)
					{
						if ((int)item == element.Category.Id.IntOrLong())
						{
							if (!CheckIfElementIsInstance)
							{
								try
								{
									if (_smConfig != null)
									{
										// If the config already returns sort-curve data for this
										// curve, it is rejected. If that lookup throws, the
										// exception is swallowed and the curve is accepted.
										var si = _smConfig.GetPickSortCurvesDataItem(element);
										if (si != null) return false;
									}
								}
								catch
								{

								}
								return true;
							}

							if (CheckIfElementIsInstance && element is FamilyInstance)
							{
								return true;
							}
						}
					}
				}
			}

			return false;
		}
	}
}
