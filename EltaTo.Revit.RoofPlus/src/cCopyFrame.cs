/*
 * Runs the frame copy action: Execute fills a Core with the Revit application, the class name as
 * action key and a localized transaction caption, calls core.Start and returns core.Result.
 */
namespace EltaTo.Revit.RoofPlus.Commands
{
	#region Namespaces Autodesk
	using Autodesk.Revit.DB;
	using Autodesk.Revit.UI;
	using Autodesk.Revit.Attributes;
	#endregion

	#region Namespaces Ac
	using Ac.Mui;
	#endregion


	/// <summary>
	/// In manual mode Revit opens no transaction, so model changes need one opened by the code Core
	/// runs.
	/// </summary>
	[Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class cCopyFrame : IExternalCommand
	{
		//-----------------------------------------------------------

		public Result Execute(
		  ExternalCommandData commandData,
		  ref string message,
		  ElementSet elements)
		{
			Core core = new ()
			{
				UiApp = commandData.Application,
				Action = nameof(cCopyFrame),
				TransactionName = Localization.GetString(nameof(cCopyFrame))
			};

			core.Start();
            
			return core.Result;
        } // Execute

		//-----------------------------------------------------------

	} // cCopyFrame
} // EltaTo.Revit.RoofPlus.Commands
