/*
 * Revit external command that delegates to Core with the action key "cAddCornerBraceInternalSide".
 * A static overload taking only a UIApplication lets other code start the action without
 * ExternalCommandData.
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
	public class cAddCornerBraceInternalSide : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(Autodesk.Revit.UI.UIApplication uiApp)
		{
			// A single string names the Core action and is the key for the localized transaction
			// name.
			Core core = new Core { UiApp = uiApp, Action = "cAddCornerBraceInternalSide", TransactionName = Localization.GetString("cAddCornerBraceInternalSide") };
			core.Start();
			// Core's Result after Start becomes the command result.
			return core.Result;
		}
	}
}
