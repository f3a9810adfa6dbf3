/*
 * Revit external command that runs the "cSortAssemblyElements" action through Core and returns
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
	public class cSortAssemblyElements : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// The action key doubles as the resource key for the localized transaction name.
			var core = new Core { UiApp = commandData.Application, Action = "cSortAssemblyElements", TransactionName = Localization.GetString("cSortAssemblyElements") };
			core.Start();
			// Core.Result is read after Start.
			return core.Result;
		}
	}
}
