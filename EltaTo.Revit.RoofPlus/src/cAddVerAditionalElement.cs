/*
 * Revit command whose Execute overloads call static Start, which configures a Core keyed by this
 * class name, gives it any caller callback, starts it and returns the Core's Result.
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
	public class cAddVerAditionalElement : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(UIApplication uiApp)
		{
			return Start(uiApp);
		}

		/// <summary>
		/// Being static, this can be called with only a UIApplication; the optional callback lets a
		/// caller hook into the run.
		/// </summary>
		public static Result Start(UIApplication uiApp, Action calledFromCLT = null)
		{
			var aCore = new Core
			{
				UiApp = uiApp,
				Action = nameof(cAddVerAditionalElement),
				TransactionName = Localization.GetString(nameof(cAddVerAditionalElement))
			};
			aCore.CalledFromCLT = calledFromCLT;
			aCore.Start();

			return aCore.Result;
		}
	}
}
