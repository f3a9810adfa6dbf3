/*
 * Revit external command whose action and transaction-name keys differ from its class name. It
 * hands the work to Core and returns Core's result.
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
	public class cUpdateSipAssembly : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// Core runs the "cUpdatePartOrFrameAssemblies" action, and the transaction takes its
			// label from the "cUpdateAssemblies" resource, the same label cUpdateAssemblies uses.
			var core = new Core { UiApp = commandData.Application, Action = "cUpdatePartOrFrameAssemblies", TransactionName = Localization.GetString("cUpdateAssemblies") };
			core.Start();
			return core.Result;

		}
	}
}
