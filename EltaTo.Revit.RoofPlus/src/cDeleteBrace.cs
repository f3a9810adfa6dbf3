/*
 * Revit external command that delegates to Core with the action key "cDeleteBrace". A static
 * Execute taking only a UIApplication lets other code start the same action without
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
	public class cDeleteBrace : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(Autodesk.Revit.UI.UIApplication uiApp)
		{
			// One string selects both the Core action and the transaction-name resource.
			Core core = new Core { UiApp = uiApp, Action = "cDeleteBrace", TransactionName = Localization.GetString("cDeleteBrace") };
			core.Start();
			// The command returns Core's Result after Start.
			return core.Result;
		}
	}
}
