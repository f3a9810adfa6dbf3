/*
 * Runs a RoofSplitManager roof deletion for the given type and converts its true or false outcome
 * into a Revit Result.
 */
using EltaTo.SplitExtentions.Enums;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


namespace EltaTo.RoofSplit.SplitManager
{
	public static class RoofSplitManagerUtils
	{
		public static Result DeleteRoof(UIApplication uiApp, CreateForType deleteType)
		{
			// Starts as Failed, so any false return from DeleteRoof is reported as Failed.
			Result result = Result.Failed;
			var splitManager = new RoofSplitManager(uiApp);
			if (splitManager.DeleteRoof(deleteType))
			{
				result = Result.Succeeded;
			}
			return result;
		}
	}
}
