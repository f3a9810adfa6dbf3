using Ac.Mui;

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using AppDomainUtils = EltaTo.Utilities.AppDomainUtils;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace EltaTo.Revit.Extentions.Common.Controls.SortGrids
{
	public class AutoSortGrids
	{

        public static void AutomaticSort(Document doc, List<string> settingsList)
        {
            Dictionary<string, string> configurationCodes = new Dictionary<string, string> { { "A", "1" }, { "H", "A" }, { "V", "1" } };

            DataTable dtGridData = BuildDataTable(doc);
            //a document without grids has nothing to sort
            if (dtGridData == null)
                return;
            FormProgressThread.ProgressStatus(Localization.GetString("messageSortingGrids"));

            //Deserizalize the setings
            SortGridsXmlObject xmlSettings = DeserializeSettings();

            //check order of priorities H and V if D and C is set
            PreCheckList(settingsList, xmlSettings);

            //Loop on all sorting options
            foreach (string gridOption in settingsList)
            {
                //filter grids based on selected settings

                DataTable dtFilteredGridData = ApplyFilterToDataTable(dtGridData, xmlSettings.settings[gridOption]);

                //retrieve custom mark text
                string startMarkValue = xmlSettings.settings[gridOption].startMarkValue;
                AlphabetInfo alphabetInfo = AlphabetInfo.GetAlphabetInfoFromCharacter(startMarkValue);

                //by default sort mark algorithm will be applied
                bool applySortingAlgorith = true;

                //but change last symbol options is not selected and is also AA situation then check AA situations and adopt the marking
                if (startMarkValue.Length >= 2 && (xmlSettings.settings[gridOption].changeLastSymbol == false) && CheckAndMarkAASituations(dtFilteredGridData, startMarkValue, alphabetInfo))
                {
                    applySortingAlgorith = false;
                }

                if (applySortingAlgorith)
                {
                    int prefixIndex = -1;
                    string postfix = "";

                    GetMarkAlgorithm(startMarkValue, ref prefixIndex, ref postfix);

                    if (prefixIndex == -2)
                        continue;

                    //if we find index, prefix and postfix is going to be determined
                    string prefix = "";
                    string text = startMarkValue;
                    if (prefixIndex > 0)
                    {
                        prefix = startMarkValue.Substring(0, prefixIndex);
                        text = startMarkValue.Substring(prefixIndex);
                    }

                    //remove posfix
                    if (!string.IsNullOrEmpty(postfix))
                    {
                        int postfixIndex = text.IndexOf(postfix);
                        text = text.Substring(0, postfixIndex);
                    }

                    bool isUppercase = (text != text.ToLower());
                    if (isUppercase)
                        text = text.ToUpper();
                    else
                        text = text.ToLower();

                    //process main mark character
                    string markCharacters = text;
                    int mainMarkValue = 0;

                    bool isNumberMark = false;
                    try
                    {
                        mainMarkValue = Convert.ToInt32(markCharacters);
                        isNumberMark = true;

                    }
                    catch (FormatException)
                    {
                    }

                    try
                    {
                        if (isNumberMark == false)
                        {
                            if (isUppercase)
                                mainMarkValue = MyFunc.LetterToNumber(markCharacters, alphabetInfo);
                            else
                                mainMarkValue = MyFunc.LetterToNumberLower(markCharacters, alphabetInfo);
                        }
                    }
                    catch (Exception)
                    { }

                    var lastMarkValue = mainMarkValue;

                    //build the mark for options
                    lastMarkValue = BuildMark(dtFilteredGridData, prefix, postfix, isUppercase, isNumberMark, mainMarkValue, alphabetInfo);
                }

                //check all new grids names are equal to old names
                if (!IsNewNamesEqualToOldNames(dtFilteredGridData))
                    UpdateDocument(doc, dtFilteredGridData);

            }

            FormProgressThread.Finish();
        }

        /// <summary>
        /// Checks if we can solve AA dillema - because we need to solve it AA not like AI
        /// </summary>
        /// <param name="dtGridData">All grids processed</param>
        /// <param name="startMarkValue">Start mark entered by user</param>
        /// <param name="alphabetInfo">Which alphabet settins are used</param>
        /// <returns></returns>
        private static bool CheckAndMarkAASituations(DataTable dtGridData, string startMarkValue, AlphabetInfo alphabetInfo)
        {
            //check if all the same letters used - lenght of this words should be more than 1 in order to have some AA, or BB situations
            if (IsAllSymbolsEqualAndLetters(startMarkValue))
            {
                //first letter - could be upper or lower case letter
                char firstLetter = startMarkValue[0];

                //first letter in upper case - so we can determine the mark by increasing alphabet - if at the end we pass the limit number - we cant do it - problem continues.
                int firstLetterInt = MyFunc.LetterToNumber((char.ToUpper(firstLetter)).ToString(), alphabetInfo);

                //find first number - if upper case - it will be found in upper case alphabet letters, otherwise it is lower case
                int initialMarkValue = 0;

                try
                {
                    if (char.IsUpper(firstLetter))
                        initialMarkValue = MyFunc.LetterToNumber(firstLetter.ToString(), alphabetInfo);
                    else
                        initialMarkValue = MyFunc.LetterToNumberLower(firstLetter.ToString(), alphabetInfo);
                }
                catch (Exception) { return false; }

                //calculate after how many grids we must cancel the process.
                //for example mark could be AA - first grid A could be used - 27 - 1 = 26 for the second grid - so 26 grids could be marked
                //for second grid AA we can only mark 25 - 26 - 2 = 24 grids - so for 3 grid AA we could only use 27 - 3 = 24 alphabet letters - that means 24 grids
                if (dtGridData.Rows.Count <= (27 - firstLetterInt))
                {

                    //loop on grids 
                    for (int i = 0; i < dtGridData.Rows.Count; i++)
                    {
                        string newTagName = "";

                        for (int j = 0; j <= startMarkValue.Length - 1; j++)
                        {
                            //mark uppercase character if upper case used, lower case wan used otherwise
                            if (char.IsUpper(startMarkValue[j]))
                                newTagName += MyFunc.NumberToLetter(initialMarkValue, alphabetInfo);
                            else
                                newTagName += MyFunc.NumberToLetterLower(initialMarkValue, alphabetInfo);
                        }

                        //update name in datatable
                        dtGridData.Rows[i]["NewName"] = newTagName;

                        //increment mark
                        initialMarkValue = initialMarkValue + 1;
                    }

                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Check if we can found AA or some letters
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private static bool IsAllSymbolsEqualAndLetters(string text)
        {
            if (text.Length > 1)
            {
                text = text.ToUpper();
                char firstWord = text[0];

                for (int word = 0; word <= text.Length - 1; word++)
                {
                    if (char.IsLetter(text[word]))
                    {
                        if (firstWord == text[word])
                            continue;
                        else
                            return false;
                    }
                    else
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks if new grid tags are equal to old ones - if they are - there is no need to update dataTable
        /// </summary>
        /// <param name="dtGridData">Grids processed</param>
        /// <returns></returns>
        private static bool IsNewNamesEqualToOldNames(DataTable dtGridData)
        {
            for (int i = 0; i < dtGridData.Rows.Count; i++)
            {
                if (dtGridData.Rows[i]["NewName"].ToString() != dtGridData.Rows[i]["Name"].ToString())
                    return false;
            }
            return true;
        }

        private static void PreCheckList(List<string> settingsList, SortGridsXmlObject xmlSettings)
        {
            if (settingsList.Contains("D"))
            {
                //if V grid is asked to show diagonal - we will use only V grid.
                if (xmlSettings.settings["V"].showDiagonal == true)
                {
                    settingsList.Remove("D"); settingsList.Remove("V");
                    settingsList.Add("V");
                }
                //if V grid is not asked to show diagonal, and H is, we will use H grid
                else if (xmlSettings.settings["H"].showDiagonal == true)
                {
                    settingsList.Remove("D"); settingsList.Remove("H");
                    settingsList.Add("H");
                }
            }

            if (settingsList.Contains("C"))
            {
                //if V grid is asked to show Arcs - we will use only V grid.
                if (xmlSettings.settings["V"].showArc == true)
                {
                    settingsList.Remove("C");
                    settingsList.Remove("V");
                    settingsList.Add("V");
                }
                //if V grid is not asked to show arcs, and H is, we will use H grid
                else if (xmlSettings.settings["H"].showArc == true)
                {
                    settingsList.Remove("C");
                    settingsList.Remove("H");
                    settingsList.Add("H");
                }
            }
        }

        /// <summary>
        /// Deserizelize xml setting
        /// </summary>
        /// <returns></returns>
        internal static SortGridsXmlObject DeserializeSettings()
        {
            //Deserizalize the setings
            var productVariables = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_ProductG51", Properties.Resources.ApplicationData_ProductG51);
            var subProductVariables = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductG51", Properties.Resources.ApplicationData_SubProductG51);
            var subProduct = subProductVariables;

            //if product variables in mamangement studio does not exists - we need to get this setting from previous versions
            var product = productVariables;
            //try to get the settings from vestion 19.1.27 and prebious
            if (string.IsNullOrEmpty(subProductVariables))
            {
                product = AppDomainUtils.ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_ProductG51", productVariables);
                subProduct = AppDomainUtils.ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_SubProductG51", subProductVariables);
            }

            SortGridsXmlObject xmlSettings = AppDomainUtils.ApplicationData.DeserializeXml(typeof(SortGridsXmlObject), FormSortGrids.XmlFileName, product, subProduct) as SortGridsXmlObject;

            //if they are null inicialize the xml settings
            if (xmlSettings == null)
                InitalizeDefaultSettings(ref xmlSettings);

            return xmlSettings;
        }
        /// <summary>
        /// Initializes default setting for all options
        /// </summary>
        /// <param name="xmlSettings">setings</param>
        private static void InitalizeDefaultSettings(ref SortGridsXmlObject xmlSettings)
        {
            xmlSettings = new SortGridsXmlObject();
            xmlSettings.Add("A", new SortGridsSettings("A", "1", false, false, true));
            xmlSettings.Add("H", new SortGridsSettings("H", "A", false, false, true));
            xmlSettings.Add("V", new SortGridsSettings("V", "1", false, false, true));
            xmlSettings.Add("D", new SortGridsSettings("D", "1", false, false, true));
            xmlSettings.Add("C", new SortGridsSettings("C", "1", false, false, true));
            xmlSettings.previouslySelectedSettings = "A";

            var productVariables = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_ProductG51", Properties.Resources.ApplicationData_ProductG51);
            var subProductVariables = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductG51", Properties.Resources.ApplicationData_SubProductG51);
            var subProduct = subProductVariables;

            //if product variables in mamangement studio does not exists - we need to get this setting from previous versions
            var product = productVariables;
            //try to get the settings from vestion 19.1.27 and prebious
            if (string.IsNullOrEmpty(subProductVariables))
            {
                product = AppDomainUtils.ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_ProductG51", productVariables);
                subProduct = AppDomainUtils.ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_SubProductG51", subProductVariables);
            }

            AppDomainUtils.ApplicationData.SerializeXml(xmlSettings, FormSortGrids.XmlFileName, product, subProduct);
        }

        /// <summary>
        /// Update document with new grids names from dtGridData
        /// </summary>
        /// <param name="doc">Document</param>
        /// <param name="dtGridData">All data</param>
        private static void UpdateDocument(Document doc, DataTable dtGridData)
        {
            dtGridData.AcceptChanges();

            //In order to prevnet error - we need to increment name values for special situations
            foreach (DataRow r in dtGridData.Rows)
            {
                if (!r["NewName"].Equals(DBNull.Value))
                {
                    ElementId id = ElementIdWrapper.Create(Convert.ToInt32(r["id"]));
                    var grid = CollectorUtils.GetElement(doc, id) as Grid;

                    //temporalily sets esem names first
                    bool finished = false;

                    //if error change - only while another grid holds the name
                    string incrementErrorName = "'";
                    while (finished == false)
                    {
                        try
                        {
                            if (grid.Name != r["NewName"].ToString())
                                grid.Name = r["NewName"].ToString() + incrementErrorName;

                            finished = true;
                        }
                        catch (Exception)
                        {
                            string triedName = r["NewName"].ToString() + incrementErrorName;
                            if (CollectorUtils.GetElementsOfCategoryClass(doc, typeof(Grid)).Any(x => !x.Id.Equals(id) && string.Equals(x.Name, triedName, StringComparison.OrdinalIgnoreCase)))
                                incrementErrorName += "'";
                            else
                                finished = true;
                        }
                    }
                }
            }

            bool messageWritten = false;
            foreach (DataRow r in dtGridData.Rows)
            {
                if (!r["NewName"].Equals(DBNull.Value))
                {
                    ElementId id = ElementIdWrapper.Create(Convert.ToInt32(r["id"]));
                    var grid = CollectorUtils.GetElement(doc, id) as Grid;

                    try
                    {
                        if (grid.Name != r["NewName"].ToString())
                            grid.Name = r["NewName"].ToString();
                    }
                    catch (Exception)
                    {
                        if (messageWritten == false)
                        {
                            string errors = Localization.GetString("messageUnableChangeGridNames");
                            string reason = Localization.GetString("messageNamesUseOtherGrids");
                            string solution = Localization.GetString("messagePseudoMarks");
                            Localization.GetString("messageBoxCaptionMessage");

                            MessageBoxUtilities.ShowMessage1(errors + "\r\n" + reason + "\r\n" + solution, System.Windows.Forms.MessageBoxIcon.Warning, true, false);

                            messageWritten = true;
                        }
                    }

                }

            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dtGridData"></param>
        /// <param name="prefix"></param>
        /// <param name="postfix"></param>
        /// <param name="uppercase"></param>
        /// <param name="numeric"></param>
        /// <param name="number"></param>
        /// <param name="alphabetInfo"></param>
        /// <returns></returns>
        private static int BuildMark(DataTable dtGridData, string prefix, string postfix, bool uppercase, bool numeric, int number, AlphabetInfo alphabetInfo)
        {
            for (int i = 0; i < dtGridData.Rows.Count; i++)
            {
                if (numeric)
                {
                    dtGridData.Rows[i]["NewName"] = prefix + number.ToString() + postfix;
                }
                else
                {
                    if (uppercase)
                        dtGridData.Rows[i]["NewName"] = prefix + MyFunc.NumberToLetter(number, alphabetInfo) + postfix;
                    else
                        dtGridData.Rows[i]["NewName"] = prefix + MyFunc.NumberToLetterLower(number, alphabetInfo) + postfix;
                }
                number++;
            }

            return number;
        }

        /// <summary>
        /// old mark algorithm - not supported more - up should be used
        /// </summary>
        /// <param name="markStartvalue"></param>
        /// <returns></returns>
        private static int GetMarkAlgorithm1(string markStartvalue)
        {
            int prefixIndex = -1;

            SymbolType initial = GetSymbolType(markStartvalue[0]);

            for (int i = 1; i <= markStartvalue.Length - 1; i++)
            {
                SymbolType currentChar = GetSymbolType(markStartvalue[i]);
                if (currentChar != initial)
                {
                    if (prefixIndex >= 0)
                    {
                        prefixIndex = -2;
                        return prefixIndex;
                    }
                    prefixIndex = i;
                }
                initial = currentChar;
            }
            return prefixIndex;
        }

        /// <summary>
        /// Get mark algorithm name based on character name
        /// </summary>
        /// <param name="text">mark text entered by user</param>
        /// <param name="prefixIndex">Prefix index - at which character prefix is located - for example 3 for A123AD (the text between A123AD

        /// </param>
        /// <param name="postfix">postfix found for example ABC123.B - postfix is .B</param>
        public static void GetMarkAlgorithm(string text, ref int prefixIndex, ref string postfix)
        {
            prefixIndex = -1;

            SymbolType initial = GetSymbolType(text[0]); ;

            for (int i = 1; i <= text.Length - 1; i++)
            {
                var currentChar = text[i];

                if (currentChar >= '!' && currentChar <= '/')
                {
                    postfix = text.Substring(i);
                    return;
                }

                SymbolType currentChar1 = GetSymbolType(currentChar);
                if (currentChar1 != initial)
                {
                    if (prefixIndex >= 0)
                    {
                        prefixIndex = -2;
                        return;
                    }
                    prefixIndex = i;
                }
                initial = currentChar1;
            }
        }

        /// <summary>
        /// Return a symbol type of character provided
        /// </summary>
        /// <param name="character">A or a or 1</param>
        /// <returns>Upper case, lower case or numeral</returns>
        private static SymbolType GetSymbolType(char character)
        {
            SymbolType type = SymbolType.Undefined;

            try
            {
                //we cant get numeral as it gives problem - counts to 10 - we need to separate numerals, becasue it leads to exception that say the value is too large - and this is why we counted before - to separate by 
                if (char.IsNumber(character))
                    return SymbolType.Numeric;
                else
                {
                    if (character == char.ToLower(character))
                        return SymbolType.Lower;
                    else
                        return SymbolType.Upper;
                }
            }
            catch (Exception)
            {
            }

            return type;
        }

        /// <summary>
        /// Apply filter to DataTable - Only displays rows that that match the filter expression in DataView.RowFilter.
        /// </summary>
        /// <param name="dtGridData">All grids</param>
        /// <param name="gridSortSettings">Guid which one was selected</param>
        /// <returns></returns>
        private static DataTable ApplyFilterToDataTable(DataTable dtGridData, SortGridsSettings gridSortSettings)
        {
            //Horizontal grid selected 
            if (gridSortSettings.configurationCode == "H")
            {
                string filter = "Orientation='Horizontal'";
                //we need to take into account diagonal
                if (gridSortSettings.showDiagonal)
                    filter = filter + " OR " + "Orientation='Diagonal'";

                if (gridSortSettings.showArc)
                    filter = filter + " OR " + "CurveType='Arc'";

                dtGridData.DefaultView.RowFilter = filter;
                dtGridData.DefaultView.Sort = "Y0";
                return dtGridData.DefaultView.ToTable();
            }
            //Vertical grids Selected
            else if (gridSortSettings.configurationCode == "V")
            {
                string filter = "Orientation='Vertical'";
                //we need to take into account diagonal
                if (gridSortSettings.showDiagonal)
                    filter = filter + " OR " + "Orientation='Diagonal'";

                //we need to take into account arcs also - as vertical grid marks works also for them
                if (gridSortSettings.showArc)
                    filter = filter + " OR " + "CurveType='Arc'";

                dtGridData.DefaultView.RowFilter = filter;
                dtGridData.DefaultView.Sort = "X0";
                return dtGridData.DefaultView.ToTable();
            }
            //Diagonal grids Selected - take only diagonal
            else if (gridSortSettings.configurationCode == "D")
            {
                string filter = "Orientation='Diagonal'";
                //we need to take into account arcs also - as vertical grid marks works also for them
                if (gridSortSettings.showArc)
                    filter = filter + " OR " + "CurveType='Arc'";

                dtGridData.DefaultView.RowFilter = filter;
                dtGridData.DefaultView.Sort = "X0";
                return dtGridData.DefaultView.ToTable();
            }
            //Arcs grids selected - take only arcs
            else if (gridSortSettings.configurationCode == "C")
            {
                string filter = "CurveType='Arc'";
                //we need to take into account diagonal
                if (gridSortSettings.showDiagonal)
                    filter = filter + " OR " + "Orientation='Diagonal'";

                dtGridData.DefaultView.RowFilter = filter;
                dtGridData.DefaultView.Sort = "X0";
                return dtGridData.DefaultView.ToTable();
            }

            return dtGridData;
        }

        /// <summary>
        /// Creates a DataTable containing all grids that are allowed to be sorted - fulfilling all criteria
        /// Arcs are treated as vertical equal horizontal depend on orientation of arc
        /// </summary>
        /// <param name="doc">Project document</param>
        /// <returns></returns>
        private static DataTable BuildDataTable(Document doc)
        {
            DataTable dtGridData = new DataTable("dtGridData");
            dtGridData.Columns.Add("Id", typeof(int));
            dtGridData.Columns.Add("NewName", typeof(string));
            dtGridData.Columns.Add("Name", typeof(string));
            //axis line geometry
            dtGridData.Columns.Add("X0", typeof(double));
            dtGridData.Columns.Add("Y0", typeof(double));
            dtGridData.Columns.Add("X1", typeof(double));
            dtGridData.Columns.Add("Y1", typeof(double));
            //type of curve and orientation of grid line
            dtGridData.Columns.Add("CurveType", typeof(string));
            dtGridData.Columns.Add("Orientation", typeof(string));

            DataSet dsData = new DataSet("dsData");
            dsData.Tables.Add(dtGridData);


            //Create DataTable
            FilteredElementCollector gridCollector = new FilteredElementCollector(doc);
            gridCollector.OfClass(typeof(Grid));
            IList<Element> gridList = gridCollector.ToElements();

            //retrieve grid datagrid infomation
            foreach (Grid lgrid in gridList)
            {
                Curve gridCurve = lgrid.Curve;
                //use datatable
                DataRow dtDataRow = dtGridData.NewRow();

                //Set curve type
                if (gridCurve is Line)
                    dtDataRow["CurveType"] = "Line";
                else if (gridCurve is Arc)
                    dtDataRow["CurveType"] = "Arc";

                dtDataRow["Id"] = lgrid.Id.IntOrLong();
                dtDataRow["Name"] = lgrid.Name;
                double xPoint1 = CurveUtils.GetEndPoint(gridCurve, 0).X;
                double xPoint2 = CurveUtils.GetEndPoint(gridCurve, 1).X;

                //for satefty reasons I rearrange X start point based on smaller point -
                //it is not always the case that for horizontal lines OY points are the same can be rounded errors
                //that is why I take the smaller value as start point coordinate
                if (xPoint1 < xPoint2)
                {
                    dtDataRow["X0"] = xPoint1;
                    dtDataRow["X1"] = xPoint2;
                }
                else
                {
                    dtDataRow["X0"] = xPoint2;
                    dtDataRow["X1"] = xPoint1;
                }

                double yPoint1 = CurveUtils.GetEndPoint(gridCurve, 0).Y;
                double yPoint2 = CurveUtils.GetEndPoint(gridCurve, 1).Y;

                //for satefty reasons I rearrange Y start point based on smaller point -
                //it is not always the case that for vertical lines OY points are the same can be rounded errors
                //that is why I take the smaller value as start point coordinate
                if (yPoint1 < yPoint2)
                {
                    dtDataRow["Y0"] = yPoint1;
                    dtDataRow["Y1"] = yPoint2;
                }
                else
                {
                    dtDataRow["Y0"] = yPoint2;
                    dtDataRow["Y1"] = yPoint1;
                }

                //set the datatable row for value
                dtGridData.Rows.Add(dtDataRow);
            }

            if (dtGridData.Rows.Count == 0)
                return null;

            //Determine which kind of curves are used in Revit
            foreach (DataRow dtGridRow in dtGridData.Rows)
            {
                if (dtGridRow["CurveType"].ToString() == "Line")
                {
                    if (Math.Abs((double)dtGridRow["X0"] - (double)dtGridRow["X1"]) < 0.001)
                        dtGridRow["Orientation"] = "Vertical";
                    else if (Math.Abs((double)dtGridRow["Y0"] - (double)dtGridRow["Y1"]) < 0.001)
                        dtGridRow["Orientation"] = "Horizontal";
                    else
                        dtGridRow["Orientation"] = "Diagonal";
                }
                else if (dtGridRow["CurveType"].ToString() == "Arc")
                {
                    dtGridRow["Orientation"] = "Arc";
                }
            }

            return dtGridData;
        }

        public static void EnableDisableAutoSortGridsTrigger( AddInId activeAddInId)
        {
            var productVariables = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_ProductG51", Properties.Resources.ApplicationData_ProductG51);
            var subProductVariables = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductG51", Properties.Resources.ApplicationData_SubProductG51);
            var subProduct = subProductVariables;

            //if product variables in mamangement studio does not exists - we need to get this setting from previous versions
            var product = productVariables;
            //try to get the settings from vestion 19.1.27 and prebious
            if (string.IsNullOrEmpty(subProductVariables))
            {
                product = AppDomainUtils.ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_ProductG51", productVariables);
                subProduct = AppDomainUtils.ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_SubProductG51", subProductVariables);
            }

            SortGridsXmlObject xmlSettings = AppDomainUtils.ApplicationData.DeserializeXml(typeof(SortGridsXmlObject), FormSortGrids.XmlFileName, product, subProduct) as SortGridsXmlObject;

            if (xmlSettings != null)
            {
                if (xmlSettings.automaticallySortGrids)
                {
                    GridUpdater.RegisterUpdater(activeAddInId);
                }
                else
                {
                    GridUpdater.UnregisterUpdater(activeAddInId);
                }
            }
        }
    }
}
