/*
 * Revit application entry point: on startup it restores the original culture, runs a package and
 * software check, sets the UI language and builds the menu, and on shutdown it does nothing.
 */
using Autodesk.Revit.UI;
using EltaTo.RoofSplit.Menu;
using EltaTo.RoofSplit;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Survey;
using Ac.Mui;

namespace EltaTo.RoofSplit.Applications
{
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class StartUp : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application)
        {
            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
            // A failed check returns Failed before the language is set or the menu is created, so
            // this application adds no menu.
            if (!CheckCurrentPackageAndSoftware.Check())
            {
                return Result.Failed;
            }
            Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
            // The flag is set before Create is called, so it is already true while the menu is
            // being built.
            EltaTo.RoofSplit.Menu.CreateMenu.InitializedFromRevitStartUp = true;
            EltaTo.RoofSplit.Menu.CreateMenu.Create(application);

            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }
    }
}
