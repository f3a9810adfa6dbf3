using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Common.Excecutors.AppDomainBasedStatic;
using EltaTo.Revit.RoofPlus;
using EltaTo.Utilities.AppDomainUtils;

namespace Program.Tests._016
{
    /// <summary>
    /// Runs the roof commands' protected start on a stand-in document, with the user folders the
    /// command makes kept in a temp folder and the app-domain settings, language and cultures it sets put back afterwards.
    /// </summary>
    public abstract class RoofPlusCommands : IDisposable
    {
        private static readonly string[] SettingsTheStartWrites =
        {
            "ApplicationData_ProductG51", "ApplicationData_SubProductG51", "ApplicationData_SubProductG51_HACK",
            "PelreLiaRevitBidExtentionsG51.LocalizationLanguage", "PelreLiaRevitBidExtentionsG51.HelpURL",
            "PelreLiaRevitBidExtentionsG51.ActiveFunction", "PelreLiaRevitBidExtentionsG51.ComponentDisplayName",
            "PelreLiaRevitBidExtentionsG51.ComponentName", "PelreLiaRevitBidExtentionsG51.LibraryPathFull",
            "PelreLiaRevitBidExtentionsG51.LibraryPath", "PelreLiaRevitBidExtentionsG51.SpecialFolderForUserSpecificFiles",
            "PelreLiaRevitBidExtentionsG51.SpecialFolderForUserSpecificFiles.Window",
            "PelreLiaRevitBidExtentionsG51.MainTool.SpecialFolderForUserSpecificFiles", "Ac.RevitTRME.Extentions.LibraryUnitType",
        };

        private readonly string appData = Path.Combine(Path.GetTempPath(), "ProgramTests" + Guid.NewGuid().ToString("N"));
        private readonly string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string[] settings = SettingsTheStartWrites.Select(key => AppDomain.CurrentDomain.GetData(key) as string).ToArray();
        private readonly object framingExecutor = AppDomain.CurrentDomain.GetData(TaskExecutor.ModellesFramingDomainName);
        private readonly string language = Localization.Language;
        private readonly CultureInfo culture = CultureInfo.CurrentCulture;
        private readonly CultureInfo uiCulture = CultureInfo.CurrentUICulture;

        protected readonly Document Doc = new Document();
        protected readonly UIApplication UiApp;

        protected RoofPlusCommands()
        {
            // Under Mono the roaming application data folder follows XDG_CONFIG_HOME.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            Doc.ActiveView = new View(Doc);
            UiApp = new UIApplication(Doc.Application);
            UiApp.ActiveUIDocument = new UIDocument(Doc) { Application = UiApp };
        }

        /// <summary>The command's work behind the licence check, its Core built as the command builds it.</summary>
        protected Result Run(string action, params Element[] selected)
        {
            UiApp.ActiveUIDocument.Selection.SetElementIds(selected.Select(e => e.Id).ToList());
            var core = new Core { UiApp = UiApp, Action = action, TransactionName = Localization.GetString(action) };
            core.StartProtected();
            return core.Result;
        }

        public void Dispose()
        {
            // The start registers its executor for modeless framing tasks and sets the language and cultures.
            AppDomain.CurrentDomain.SetData(TaskExecutor.ModellesFramingDomainName, framingExecutor);
            Localization.Language = language;
            CultureInfo.CurrentCulture = culture;
            CultureInfo.CurrentUICulture = uiCulture;
            for (int i = 0; i < SettingsTheStartWrites.Length; i++)
            {
                ConfigAppDomain.SetValue(SettingsTheStartWrites[i], settings[i]);
            }

            if (Directory.Exists(appData))
            {
                Directory.Delete(appData, true);
            }

            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
        }
    }
}
