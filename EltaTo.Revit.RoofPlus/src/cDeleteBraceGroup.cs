/*
 * Runs the "cDeleteBraceGroup" action through Core as a Revit command. The instance Execute
 * forwards to a public static Execute that takes only a UIApplication, so other callers can reuse
 * it.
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
	public class cDeleteBraceGroup : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(Autodesk.Revit.UI.UIApplication uiApp)
		{
			// The action key doubles as the localization key for the transaction name.
			Core core = new Core { UiApp = uiApp, Action = "cDeleteBraceGroup", TransactionName = Localization.GetString("cDeleteBraceGroup") };
			core.Start();
			// Core's Result, read after Start, is what the command reports.
			return core.Result;
		}
	}
}
