/*
 * Revit external command for the "cAutoAddBracesBetweenTwo" action, carried out by Core. The
 * instance Execute forwards the UIApplication to a public static Execute so other callers can
 * reuse it.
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
	public class cAutoAddBracesBetweenTwo : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(Autodesk.Revit.UI.UIApplication uiApp)
		{
			// The class name is reused as the action key and as the resource key for the
			// transaction name.
			Core core = new Core { UiApp = uiApp, Action = "cAutoAddBracesBetweenTwo", TransactionName = Localization.GetString("cAutoAddBracesBetweenTwo") };
			core.Start();
			// Start runs the action; the Result read from Core afterwards goes back to Revit.
			return core.Result;
		}
	}
}
