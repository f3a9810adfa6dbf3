using Autodesk.Revit.UI;
using EltaTo.Revit.RoofPlus.Menu;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.RoofPlus.Applications;

/// <summary>
/// The application the host loads from the add-in's manifest: once the product description is
/// found, it sets the language and builds the ribbon of the commands.
/// </summary>
[Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
[Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
public class StartUp : IExternalApplication
{
    public Result OnStartup(UIControlledApplication application)
    {
        // The product check and the localisation run under the original culture.
        Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
        if (!CheckCurrentPackageAndSoftware.Check())
        {
            return Result.Failed;
        }

        Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
        CreateMenu.InitializedFromRevitStartUp = true;
        CreateMenu.Create(application);

        return Result.Succeeded;
    }

    public Result OnShutdown(UIControlledApplication application)
    {
        return Result.Succeeded;
    }
}
