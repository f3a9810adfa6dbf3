/*
 * Revit external command whose Execute runs Core with the "cFrameAllLayers" action and returns the
 * Result Core holds after Start. With TransactionMode.Manual, Revit opens no transaction itself.
 */
using EltaTo.Revit.MenuBuilder.Ribbon;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands.Frame;

/// <summary>
/// Frame/Frame All layers
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cFrameAllLayers : IExternalCommand
{
    #region Implementation

    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
	    var ac = new Core
	    {
		    UiApp = commandData.Application,
		    Action = "cFrameAllLayers",
		    TransactionName = Ac.Mui.Localization.GetString("cFrameAllLayers")
	    };

	    ac.Start();
	    return ac.Result;
    }

    /// <summary>
    /// Returns true for any application state and any set of selected categories.
    /// </summary>
    public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
    {
	    return true;
    }
	#endregion 
}
