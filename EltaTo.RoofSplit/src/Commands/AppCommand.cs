/*
 * Defines four Revit external commands. cAbout does its own work: it picks the UI language, sets
 * up the application domain and shows the product and licence dialog. The three alignment commands
 * share one path. Revit calls Execute, which passes the UIApplication to Start. Start fills a new
 * Core with the UI application, an action string equal to the class name, a localized transaction
 * name under that same key and an empty action parameter, runs it, and returns the Result that
 * Core holds afterwards. A static Execute overload lets code that has only a UIApplication take
 * the same path on a fresh instance.
 */
using System.Text;

//Autodesk
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;

// Common




//Revit Extentions
using EltaTo.Revit.Extentions.Licencing;






namespace EltaTo.RoofSplit.Commands
{
  /// <summary>
  /// Manual transaction mode means Revit opens no transaction around this command, so any model
  /// change made during it would need its own.
  /// </summary>
  [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
  public class cAbout : IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      // Only the UIApplication is passed on; message and elements are neither read nor set.
      return Start(commandData.Application);
    }
    // ================================================================================================
    /// <summary>
    /// Shows the product and licence information.
    /// </summary>
    public Result Start(UIApplication UiApp)
    {
      // The language is set first because the next call reads it back from Localization.Language;
      // "en" is passed as an argument to GetDesiredLanguage, and its result becomes the UI
      // language.
      Ac.Mui.Localization.Language = EltaTo.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");
      // Sets up the application domain with that language, the product and sub-product names from
      // the project resources, and the help address from cEHelp.GetHelpURL, so it uses the same
      // component parameter as the help command.
      EltaTo.Utilities.AppDomainUtils.ConfigAppDomain.InitAppDomain(Ac.Mui.Localization.Language
                                                                 , EltaTo.RoofSplit.Properties.Resources.ApplicationData_ProductVELNONIX
                                                                 , EltaTo.RoofSplit.Properties.Resources.ApplicationData_SubProductVELNONIX
                                                                 , cEHelp.GetHelpURL());
      // Comes after the domain set-up, so the culture is back to its original value when the
      // dialog below opens.
      Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();

      // An empty licence text is handed to the about dialog; no licence details are gathered here.
      string oLicInfo = "";

      // Shows the dialog for the installed and current package and this component's id, with
      // LicencingManager.ShowLicButton as the final argument.
      Ac.Products.Licence.Manager.ShowAboutInfo(CurrentPackage.InstalledPackage, CurrentPackage.Package, CurrentComponentId.Id, oLicInfo,
                                                EltaTo.Revit.Extentions.Licencing.LicencingManager.ShowLicButton);

 
      // Succeeded is returned once the dialog call comes back; an exception from any call above is
      // not caught here.
      return Result.Succeeded;
    }

  }

  /// <summary>
  /// A thin launcher whose work is done by Core under the action "cAllignOneByOne"; because Revit
  /// opens no transaction in manual mode, a TransactionName is handed to Core.
  /// </summary>
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class cAllignOneByOne : Autodesk.Revit.UI.IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      // Revit's entry point forwards to Start, so Revit and the static overload below share one
      // path.
      return Start(commandData.Application);
    }

    // ================================================================================================
    /// <summary>
    /// Executes the specified application data.
    /// </summary>
    /// <param name="UiApp">The application data.</param>
    public static Result Execute(UIApplication UiApp)
    {
      // A new instance is built on every call, and the class has no fields, so nothing carries
      // over between runs.
      cAllignOneByOne command = new cAllignOneByOne();
      return command.Start(UiApp);
    }
    // ================================================================================================
    public Result Start(UIApplication UiApp)
    {
      // The action string and the localization key are the same literal as the class name, and the
      // empty actionParam means no extra argument is sent.
      Core core = new Core(
        )
      {
        uiApp = UiApp,
        action = "cAllignOneByOne",
        TransactionName = Ac.Mui.Localization.GetString("cAllignOneByOne"),
        actionParam = ""
      };

      // The initializer has already set every property, so Core runs with the values above.
      core.Start();

      // Read after Start returns, so whichever of success, cancel or failure Core recorded becomes
      // the command's result.
      return core.Result;

    }

    // ================================================================================================
    public bool IsCommandAvailable(UIApplication applicationData, Autodesk.Revit.DB.CategorySet selectedCategories)
    {
      // Always reports the command as available, whatever the application state or the selected
      // categories.
      return true;
    }
    // ================================================================================================
  }

  /// <summary>
  /// Same launcher pattern, with "cAllignSplitByOne" as both the action and the transaction-name
  /// key.
  /// </summary>
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class cAllignSplitByOne : Autodesk.Revit.UI.IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      return Start(commandData.Application);
    }

    // ================================================================================================
    /// <summary>
    /// Executes the specified application data.
    /// </summary>
    /// <param name="UiApp">The application data.</param>
    public static Result Execute(UIApplication UiApp)
    {
      // A static route into Start on a fresh instance, for callers without ExternalCommandData.
      cAllignSplitByOne command = new cAllignSplitByOne();
      return command.Start(UiApp);
    }
    // ================================================================================================
    public Result Start(UIApplication UiApp)
    {
      Core core = new Core(
        )
      {
        uiApp = UiApp,
        action = "cAllignSplitByOne",
        TransactionName = Ac.Mui.Localization.GetString("cAllignSplitByOne"),
        actionParam = ""
      };

      core.Start();

      // Core's result is passed back unchanged.
      return core.Result;

    }
    // ================================================================================================
    public bool IsCommandAvailable(UIApplication applicationData, Autodesk.Revit.DB.CategorySet selectedCategories)
    {
      return true;
    }
    // ================================================================================================
  }

  /// <summary>
  /// Same pattern again, keyed "cAllignSplitsByTwo".
  /// </summary>
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class cAllignSplitsByTwo : Autodesk.Revit.UI.IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
  {
    // ================================================================================================
    public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
    {
      return Start(commandData.Application);
    }
    // ================================================================================================
    /// <summary>
    /// Executes the specified application data.
    /// </summary>
    /// <param name="UiApp">The application data.</param>
    public static Result Execute(UIApplication UiApp)
    {
      cAllignSplitsByTwo command = new cAllignSplitsByTwo();
      return command.Start(UiApp);
    }
    // ================================================================================================
    public Result Start(UIApplication UiApp)
    {
      // Only the action and localization key differ from the two commands above.
      Core core = new Core(
        )
      {
        uiApp = UiApp,
        action = "cAllignSplitsByTwo",
        TransactionName = Ac.Mui.Localization.GetString("cAllignSplitsByTwo"),
        actionParam = ""
      };

      core.Start();

      return core.Result;

    }
    // ================================================================================================
    public bool IsCommandAvailable(UIApplication applicationData, Autodesk.Revit.DB.CategorySet selectedCategories)
    {
      // Unconditional true; no inputs are inspected.
      return true;
    }
    // ================================================================================================
  }

}
