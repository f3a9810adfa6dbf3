/*
 * Revit external command that hands all of its work to a Core object keyed by
 * "cAddBracingBetweenStuds". The static overload needs only a UIApplication, so code without
 * ExternalCommandData can start the same action.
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
	public class cAddBracingBetweenStuds : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(Autodesk.Revit.UI.UIApplication uiApp)
		{
			// One string is both the Core action key and the resource key for the localized
			// transaction name.
			Core core = new Core { UiApp = uiApp, Action = "cAddBracingBetweenStuds", TransactionName = Localization.GetString("cAddBracingBetweenStuds") };
			core.Start();
			// Core.Result is read after Start returns and goes back to Revit.
			return core.Result;
		}
	}
}
