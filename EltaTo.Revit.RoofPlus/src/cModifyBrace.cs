/*
 * Revit external command for the "cModifyBrace" action, carried out by Core. The instance Execute
 * forwards to a static overload that needs only a UIApplication.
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
	public class cModifyBrace : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(Autodesk.Revit.UI.UIApplication uiApp)
		{
			// The action key and the transaction-name resource key are the same string.
			Core core = new Core { UiApp = uiApp, Action = "cModifyBrace", TransactionName = Localization.GetString("cModifyBrace") };
			core.Start();
			// The command result is Core's Result after Start.
			return core.Result;
		}
	}
}
