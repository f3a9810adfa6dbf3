/*
 * Revit external command for the "cAddBracingBetweenStudsInternal" action, carried out entirely by
 * Core. A static Execute taking only a UIApplication lets callers reach the action without
 * ExternalCommandData.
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
	public class cAddBracingBetweenStudsInternal : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(Autodesk.Revit.UI.UIApplication uiApp)
		{
			// The class name serves as both the action key and the localization key for the
			// transaction name.
			Core core = new Core { UiApp = uiApp, Action = "cAddBracingBetweenStudsInternal", TransactionName = Localization.GetString("cAddBracingBetweenStudsInternal") };
			core.Start();
			// The result is taken from Core after Start completes.
			return core.Result;
		}
	}
}
