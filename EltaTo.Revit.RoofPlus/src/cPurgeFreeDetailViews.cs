/*
 * Revit external command that passes the "cPurgeFreeDetailViews" action to Core and returns the
 * Result it holds afterwards.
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
	public class cPurgeFreeDetailViews : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// The class name serves as both the action key and the localization key for the
			// transaction name.
			var core = new Core { UiApp = commandData.Application, Action = "cPurgeFreeDetailViews", TransactionName = Localization.GetString("cPurgeFreeDetailViews") };
			core.Start();
			// Core.Result is read after Start returns.
			return core.Result;
		}
	}
}
