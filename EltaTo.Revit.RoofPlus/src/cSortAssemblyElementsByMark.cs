/*
 * Revit external command that hands the "cSortAssemblyElementsByMark" action to Core and reports
 * the Result Core holds afterwards.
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
	public class cSortAssemblyElementsByMark : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// The action key and the localization key for the transaction name are the same
			// string.
			var core = new Core { UiApp = commandData.Application, Action = "cSortAssemblyElementsByMark", TransactionName = Localization.GetString("cSortAssemblyElementsByMark") };
			core.Start();
			// Core's Result after Start goes back to Revit.
			return core.Result;
		}
	}
}
