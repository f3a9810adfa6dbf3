/*
 * Runs the "cModifyBraceGroup" action through Core as a Revit command. The public static Execute
 * accepts just a UIApplication, so other code can start the same action directly.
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
	public class cModifyBraceGroup : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(Autodesk.Revit.UI.UIApplication uiApp)
		{
			// One string is both the Core action key and the resource key for the transaction
			// name.
			Core core = new Core { UiApp = uiApp, Action = "cModifyBraceGroup", TransactionName = Localization.GetString("cModifyBraceGroup") };
			core.Start();
			// Core's Result after Start goes back to Revit.
			return core.Result;
		}
	}
}
