/*
 * Revit external command that passes the "cCalculateNumberOfScrews" action to Core and returns
 * Core's result.
 */
using System;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


using Ac.Mui;
using Ac.Products;
using Ac.Products.Licence;

using EltaTo.Revit.Extentions.Licencing;

using EltaTo.Revit.RoofPlus;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class cCalculateNumberOfScrews : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// The action key and the transaction-name resource key are the same string.
			var core = new Core { UiApp = commandData.Application, Action = "cCalculateNumberOfScrews", TransactionName = Localization.GetString("cCalculateNumberOfScrews") };
			core.Start();
			// The command result is whatever Core reports after Start.
			return core.Result;
		}
	}
}
