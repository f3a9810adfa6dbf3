/*
 * Revit command whose Execute overloads lead to static Start, which runs a Core keyed by this
 * class name with an optional callback and returns its Result.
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
	public class cDeleteAdditionalElementsOrBraceOrCopiedElements : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(UIApplication uiApp)
		{
			return Start(uiApp);
		}

		public static Result Start(UIApplication uiApp, Action calledFromCLT = null)
		{
			var aCore = new Core
			{
				UiApp = uiApp,
				Action = nameof(cDeleteAdditionalElementsOrBraceOrCopiedElements),
				TransactionName = Localization.GetString(nameof(cDeleteDetails))
			};
			// This is null on the Execute path and must be set before Start.
			aCore.CalledFromCLT = calledFromCLT;
			aCore.Start();

			return aCore.Result;
		}
	}
}
