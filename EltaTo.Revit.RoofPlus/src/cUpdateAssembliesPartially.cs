/*
 * Revit external command that hands the "cUpdateAssembliesPartially" action to Core and returns
 * Core's result.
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

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class cUpdateAssembliesPartially : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// A single string selects the Core action and the transaction-name resource.
			var core = new Core { UiApp = commandData.Application, Action = "cUpdateAssembliesPartially", TransactionName = Localization.GetString("cUpdateAssembliesPartially") };
			core.Start();
			// The command reports Core's Result after Start.
			return core.Result;
		}
	}
}
