/*
 * Revit command that builds a Core from the command's application, keys and titles it by this
 * class name, starts it and returns its Result.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands
{
	/// <summary>
	/// Manual transaction mode means Revit opens no transaction around this command.
	/// </summary>
	[Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class cAllignStutFromBothEnds : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			var aCore = new Core
			{
				UiApp = commandData.Application,
				Action = nameof(cAllignStutFromBothEnds),
				TransactionName = Localization.GetString(nameof(cAllignStutFromBothEnds))
			};

			aCore.Start();

			return aCore.Result;
		}
	}
}
