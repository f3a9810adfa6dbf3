/*
 * Starts the action named after this class through Core and returns Core's Result, whether entered
 * from Revit's Execute or from the static overload.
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

	[Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
	public class cDisasembleIdentical: IExternalCommand
	{
		//-----------------------------------------------------------

		public Result Execute(
		  ExternalCommandData commandData,
		  ref string message,
		  ElementSet elements)
		{
			return Execute(commandData.Application);

		} // Execute

		/// <summary>
		/// Static, so other code can launch the action with just a UIApplication.
		/// </summary>
		public static Result Execute(UIApplication uiApp)
		{
			// Renaming the class changes both Action and the localization key, since both come
			// from nameof.
			Core core = new ()
			{
				UiApp = uiApp,
				Action = nameof(cDisasembleIdentical),
				TransactionName = Localization.GetString(nameof(cDisasembleIdentical))
			};

			core.Start();
            
			return core.Result;

		} // Execute

		//-----------------------------------------------------------

	} // cDisasembleIdentical
} // EltaTo.Revit.RoofPlus.Commands
