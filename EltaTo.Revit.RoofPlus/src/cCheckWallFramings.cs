/*
 * Revit external command that hands the "cCheckWallFramings" action to Core and reports the Result
 * Core holds afterwards.
 */
using System;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


using Ac.Mui;
using Ac.Products;
using Ac.Products.Licence;

using EltaTo.Revit.RoofPlus.Properties;

using EltaTo.Revit.Extentions.Licencing;

using EltaTo.Revit.RoofPlus;
using Ac.Gui;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class cCheckWallFramings : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// The action key and the transaction-name resource key are the same string.
			var core = new Core { UiApp = commandData.Application, Action = "cCheckWallFramings", TransactionName = Localization.GetString("cCheckWallFramings") };
			core.Start();
			// Whatever Core reports after Start goes back to Revit.
			return core.Result;
		}
	}
}
