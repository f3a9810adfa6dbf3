/*
 * Lets the user pick the parameter that receives a calculated value, with an option to create a
 * new shared parameter. ForCategory, ForCategories and ForParameterType set the categories and
 * type used for that creation, so they must be called before Provide when creation may happen.
 * Provide shows AvailableItems in a list dialog. It returns null when the dialog is cancelled or
 * the new parameter name is blank, and otherwise returns the chosen or newly created parameter.
 */
using Autodesk.Revit.DB;
using EltaTo.BimCore.Models.BimElement;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.Common.Model;
using EltaTo.ElementExtentions;
using EltaTo.CommonControls.UI.GetValueViews;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Utilities.Comparers;
using EltaTo.BimCore.Services.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
	public class WriteToParameterProvider
		: ISimpleListSelectionProvider<IParamInfo>
	{
		private DocumentContainer _docH;
		/// <summary>
		/// Stays a default-constructed ForgeTypeId unless ForParameterType is called.
		/// </summary>
		private ForgeTypeId _parameterType = new ForgeTypeId();
		private List<Category> _cats;
		private IEnumerable<IBimElement> _elements;
		public List<DisplayModel<IParamInfo>> AvailableItems { get; set; }

		public WriteToParameterProvider(
			DocumentContainer docH,
			IEnumerable<IBimElement> elements,
			List<DisplayModel<IParamInfo>> availableParameters)
		{
			this._docH = docH;
			this._elements = elements;
			this.AvailableItems = availableParameters;
		}

		public WriteToParameterProvider ForCategory(Category cat)
		{
			_cats = new List<Category>() { cat };
			return this;
		}
		public WriteToParameterProvider ForCategories(List<Category> cats)
		{
			_cats = cats;
			return this;
		}

		public WriteToParameterProvider ForParameterType(ForgeTypeId parameterType)
		{
			_parameterType = parameterType;
			return this;
		}

		public IParamInfo Provide()
		{
			IParamInfo p = null;
			try
			{
				var shower = new SelectItemWithListViewShower<IParamInfo>(
					new SelectItemViewModel<IParamInfo>(
						AvailableItems),
					TranslationUtilities.GetText("messageSelectParameterToEnterCalculatedValueIn", "Select parameter to enter calculated value"),
					false);
				var window = shower.Window;
				window.Width += 100;
				
				p = shower.Show();
				if (p != null)
				{
					// Creation is triggered when IsCreateSharedParamGuid accepts the chosen item's
					// Uid. The new parameter is named through the UI, and then it is looked up
					// among the elements' parameters as a shared parameter with that name.
					if (AdditionalCalculatedParamInfoUtils
						.IsCreateSharedParamGuid(p.Uid))
					{
						var name = InstaceTextParametersGetter.CreateSharedParameterUi(
							_docH.Doc, _cats, _parameterType, "SortMark");
						if (string.IsNullOrWhiteSpace(name)) return null;
						var paramsForElement
							= new ParamInfosByElementsProvider(_docH).Provide(_elements);
						p = paramsForElement?.ToList().Find(p => p.IsShared && p.Name == name);
						AvailableItems.Add(new DisplayModel<IParamInfo>(
							p.Uid, p.NameSource, p));
						// The new item is added to the existing list, and then AvailableItems is
						// replaced by a new list ordered by source and then by alphanumeric name.
						// Holders of the old list see the addition but not the new order.
						AvailableItems = AvailableItems
							.OrderBy(x => (int)x.Value.Source)
							.ThenBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>())
							.ToList();
					}
				}
			}
			catch (Exception ex)
			{
			}
			return p;
		}
	}
}
