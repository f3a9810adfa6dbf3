/*
 * Revit external command that runs Core for the "cCopySheathingPaneling" action. The interface
 * Execute forwards to a static Execute that builds Core, starts it and returns its Result;
 * TransactionMode.Manual leaves transaction handling to Core.
 */
using EltaTo.Revit.MenuBuilder.Ribbon;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Element = Autodesk.Revit.DB.Element;

namespace EltaTo.Revit.RoofPlus.Commands.IdenticalHosts;

/// <summary>
/// Identical Hosts/Copy sheathing/paneling
/// </summary>
[Transaction(TransactionMode.Manual)]
public class cCopySheathingPaneling : IExternalCommand
{
    #region  Implementation
     
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        return Execute(commandData.Application);
    }

    public static Result Execute(UIApplication uiApp)
    {
        var ac = new Core
        {
            UiApp = uiApp,
            Action = "cCopySheathingPaneling",
            TransactionName = Ac.Mui.Localization.GetString("cCopySheathingPaneling")
        };

        // Uses the plain Start with no callback.
        ac.Start();

        return ac.Result;
    }

    #endregion
}
