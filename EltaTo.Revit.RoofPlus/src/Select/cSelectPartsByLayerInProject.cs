/*
 * Revit external command for the "cSelectPartsByLayerInProject" Core action. The interface Execute
 * passes only the UIApplication on to the static Execute, which configures Core with the action
 * and its looked-up transaction name, starts it and returns its Result.
 */
using EltaTo.Revit.MenuBuilder.Ribbon;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Element = Autodesk.Revit.DB.Element;

namespace EltaTo.Revit.RoofPlus.Commands.Select;

/// <summary>
/// RoofPlus/Selection/Selection by layer in project
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cSelectPartsByLayerInProject : IExternalCommand
{
    #region Implementation
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        return Execute(commandData.Application);
    }

    public static Result Execute(UIApplication uiApp)
    {
        var ac = new Core
        {
            UiApp = uiApp,
            Action = "cSelectPartsByLayerInProject",
            TransactionName = Ac.Mui.Localization.GetString("cSelectPartsByLayerInProject")
        };

        // Result is taken from Core after this call returns.
        ac.Start();

        return ac.Result;
    }

    #endregion
}
