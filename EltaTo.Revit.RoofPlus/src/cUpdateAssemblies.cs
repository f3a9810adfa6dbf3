/*
 * Revit external command that runs the "cUpdateAssemblies" action through Core and returns the
 * Result Core holds afterwards.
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
	public class cUpdateAssemblies : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// The class name is both the Core action key and the resource key for the localized
			// transaction name.
			var core = new Core { UiApp = commandData.Application, Action = "cUpdateAssemblies", TransactionName = Localization.GetString("cUpdateAssemblies") };
			core.Start();
			// Core.Result is read after Start returns.
			return core.Result;
		}
	}
}
