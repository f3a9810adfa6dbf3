/*
 * Revit external command that delegates to Core with the action key
 * "cShowBraceElementsFloatingMenu". A static Execute taking only a UIApplication lets other code
 * start the same action.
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
	public class cShowBraceElementsFloatingMenu : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(Autodesk.Revit.UI.UIApplication uiApp)
		{
			// The same string names the Core action and the localized transaction.
			Core core = new Core { UiApp = uiApp, Action = "cShowBraceElementsFloatingMenu", TransactionName = Localization.GetString("cShowBraceElementsFloatingMenu") };
			core.Start();
			// The command returns Core's Result once Start has run.
			return core.Result;
		}
	}
}
