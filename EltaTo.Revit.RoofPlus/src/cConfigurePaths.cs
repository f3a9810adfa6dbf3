/*
 * Revit external command that runs the "cConfigurePaths" action through Core and returns Core's
 * result.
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
using Ac.Mui.Utils;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingDimensioning;
using System.Windows;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class cConfigurePaths : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// The class name is the action key and also the resource key for the localized
			// transaction name.
			var core = new Core { UiApp = commandData.Application, Action = "cConfigurePaths", TransactionName = Localization.GetString("cConfigurePaths") };
			core.Start();
			// Core.Result is read after Start returns and goes back to Revit.
			return core.Result;
		}
	}
}
