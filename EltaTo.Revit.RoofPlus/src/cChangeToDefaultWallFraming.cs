/*
 * Runs the "cChangeToDefaultWallFraming" action through Core, from Revit or through the static
 * Start. Start also takes an optional callback and a flag that chooses between Core.Start and
 * Core.StartProtected. The availability method always returns true.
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
	public class cChangeToDefaultWallFraming : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// From the Revit button, calledFromCLT is null and checkForLicence is true, so the
			// Core.Start path is taken.
			return Start(commandData.Application, null, true);
		}

		public static Result Start(Autodesk.Revit.UI.UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
		{
			var core = new Core { UiApp = uiApp, Action = "cChangeToDefaultWallFraming", TransactionName = Localization.GetString("cChangeToDefaultWallFraming") };

			// The callback is assigned before either start method runs.
			core.CalledFromCLT = calledFromCLT;

			// Passing checkForLicence false switches the call to StartProtected; the default true
			// keeps Start.
			if (checkForLicence)
			{
				core.Start();
			}
			else
			{
				core.StartProtected();
			}
			
			// Core.Result is returned after whichever start method ran.
			return core.Result;
		}

		public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
		{
			// Returns true for every application and category set.
			return true;
		}
	}
}
