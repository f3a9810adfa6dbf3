/*
 * Revit external command that runs the "cChageWallJoinTParametersDEBUG" action through Core and
 * also offers an availability check that never restricts it.
 */
using System;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


using Ac.Gui;
using Ac.Mui;
using Ac.Products;
using Ac.Products.Licence;

using EltaTo.Revit.RoofPlus.Properties;

using EltaTo.Revit.Extentions.Licencing;

using EltaTo.Revit.RoofPlus;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class cChageWallJoinTParametersDEBUG : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// The action key, spelled as in the class name, is also the resource key for the
			// transaction name.
			var core = new Core { UiApp = commandData.Application, Action = "cChageWallJoinTParametersDEBUG", TransactionName = Localization.GetString("cChageWallJoinTParametersDEBUG") };
			core.Start();
			return core.Result;
		}

		/// <summary>
		/// Returns true for every application and category set, whatever is passed in.
		/// </summary>
		public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
		{
			return true;
		}
	}
}
