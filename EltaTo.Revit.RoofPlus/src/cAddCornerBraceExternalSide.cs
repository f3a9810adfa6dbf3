/*
 * Runs the "cAddCornerBraceExternalSide" action through Core as a Revit command.
 * Execute(ExternalCommandData, ...) only forwards to a static Execute(UIApplication), which other
 * code can call directly.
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
	public class cAddCornerBraceExternalSide : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(Autodesk.Revit.UI.UIApplication uiApp)
		{
			// The action key and the transaction-name resource key are the same string, matching
			// the class name.
			Core core = new Core { UiApp = uiApp, Action = "cAddCornerBraceExternalSide", TransactionName = Localization.GetString("cAddCornerBraceExternalSide") };
			core.Start();
			// The command reports whatever Result Core holds after Start.
			return core.Result;
		}
	}
}
