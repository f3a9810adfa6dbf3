/*
 * Runs the delete-roof-panels action through a Core object on two paths. Revit's Execute always
 * calls core.Start. The instance Start method lets a caller attach a calledFromCLT callback and
 * choose between core.Start and core.StartProtected. Each path configures Core first, then starts
 * it, then returns its Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Ac.Progress;
using Ac.Reporting;
using Ac.Mui;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions;
using EltaTo.Utilities;
using EltaTo.Revit.RoofPlus;
using System.Windows;
using Point = System.Drawing.Point;
using System;
using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.Survey;

namespace EltaTo.Revit.RoofPlus.Commands
{
    /// <summary>
    /// For Revit commands execution
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [TransactionAttribute(TransactionMode.Manual)]
    public class cDeleteRoofToPanels : IExternalCommand
    {
        /// <summary>
        /// Builds its own Core instead of calling Start, so it never sets a callback and always
        /// takes the core.Start branch.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            
            Core core = new Core
            {
                UiApp = commandData.Application,
                Action = nameof(cDeleteRoofToPanels),

                TransactionName = Localization.GetString("cDeleteRoofToPanels", "Delete Roof Panels"),
               
            };
            core.Start();
            return core.Result;
        }
        /// <summary>
        /// Unlike the static Start methods of the other commands, this one is an instance method,
        /// so a caller needs a cDeleteRoofToPanels object to use it.
        /// </summary>
        public Result Start(UIApplication uiApp, System.Action calledFromCLT = null, bool checkForLicence =true)
        {

            Core core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cDeleteRoofToPanels),

                TransactionName = Localization.GetString("cDeleteRoofToPanels"),
                
               
            };
            // Assigned after the initializer but still before either start call.
            core.CalledFromCLT = calledFromCLT;

            // With the default checkForLicence of true this matches Execute. Passing false
            // switches to StartProtected.
            if(checkForLicence)
                core.Start();
            else
                core.StartProtected();
           
            return core.Result;
        }
        
    }
}
