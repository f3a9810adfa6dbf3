/*
 * Host command: Execute passes the UI application to the static Execute, which runs a Core named
 * after the class and returns the Core's result.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands
{
	[Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class cShowSplitElementsFloatingMenu : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Execute(commandData.Application);
		}

		public static Result Execute(UIApplication uiApp)
		{
			// Action and text key both come from nameof, so a rename changes both.
			var aCore = new Core
			{
				UiApp = uiApp,
				Action = nameof(cShowSplitElementsFloatingMenu),
				TransactionName = Localization.GetString(nameof(cShowSplitElementsFloatingMenu))
			};
			aCore.Start();

			return aCore.Result;
		}
	}
}
