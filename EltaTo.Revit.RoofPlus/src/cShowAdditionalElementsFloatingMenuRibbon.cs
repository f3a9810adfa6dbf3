/*
 * Revit command: Execute calls static Start, which runs a Core whose action key and title key are
 * both string literals rather than this class name, and returns its Result.
 */
using System;
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands
{
	[Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class cShowAdditionalElementsFloatingMenuRibbon : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Start(commandData.Application);
		}

		public static Result Start(UIApplication uiApp, Action calledFromCLT = null)
		{
			var aCore = new Core
			{
				UiApp = uiApp,
				Action = "cShowAddModifyElementsFloatingMenu",
				TransactionName = Localization.GetString("cShowAdditionalElementsFloatingMenu")
			};
			// CalledFromCLT is never assigned here, so the calledFromCLT argument does not reach
			// the Core.
			aCore.Start();

			return aCore.Result;
		}
	}
}
