/*
 * Revit external command that runs the "cSortAssemblyElementsById" action through Core and returns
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
	public class cSortAssemblyElementsById : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// One string serves as both the action key and the transaction-name resource key.
			var core = new Core { UiApp = commandData.Application, Action = "cSortAssemblyElementsById", TransactionName = Localization.GetString("cSortAssemblyElementsById") };
			core.Start();
			// The command result is read from Core after Start.
			return core.Result;
		}
	}
}
