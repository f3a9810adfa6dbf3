/*
 * Revit external command that starts Core with the action key "cAddCornerBrace". The instance
 * entry point forwards to a static overload that needs only a UIApplication, so other code can
 * trigger the same action.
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
	public class cAddCornerBrace : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(Autodesk.Revit.UI.UIApplication uiApp)
		{
			// The same key selects the Core action and the localized transaction name.
			Core core = new Core { UiApp = uiApp, Action = "cAddCornerBrace", TransactionName = Localization.GetString("cAddCornerBrace") };
			core.Start();
			// Core's Result, read after Start, is returned unchanged.
			return core.Result;
		}
	}
}
