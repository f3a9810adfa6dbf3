/*
 * Collects assembly create/update warnings in a static list and shows them in an AssemblyReport
 * window. Callers reset the state with Init, set the current assembly and main element with
 * InitCurrent (and names with InitCurrentSDCName), then call the Log overloads, which stamp each
 * new item with that current assembly and element. A Show method deduplicates and sorts the list
 * before building the window, whose AssemblyErrorLogerVM takes the same list object, counts and
 * strips AssemblyCreated items and derives the header values. AssemblyErrorLogItemComparer decides
 * which items count as duplicates.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Linq;
using EltaTo.Common.UI;
using EltaTo.Utilities.AppDomainUtils;
using Ac.Mui;
using System.Windows;
using System;
using System.Data;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using EltaTo.Revit.Extentions.GravityPoint;
using System.Data.Common;

namespace EltaTo.Revit.FramingExtensions4D.Forms.AssemblyErrorReport
{
    public static class AssemblyErrorLoger
    {
        #region Variables and  Properties
        /// <summary>
        /// Shared by reference with AssemblyErrorLogerVM.LogItems: reassigning it here only affects
        /// view-models built afterwards, while the view-model's RemoveAll changes this same list.
        /// </summary>
        public static List<AssemblyErrorLogItem> LogItems = new List<AssemblyErrorLogItem>();

        /// <summary>
        /// Current context copied into every item the Log overloads add; it stays until InitCurrent
        /// is called again, and Init does not clear it.
        /// </summary>
        public static AssemblyInstance Assembly;
        public static Element MainElement;
        /// <summary>
        /// Last name passed to InitCurrentSDCName; the view-model shows it unless SDCNames holds
        /// more than one distinct name.
        /// </summary>
        public static string SDCName = "-Various-";
        /// <summary>
        /// Collects every name passed in, duplicates included; the view-model makes it distinct
        /// before counting.
        /// </summary>
        public static List<string> SDCNames = new List<string>();
        #endregion
        #region Methods
        public static void Init()
        {
            LogItems = new List<AssemblyErrorLogItem>();

            SDCName = "-Various-";
            SDCNames = new List<string>();
        }
        public static void InitCurrent(AssemblyInstance assembly, Element mainElement)
        {
            Assembly = assembly;
            MainElement = mainElement;
        }
        public static void InitCurrentSDCName(string sdcName)
        {
            SDCName = sdcName;

            SDCNames.Add(sdcName);
        }
        /// <summary>
        /// Opens the modal report only when some item is of a type other than AssemblyCreated, so a
        /// run where every item is AssemblyCreated shows nothing. The info group box is hidden
        /// here, unlike in ShowReport.
        /// </summary>
        public static void ShowReportIfHasAnyItems()
        {
            if (LogItems.Count > 0)
            {
                if (!LogItems.All(x => x.TypeOfLogItem == ReportItemType.AssemblyCreated))
                {
                    PrepareForReport();
                    var window = new AssemblyReport() { Title = Localization.GetString("captionAssemblyCreateUpdateReport", "Assembly Create/Update Report") };

                    window.groupboxInfo.Visibility = Visibility.Collapsed;
                    ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(window, "ReportWindowSettings.xml", true, true);

                    RevitOwnerWindowHandler.SetOwner(window);
                    window.ShowDialog();
                }
            }
        }
        /// <summary>
        /// Modal report with the info group box visible; in the configurations matched by
        /// IsWoodFramingCltOrSmartDocumentation the window is also bound to a second settings file.
        /// </summary>
        public static void ShowReport()
        {
            PrepareForReport();
            var window = new AssemblyReport() { Title = Localization.GetString("captionAssemblyCreateUpdateReport", "Assembly Create/Update Report") };

            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(window, "ReportWindowSettings.xml", true, true);

            RevitOwnerWindowHandler.SetOwner(window);
            if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            {
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(window, "AssemblyErrorLoger.xml", true, true);
            }

            window.ShowDialog();
        }
        /// <summary>
        /// Non-modal variant: Show returns at once, so the caller carries on while the window is
        /// open.
        /// </summary>
        public static void ShowReportFraming()
        {
            PrepareForReport();
            var window = new AssemblyReport() { Title = Localization.GetString("captionAssemblyCreateUpdateReport", "Assembly Create/Update Report") };

            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(window, "ReportWindowSettings.xml", true, true);

            var logItemSortedByMessages = LogItems.OrderBy(x => x.Message).ToList();

            LogItems = logItemSortedByMessages;

            RevitOwnerWindowHandler.SetOwner(window);


            window.Show();
        }

        /// <summary>
        /// Runs before each window is built, so the view-model receives the new list. Items equal
        /// under AssemblyErrorLogItemComparer collapse to the first one kept, and the rest are
        /// ordered by ViewName, where blank names read as "All". An exception leaves LogItems at
        /// its last assigned value.
        /// </summary>
        private static void PrepareForReport()
        {
            try
            {
                // remove duplicates using comparer
                LogItems = LogItems.Distinct(new AssemblyErrorLogItemComparer()).ToList();

                LogItems = LogItems.OrderBy(x => x.ViewName).ToList();
            }
            catch { }
        }
        /// <summary>
        /// Each Log overload builds the text with GetMessage and adds one item tied to the current
        /// Assembly and MainElement; any exception is swallowed and the item is simply not added.
        /// </summary>
        public static void Log(ReportItemType typeOfLogItem)
        {
            try
            {
                string message = GetMessage(typeOfLogItem, "");

                LogItems.Add(new AssemblyErrorLogItem(Assembly, MainElement, message, typeOfLogItem));
            }
            catch { }
        }
        /// <summary>
        /// The view's Name becomes the item's ViewName; a null view leaves it blank, which reads as
        /// "All".
        /// </summary>
        public static void Log(ReportItemType typeOfLogItem, View v, string subMessage)
        {
            try
            {
                string message = GetMessage(typeOfLogItem, subMessage);

                LogItems.Add(new AssemblyErrorLogItem(Assembly, MainElement, message, v, typeOfLogItem));
            }
            catch { }
        }
        public static void Log(ReportItemType typeOfLogItem, string subMessage)
        {
            try
            {
                string message = GetMessage(typeOfLogItem, subMessage);

                LogItems.Add(new AssemblyErrorLogItem(Assembly, MainElement, message, typeOfLogItem));
            }
            catch { }
        }
        /// <summary>
        /// Joins the fixed text for the type with the caller's detail: "A" and "B" give "A\nB";
        /// when either is empty or whitespace no line break is added, so an unmapped type with "B"
        /// gives "B".
        /// </summary>
        private static string GetMessage(ReportItemType typeOfLogItem, string subMessage)
        {
            string message = GetString(typeOfLogItem);


            if (!string.IsNullOrWhiteSpace(message) && !string.IsNullOrWhiteSpace(subMessage))
            {
                message += "\n";
            }

            message += subMessage;

            return message;
        }
        /// <summary>
        /// Uses the config item's ViewName string; a null v throws inside the try, so nothing is
        /// logged.
        /// </summary>
        public static void Log(ReportItemType typeOfLogItem, IViewConfigItem v, string subMessage)
        {
            try
            {
                string message = GetMessage(typeOfLogItem, subMessage);

                LogItems.Add(new AssemblyErrorLogItem(Assembly, MainElement, message, v.ViewName, typeOfLogItem));
            }
            catch { }
        }
        /// <summary>
        /// Maps five report types to warning text, four localized and one fixed; any other type, or
        /// a lookup that throws, yields an empty string.
        /// </summary>
        private static string GetString(ReportItemType typeOfLogItem)
        {
            try
            {
                switch (typeOfLogItem)
                {
                    case ReportItemType.NoAssemblyRotationTransformSet:
                        return Resources.ML.SmartAssembliesML.GetString(Resources.ML.SmartAssemblies.warnNoAssemblyRotationTransformSet);
                    case ReportItemType.AssemblyViewCreationNotAllowed:
                        return Resources.ML.SmartAssembliesML.GetString(Resources.ML.SmartAssemblies.warnAssemblyViewCreationNotAllowed);
                    case ReportItemType.CalculateAssemblyWeightFailed:
                        return "Calculate assembly weight warnings.";
                    case ReportItemType.MainElementHasNoMaterial:
                        return Resources.ML.SmartAssembliesML.GetString(Resources.ML.SmartAssemblies.warnMainElementHasNoMaterial);
                    case ReportItemType.MainElementMaterialDoesNotMatchAnyFaceMaterial:
                        return Resources.ML.SmartAssembliesML.GetString(Resources.ML.SmartAssemblies.warnMainElementMaterialDoesNotMatchAnyFaceMaterial);
                    default:
                        break;
                }
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Builds a one-assembly table with GravityPointManager.CreateDataTableAssmblies and
        /// appends the values in columns 0 and 3 of its first row to the localized weight warning.
        /// If the table has no rows the index throws and nothing is logged.
        /// </summary>
        public static void Log(ReportItemType reportItemType, Tuple<AssemblyInstance, List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>> materialsWarningsForWeight)
        {
            try
            {
                DataTable logTable = GravityPointManager.CreateDataTableAssmblies(new List<Tuple<AssemblyInstance, List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>>>() { materialsWarningsForWeight }, "Warning Message");
                string massage = Resources.ML.SmartAssembliesML.GetString(Resources.ML.SmartAssemblies.warnCalculateAssemblyWeightFailed) + logTable.Rows[0][0].ToString() + " " + logTable.Rows[0][3].ToString();

                LogItems.Add(new AssemblyErrorLogItem(Assembly, MainElement, massage, reportItemType));
            }
            catch { }
        }
        #endregion
    }

    /// <summary>
    /// One report row, holding the assembly, element, view, message and type it was logged with.
    /// The report reads the public Message, ViewName, AssemblyName and TypeOfLogItem; the private
    /// references serve the name lookups, the project name and the assembly handed back for showing
    /// in Revit.
    /// </summary>
    public class AssemblyErrorLogItem
    {
        #region Variables and  Properties
        private Element _elem = null;
        private View _v = null;
        private AssemblyInstance _assembly = null;

        public ReportItemType TypeOfLogItem;
        private string _message = "";
        private string _viewName = "";
        private string _assemblyName = "";


        private Element Elem
        {
            get { return _elem; }
            set { _elem = value; }
        }
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
        private AssemblyInstance Assembly
        {
            get { return _assembly; }
            set { _assembly = value; }
        }
        private View V
        {
            get { return _v; }
            set { _v = value; }
        }
        /// <summary>
        /// Blank or whitespace view names read as "All", so items logged without a view are
        /// grouped, sorted and compared under that name.
        /// </summary>
        public string ViewName
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(_viewName))
                {
                    return _viewName;
                }
                return "All";
            }
            set { _viewName = value; }
        }
        /// <summary>
        /// Prefers the live assembly's name; if there is no assembly or reading the name throws, it
        /// falls back to the name stored at construction or set later.
        /// </summary>
        public string AssemblyName
        {
            get
            {
                try
                {
                    if (Assembly != null)
                    {
                        return Assembly.Name;
                    }
                }
                catch
                {

                }
                return _assemblyName;
            }
            set { _assemblyName = value; }
        }
        #endregion
        #region Constructors
        public AssemblyErrorLogItem()
        { }
        /// <summary>
        /// The name is stored here so AssemblyName still has a value if the live lookup later
        /// throws.
        /// </summary>
        public AssemblyErrorLogItem(AssemblyInstance assembly, Element elem, string message, ReportItemType typeOfLogItem)
        {
            TypeOfLogItem = typeOfLogItem;
            Assembly = assembly;
            Elem = elem;
            if (Assembly != null)
            {
                AssemblyName = Assembly.Name;
            }
            Message = message;
        }
        public AssemblyErrorLogItem(AssemblyInstance assembly, Element elem, string message, View v, ReportItemType typeOfLogItem) : this(assembly, elem, message, typeOfLogItem)
        {
            V = v;
            if (V != null)
            {
                ViewName = V.Name;
            }
        }
        /// <summary>
        /// Writes the backing field directly; a null or blank name still reads as "All".
        /// </summary>
        public AssemblyErrorLogItem(AssemblyInstance assembly, Element elem, string message, string viewName, ReportItemType typeOfLogItem) : this(assembly, elem, message, typeOfLogItem)
        {
            _viewName = viewName;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Returns the assembly rather than MainElement, so the whole assembly is selected and
        /// shown; null when the item has no assembly.
        /// </summary>
        public Element GetElementForShowElement()
        {
            try
            {
                return this.Assembly;
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Title of the assembly's document, or empty when there is no assembly; the view-model
        /// uses the first non-empty one for its header.
        /// </summary>
        public string GetProjectName()
        {
            try
            {
                if (Assembly != null)
                {
                    return Assembly.Document.Title;
                }

            }
            catch { }
            return "";
        }
        #endregion
    }

    /// <summary>
    /// Treats items as duplicates when assembly name, message and view name (after the "All"
    /// substitution) all match; element and report type are ignored. Any exception, such as from a
    /// null item, counts as unequal.
    /// </summary>
    public class AssemblyErrorLogItemComparer : IEqualityComparer<AssemblyErrorLogItem>
    {
        public bool Equals(AssemblyErrorLogItem x, AssemblyErrorLogItem y)
        {
            try
            {
                if (x.AssemblyName == y.AssemblyName && x.Message == y.Message && x.ViewName == y.ViewName)
                {
                    return true;
                }

            }
            catch { }
            return false;
        }

        /// <summary>
        /// Every item gets the same hash, so Distinct compares each item with Equals against every
        /// item kept so far.
        /// </summary>
        public int GetHashCode(AssemblyErrorLogItem obj)
        {
            return 0;
        }
    }
    /// <summary>
    /// Header values for AssemblyReport, computed once in the constructor from AssemblyErrorLoger's
    /// static state.
    /// </summary>
    public class AssemblyErrorLogerVM
    {
        #region Variables and  Properties
        /// <summary>
        /// Same list object as AssemblyErrorLoger.LogItems at construction time, so the RemoveAll
        /// below also removes those items from the static list.
        /// </summary>
        public List<AssemblyErrorLogItem> LogItems = AssemblyErrorLoger.LogItems;
        string projectName = "";
        string sdcName = "-Various-";
        /// <summary>
        /// These starting values stay only if LogItems is null; otherwise the constructor
        /// overwrites all three counts.
        /// </summary>
        int createdUpdatedCount = 6;
        int warningCount = 3;
        int okCount = 1;

        public string ProjectName
        {
            get => projectName;
            set => projectName = value;
        }
        public string SDCName
        {
            get => sdcName;
            set => sdcName = value;
        }
        public int CreatedUpdatedCount
        {
            get => createdUpdatedCount;
            set => createdUpdatedCount = value;
        }
        public int WarningCount
        {
            get => warningCount;
            set => warningCount = value;
        }
        public int OkCount
        {
            get => okCount;
            set => okCount = value;
        }
        #endregion
        #region Constructors
        public AssemblyErrorLogerVM()
        {
            if (LogItems != null)
            {
                SDCName = AssemblyErrorLoger.SDCName;
                // Names are deduplicated only when more than one was logged; ["A","A"] becomes
                // ["A"] and the header keeps "A", while ["A","B"] shows "-Various-".
                if (AssemblyErrorLoger.SDCNames.Count > 1)
                {
                    AssemblyErrorLoger.SDCNames = AssemblyErrorLoger.SDCNames.Distinct().ToList();
                    if (AssemblyErrorLoger.SDCNames.Count > 1)
                    {
                        SDCName = "-Various-";
                    }
                }



                // GetProjectName is called on items until one returns a non-empty title;
                // AssemblyCreated items are still in the list at this point, so they can supply
                // it.
                AssemblyErrorLogItem aeli = LogItems.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.GetProjectName()));
                if (aeli != null)
                {
                    ProjectName = Localization.GetString("labelCurrentProject", "Current Project") + " - " + aeli.GetProjectName();
                }

                // Counted before removal: created items only feed the totals, and the list the
                // window shows keeps only the other items.
                CreatedUpdatedCount = LogItems.Count(x => x.TypeOfLogItem == ReportItemType.AssemblyCreated);

                //remove items from warning report that have been created updated
                LogItems.RemoveAll(x => x.TypeOfLogItem == ReportItemType.AssemblyCreated);

                // Each assembly with at least one remaining item counts once. OkCount is created
                // minus that number: 6 created and items on 2 distinct assemblies give 4.
                WarningCount = LogItems.Select(x => x.AssemblyName).Distinct().Count();
                OkCount = CreatedUpdatedCount - WarningCount;
            }
        }
        #endregion
    }
}
