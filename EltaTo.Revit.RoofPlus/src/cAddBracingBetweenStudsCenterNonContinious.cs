/*
 * Runs the "cAddBracingBetweenStudsCenterNonContinious" action through Core as a Revit command.
 * The instance Execute only forwards the UIApplication to a static overload that other code can
 * call directly.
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
	public class cAddBracingBetweenStudsCenterNonContinious : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(Autodesk.Revit.UI.UIApplication uiApp)
		{
			// The action key and the transaction-name resource key are the same string, including
			// its spelling.
			Core core = new Core { UiApp = uiApp, Action = "cAddBracingBetweenStudsCenterNonContinious", TransactionName = Localization.GetString("cAddBracingBetweenStudsCenterNonContinious") };
			core.Start();
			// Whatever Core reports after Start is the command's result.
			return core.Result;
		}
	}
}
