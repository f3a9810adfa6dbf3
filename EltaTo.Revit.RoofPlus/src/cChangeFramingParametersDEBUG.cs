/*
 * Runs the "cChangeFramingParametersDEBUG" action through Core, either from Revit or from other
 * code through the static Start, which can also receive a callback. The availability method always
 * allows the command.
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
	public class cChangeFramingParametersDEBUG : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// The Revit entry point leaves calledFromCLT null.
			return Start(commandData.Application);
		}

		public static Result Start(Autodesk.Revit.UI.UIApplication uiApp, Action calledFromCLT = null)
		{
			var core = new Core { UiApp = uiApp, Action = "cChangeFramingParametersDEBUG", TransactionName = Localization.GetString("cChangeFramingParametersDEBUG") };

			// The callback is stored on Core before Start, so it is already set while the action
			// runs; it is null unless a caller supplies one.
			core.CalledFromCLT = calledFromCLT;

			core.Start();
			return core.Result;
		}

		public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
		{
			// Returns true for every application and category set.
			return true;
		}
	}
}
