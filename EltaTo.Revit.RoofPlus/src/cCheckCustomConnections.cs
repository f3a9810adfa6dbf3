/*
 * Revit external command that runs the "cCheckCustomConnections" action through Core and returns
 * Core's result.
 */
using System;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


using Ac.Gui;
using Ac.Mui;
using Ac.Products;
using Ac.Products.Licence;

using EltaTo.Revit.Extentions.Licencing;

using EltaTo.Revit.RoofPlus;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class cCheckCustomConnections : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// One string is both the action key and the resource key for the localized transaction
			// name.
			var core = new Core { UiApp = commandData.Application, Action = "cCheckCustomConnections", TransactionName = Localization.GetString("cCheckCustomConnections") };
			core.Start();
			// Core's Result is read only after Start returns.
			return core.Result;
		}
	}
}
