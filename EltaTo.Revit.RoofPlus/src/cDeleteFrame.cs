/*
 * Runs the "cDeleteFrame" action through Core, from the Revit button or through the static Start.
 * Start also takes an optional callback, which is stored on Core.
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
	public class cDeleteFrame : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// Starting from Revit leaves calledFromCLT null.
			return Start(commandData.Application);
		}

		public static Result Start(Autodesk.Revit.UI.UIApplication uiApp, Action calledFromCLT = null)
		{
			var core = new Core { UiApp = uiApp, Action = "cDeleteFrame", TransactionName = Localization.GetString("cDeleteFrame") };

			// The callback is set on Core before Start, so it is already in place while the action
			// runs.
			core.CalledFromCLT = calledFromCLT;

			core.Start();
			// Returns Core's Result after Start.
			return core.Result;
		}
	}
}
