/*
 * Revit external command that runs the "cCalculateFrameElementsMass" action through Core, with no
 * static entry point for other callers.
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
	public class cCalculateFrameElementsMass : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// The action key doubles as the resource key for the localized transaction name.
			var core = new Core { UiApp = commandData.Application, Action = "cCalculateFrameElementsMass", TransactionName = Localization.GetString("cCalculateFrameElementsMass") };
			core.Start();
			// Core's Result is read after Start returns.
			return core.Result;
		}
	}
}
