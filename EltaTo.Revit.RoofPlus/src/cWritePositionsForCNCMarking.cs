/*
 * Revit external command that runs the "cWritePositionsForCNCMarking" action through Core and
 * returns Core's result.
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
	public class cWritePositionsForCNCMarking : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// The class name doubles as the action key and the resource key for the localized
			// transaction name.
			var core = new Core { UiApp = commandData.Application, Action = "cWritePositionsForCNCMarking", TransactionName = Localization.GetString("cWritePositionsForCNCMarking") };
			core.Start();
			// Core.Result is read once Start returns.
			return core.Result;
		}
	}
}
