using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Common.Excecutors.AppDomainBasedStatic;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.Revit.Extentions.InsertElements;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.RoofPlus;
using EltaTo.Utilities.AppDomainUtils;

namespace Program.Tests.RoofPlus
{
    /// <summary>
    /// Runs the roof commands' protected start on a stand-in document, with the user folders the
    /// command makes kept in a temp folder and the app-domain settings, language, cultures and static framing settings
    /// it sets put back afterwards.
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

        /// <summary>The classes whose static settings the command's start and end write.</summary>
        private static readonly Type[] SettingHolders =
        {
            typeof(GLOBAL_STATE), typeof(GLOBAL_SETTINGS), typeof(GLOBAL_PARAMETERS), typeof(UniqueComparer), typeof(GlobalTransaction),
            typeof(FramingSymbolUtils), typeof(BeamCreator), typeof(HostObjectProfileUtilities), typeof(SheetTemplateConfigItem), typeof(AssemblyViewConfig),
        };

        protected readonly string AppData = Path.Combine(Path.GetTempPath(), "ProgramTests" + Guid.NewGuid().ToString("N"));
        private readonly List<(FieldInfo Field, object Value)> staticSettings = SettingHolders
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsInitOnly && !f.IsLiteral)
            .Select(f => (f, f.GetValue(null)))
            .ToList();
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
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppData);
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

        /// <summary>A smart dimensions command, its Core built as the command builds it.</summary>
        protected Result RunSmartDimensions(string action)
        {
            var core = new Core { UiApp = UiApp, Action = action, IsSmartDimensionsCommand = true, TransactionName = Localization.GetString(action) };
            core.StartProtected();
            return core.Result;
        }

        /// <summary>A command built with a start of its own.</summary>
        protected Result Run(ICommandStart start, string transactionName)
        {
            var core = new Core(UiApp, start, transactionName);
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

            staticSettings.ForEach(s => s.Field.SetValue(null, s.Value));
            if (Directory.Exists(AppData))
            {
                Directory.Delete(AppData, true);
            }

            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
        }
    }
}
