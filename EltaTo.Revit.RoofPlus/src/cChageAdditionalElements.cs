/*
 * Revit command whose Execute overloads all lead to static Start, which sets up a Core keyed and
 * titled by this class name, attaches any caller callback, starts it and returns its Result.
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
	public class cChageAdditionalElements : IExternalCommand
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
				Action = nameof(cChageAdditionalElements),
				TransactionName = Localization.GetString(nameof(cChageAdditionalElements))
			};
			// Execute passes no callback, so this is null unless Start is called directly with
			// one.
			aCore.CalledFromCLT = calledFromCLT;
			aCore.Start();

			return aCore.Result;
		}
	}
}
