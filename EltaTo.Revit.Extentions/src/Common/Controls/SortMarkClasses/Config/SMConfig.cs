/*
 * Holds one sorting-and-marking setup for a Revit category: which parameters group, number,
 * sub-number and sort elements, how marks are built, element filters, and tolerance settings for
 * sorting along model curves. Save writes an instance to XML, leaving out members marked
 * XmlIgnore, and the static helpers read a parameter name back out of a saved file name. The
 * Available... methods add PredefinedParameters entries to the caller's element parameters to
 * build the list each tab may offer. FixAndRemoveNonAvailableParams prunes the stored selections
 * against those lists. SetData must run before the curve and tolerance methods, because they read
 * the document through the container it stores; those methods catch exceptions and return null or
 * stop quietly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Ac.Mui;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using MyUnit = EltaTo.Revit.UnitUtilities.MyUnit;
using EltaTo.Revit.UnitUtilities;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
  #region SMConfig

  /// <summary>
  /// Public fields and read/write properties form the XML content; XmlSerializer builds instances
  /// through the parameterless constructor and then overwrites the defaults below with saved
  /// values.
  /// </summary>
  [Serializable]
  public class SMConfig : IConfiguration
  {
    #region Properties

    #region SortMark types and Configuration

    /// <summary>
    /// Kind of configuration; starts as Marking.
    /// </summary>
    SmConfigType _type = SmConfigType.Marking;

    public SmConfigType Type
    {
      get => _type;
      set => _type = value;
    }

    /// <summary>
    /// Default name until one is set; GetConfigurationFileName turns the name into a file name, so
    /// "Walls" gives "Walls.xml".
    /// </summary>
    string _configurationName = "WEEE";

    public string ConfigurationName
    {
      get => _configurationName;
      set => _configurationName = value;
    }

    /// <summary>
    /// The constructor replaces this empty value with a new GUID string, and deserialization then
    /// overwrites that with the saved value.
    /// </summary>
    string _configurationGUID = "";

    public string ConfigurationGUID
    {
      get => _configurationGUID;
      set => _configurationGUID = value;
    }
    /// <summary>
    /// Second accessor over the same backing field as ConfigurationGUID; setting either changes
    /// what both return.
    /// </summary>
    public string GUID
    {
      get => _configurationGUID;
      set => _configurationGUID = value;
    }
    #endregion /SortMark types and Configuration

    #region Go by numbers

    bool _descendingSort = false;

    /// <summary>Descending sort result</summary>
    public bool DescendingSort
    {
      get => _descendingSort;
      set => _descendingSort = value;
    }

    #endregion //Go by numbers

    #region Collections of params

    /// <summary>
    /// Selections for each tab. FixAndRemoveNonAvailableParams prunes the first three against
    /// AvailableParametersForNumberBy and ParamsSortBy against AvailableParametersForSortBy;
    /// AddAllTabsParameters reads all four in this order.
    /// </summary>
    public SMParameters ParamsGroupBy = new SMParameters();
    public SMParameters ParamsNumberBy = new SMParameters();
    public SMParameters ParamsSubNumberBy = new SMParameters();
    public SMParameters ParamsSortBy = new SMParameters();

    #endregion //Collections of params

    #region Mark

    /// <summary>
    /// Mark definition, created in the constructor; AvailableParametersForMark checks its parts,
    /// and any part whose parameter is Calculated pulls all tab parameters into the mark list.
    /// </summary>
    public SMMark Mark;

    #endregion //Mark

    #region Additional parameters

    SMParameter _configurationParameter;

    public SMParameter ConfigurationParameter
    {
      get => _configurationParameter;
      set => _configurationParameter = value;
    }

    #endregion //Additional parameters

    #region NumberingType

    /// <summary>Specific element collector types for different LOB</summary>
    [XmlIgnore]
    public SMNumberingType NumberingType = SMNumberingType.Standard;

    #endregion //NumberingType

    #region Category

    /// <summary>Container for displaying a specific category name in SortMark ribbon</summary>
    public string CategoryName = "Unknown";

    /// <summary>Container for the category ID for selecting a specific category in SortMark ribbon</summary>
    public long CategoryId = -1;

    #endregion //Category

    #region SortCurves

    /// <summary>
    /// Value tables keyed by parameter ID; IsConfigurableParameter looks up its keys. The
    /// constructor replaces this initial instance.
    /// </summary>
    public SMEnums Enums = new SMEnums();

    #endregion //SortCurves

    #region DoNotSubNumberTheOnlyItemInGroup

    /// <summary>Do not display/add the subnumber if there is only one item in the group.</summary>
    public bool DoNotSubNumberTheOnlyItemInGroup = true;

    public bool DoNotNumberTheOnlyItemInGroup;

    public bool NonCompactSorting;

    public bool UseProjectUnitRounding;

    public bool ClearSortingDataForElements;

    public bool KeepMarkValue;

    #endregion //DoNotSubNumberTheOnlyItemInGroup

    #region ElementFilter

    bool _excludeVoidElements;

    public bool ExcludeVoidElements
    {
      get => _excludeVoidElements;
      set => _excludeVoidElements = value;
    }

    /// <summary>
    /// Backing list; the getter below cleans and pads it in place on every read, so the stored list
    /// itself changes, not only the returned value.
    /// </summary>
    List<SMFilter> _elementsFilter;

    public List<SMFilter> ElementsFilter
    {
      get
      {
        // Drops filters that have neither a FilterByGuid nor a FilterCriteriaGuid; for example,
        // one filled and two blank filters leave only the filled one before padding.
        if (!_elementsFilter.IsNullOrEmptyIList())
        {
          _elementsFilter.RemoveAll(x =>
            string.IsNullOrWhiteSpace(x.FilterByGuid) && string.IsNullOrWhiteSpace(x.FilterCriteriaGuid));
        }

        // If more than three filters remain after cleanup, all of them are discarded rather than
        // trimmed, so the getter then returns three blank filters.
        if (_elementsFilter?.Count > 3)
        {
          _elementsFilter.Clear();
        }

        // Always returns exactly three filters. If one or two remain after cleanup, blanks are
        // appended to make up three: for example, two valid filters gain one empty one.
        if (_elementsFilter.IsNullOrEmptyIList())
        {
          _elementsFilter = new List<SMFilter>() { new SMFilter(), new SMFilter(), new SMFilter() };
        }

        while (_elementsFilter.Count < 3)
        {
          _elementsFilter.Add(new SMFilter());
        }

        return _elementsFilter;
      }
      set => _elementsFilter = value;
    }

    #endregion //ElementFilter

    #region Tolerance and sort curves

    /// <summary>
    /// Length in Revit API units; SetData raises it to at least the API value of 10 millimetres,
    /// SetToleration reads it from a text box and SetTolerationText shows it.
    /// </summary>
    public double Toleration;

    /// <summary>
    /// True selects the level method and false the radius method; the two tolerance check boxes
    /// mirror this value as opposites.
    /// </summary>
    public bool LevelToleranceCalc;

    /// <summary>
    /// Curves picked in the model and the element data ordered along them, kept only in memory.
    /// Null means no curves, which GetElementFromRvt and CorrectTableData check before use.
    /// </summary>
    [XmlIgnore]
    public List<SortCurvesData> SortCurves;

    /// <summary>
    /// Document context stored by SetData; GetElementFromRvt, SetTolerationText and SetToleration
    /// read it.
    /// </summary>
    [XmlIgnore]
    DocumentContainer _docH;

    /// <summary>
    /// Set only through SetSortByLines; decides whether AvailableParametersForSortBy offers
    /// ParameterByModelLines.
    /// </summary>
    [XmlIgnore]
    bool _setSortByLines;

    #endregion //Tolerance and sort curves

    /// <summary>Predefined parameters (Model parameters)</summary>
    [XmlIgnore]
    public SMPredefinedParameters PredefinedParameters = new SMPredefinedParameters();

    #endregion Properties

    #region Constructors

    /// <summary>
    /// Field initializers have already run here, so PredefinedParameters exists and NumberingType
    /// is still Standard; with Standard the SMEnums constructor adds no entries, leaving Enums
    /// empty.
    /// </summary>
    public SMConfig()
    {
      Enums = new SMEnums(this);
      Mark = new SMMark();
      _configurationGUID = Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Stores the sort-mark parameter name and the category; the id is kept as a long so
    /// GetBuildInParameters can compare it with BuiltInCategory values.
    /// </summary>
    public SMConfig(Category category, string parameterName) : this()
    {
      PredefinedParameters.ParameterSortMark.InternalName = parameterName;
      CategoryName = category.Name;
      CategoryId = category.Id.IntOrLong();
    }

    #endregion Constructors

    #region Methods

    public string GetConfigurationFileName()
    {
      return GetConfigurationFileName(ConfigurationName);
    }

    /// <summary>
    /// Appends ".xml" to the given name with no other change or check.
    /// </summary>
    public string GetConfigurationFileName(string configName)
    {
      return configName + ".xml";
    }

    [XmlIgnore]
    public static string ElementDataParameterName = "BID_SortMark_Data";

    /// <summary>
    /// Returns "" when nothing matches or the regex throws.
    /// </summary>
    public static string GetParameterNameFormFileName(string fileName)
    {
      string parameterName = "";
      try
      {
        try
        {
          // Unescaped dots match any character and both groups are greedy, so for
          // "...SMConfig-Walls-Sort-Mark.xml" Category becomes "Walls-Sort" and the result is
          // "Mark", the text after the last hyphen.
          var regex =
            new Regex(
              @"CCS.(?<CompactMode>.*).SortMark.Config.SMConfig-(?<Category>.*)-(?<ParameterName>.*)\.xml");
          // Only the first match is used.
          foreach (Match match in regex.Matches(fileName))
          {
            parameterName = match.Groups["ParameterName"].Value;
            break;
          }
        }
        catch
        {
        }
      }
      catch
      {
      }

      return parameterName;
    }

    /// <summary>
    /// Tries three patterns in turn and returns ParameterName from the first one that matches, or
    /// "" if none does.
    /// </summary>
    public static string GetParameterNameFormFileNameWAllPlus(string fileName)
    {
      string parameterName = "";

      try
      {
        try
        {
          // With three greedy groups, "...SMConfig-Walls-A-B-C.xml" gives Category "Walls-A",
          // ParameterName "B" and AdditionalText "C", so the name is the segment before the last
          // hyphen.
          var regex =
            new Regex(
              @"PelreLia.Revit.BID.SortMark.Config.SMConfig-(?<Category>.*)-(?<ParameterName>.*)-(?<AdditionalText>.*)\.xml");
          foreach (Match match in regex.Matches(fileName))
          {
            return match.Groups["ParameterName"].Value;
          }

          // Reached when the first pattern fails, for example "...SMConfig-Walls-Mark.xml", which
          // yields "Mark".
          regex = new Regex(@"PelreLia.Revit.BID.SortMark.Config.SMConfig-(?<Category>.*)-(?<ParameterName>.*)\.xml");
          foreach (Match match in regex.Matches(fileName))
          {
            return match.Groups["ParameterName"].Value;
          }
        }
        catch
        {
        }

        try
        {
          // Last resort on the bare file name, ignoring any prefix: the match starts at the first
          // hyphen and runs to ".xml", so "Walls-Sort-Mark.xml" gives "Sort-Mark".
          var regex = new Regex(@"-(?<ParameterName>.*)\.xml");
          foreach (Match match in regex.Matches(Path.GetFileName(fileName)))
          {
            return match.Groups["ParameterName"].Value;
          }
        }
        catch
        {
        }
      }
      catch
      {
      }

      return parameterName;
    }

    /// <summary>
    /// Overwrites any existing file at fullPath; the empty namespace pair stops XmlSerializer from
    /// writing the default xsi and xsd declarations on the root element.
    /// </summary>
    public void Save(string fullPath)
    {
      var ns = new XmlSerializerNamespaces();
      ns.Add("", "");
      var xmlSerializer = new XmlSerializer(typeof(SMConfig));
      var stream = new FileStream(fullPath, FileMode.Create);
      xmlSerializer.Serialize(stream, this, ns);
      stream.Close();
    }

    /// <summary>
    /// Remove params that are not available any more (eg. custom params or NumberingType does not exists)
    /// </summary>
    public void FixAndRemoveNonAvailableParams(SMParameters smParams)
    {
      // Each list is pruned against a freshly built list. The group-by selection is checked
      // against the number-by list, which holds the same entries as AvailableParametersForGroupBy.
      // The mark is checked against the full list (onlyUsedParams false), not only against the
      // parameters used on the tabs.
      ParamsGroupBy.FixAndRemoveNonAvailable(AvailableParametersForNumberBy(smParams));
      ParamsNumberBy.FixAndRemoveNonAvailable(AvailableParametersForNumberBy(smParams));
      ParamsSubNumberBy.FixAndRemoveNonAvailable(AvailableParametersForNumberBy(smParams));
      ParamsSortBy.FixAndRemoveNonAvailable(AvailableParametersForSortBy(smParams));
      Mark.FixAndRemoveNonAvailable(AvailableParametersForMark(smParams, false));
    }

    /// <summary>
    /// Element parameters plus level, host level and gravity point entries;
    /// AvailableParametersForNumberBy builds the same list in the same order.
    /// </summary>
    public SMParameters AvailableParametersForGroupBy(SMParameters elementParams)
    {
      SMParameters result = new SMParameters();
      result.AddRange(elementParams);
      result.Add(PredefinedParameters.ParameterLevelName);
      result.Add(PredefinedParameters.ParameterLevelNumber);
      result.Add(PredefinedParameters.ParameterLevelElevation);

      result.Add(PredefinedParameters.ParameterHostLevel);
      result.Add(PredefinedParameters.ParameterGravityPoint);
      return result;
    }

    public SMParameters AvailableParametersForNumberBy(SMParameters elementParams)
    {
      SMParameters result = new SMParameters();
      result.AddRange(elementParams);
      result.Add(PredefinedParameters.ParameterLevelName);
      result.Add(PredefinedParameters.ParameterLevelNumber);
      result.Add(PredefinedParameters.ParameterLevelElevation);

      result.Add(PredefinedParameters.ParameterHostLevel);
      result.Add(PredefinedParameters.ParameterGravityPoint);
      return result;
    }

    /// <summary>
    /// The group-by list plus signed X, Y and Z position entries, and the model-lines entry only
    /// after SetSortByLines(true).
    /// </summary>
    public SMParameters AvailableParametersForSortBy(SMParameters elementParams)
    {
      SMParameters result = new SMParameters();
      result.AddRange(elementParams);
      result.Add(PredefinedParameters.ParameterLevelName);
      result.Add(PredefinedParameters.ParameterLevelNumber);
      result.Add(PredefinedParameters.ParameterLevelElevation);
      result.Add(PredefinedParameters.ParameterPositionX);
      result.Add(PredefinedParameters.ParameterPositionMinusX);
      result.Add(PredefinedParameters.ParameterPositionY);
      result.Add(PredefinedParameters.ParameterPositionMinusY);
      result.Add(PredefinedParameters.ParameterPositionZ);
      result.Add(PredefinedParameters.ParameterPositionMinusZ);
      
      if (_setSortByLines)
      {
        result.Add(PredefinedParameters.ParameterByModelLines);
      }

      result.Add(PredefinedParameters.ParameterHostLevel);
      result.Add(PredefinedParameters.ParameterGravityPoint);
      return result;
    }

    /// <summary>
    /// With onlyUsedParams the caller's elementParams are ignored, and the list starts from the
    /// sort-mark number plus every parameter chosen on the four tabs. Otherwise it is the element
    /// parameters plus level, sort-mark number and host level entries. In both cases the sub-number
    /// is added only for StructuralSubnumberingAndMarking.
    /// </summary>
    public SMParameters AvailableParametersForMark(SMParameters elementParams, bool onlyUsedParams)
    {
      SMParameters result = new SMParameters();

      if (onlyUsedParams)
      {
        result.Add(PredefinedParameters.ParameterSortMarkNumber);

        result = AddAllTabsParameters(result);

        if (NumberingType == SMNumberingType.StructuralSubnumberingAndMarking)
        {
          result.Add(PredefinedParameters.ParameterSortMarkSubNumber);
        }
      }
      else
      {
        result.AddRange(elementParams);
        result.Add(PredefinedParameters.ParameterLevelName);
        result.Add(PredefinedParameters.ParameterLevelNumber);
        result.Add(PredefinedParameters.ParameterLevelElevation);
        result.Add(PredefinedParameters.ParameterSortMarkNumber);

        result.Add(PredefinedParameters.ParameterHostLevel);

        if (NumberingType == SMNumberingType.StructuralSubnumberingAndMarking)
        {
          result.Add(PredefinedParameters.ParameterSortMarkSubNumber);
        }
      }

      // A Calculated part in the mark needs the tab parameters, so they are appended here even
      // when the full list was built.
      if (Mark.Any(x => x.Parameter.Type == SMParameter.ParameterType.Calculated))
      {
        result = AddAllTabsParameters(result);
      }

      return result;
    }
    
    /// <summary>
    /// Changes and returns the list it is given, appending group-by, number-by, sub-number-by and
    /// sort-by parameters in that order through AddRangeIfNotContains.
    /// </summary>
    private SMParameters AddAllTabsParameters(SMParameters smParameters)
    {
      smParameters.AddRangeIfNotContains(ParamsGroupBy);
      smParameters.AddRangeIfNotContains(ParamsNumberBy);
      smParameters.AddRangeIfNotContains(ParamsSubNumberBy);
      smParameters.AddRangeIfNotContains(ParamsSortBy);

      return smParameters;
    }

    /// <summary>
    /// Function and structural usage count as configurable only when they carry a non-blank
    /// DisplayNamePostfix; every other parameter, including structural material type, counts when
    /// Enums has an entry under its ID.
    /// </summary>
    public bool IsConfigurableParameter(SMParameter param)
    {
      if (param.ID() == PredefinedParameters.ParameterFunction.ID() ||
          param.ID() == PredefinedParameters.ParameterStructuralUsage.ID())
      {
        return !string.IsNullOrWhiteSpace(param.DisplayNamePostfix);
      }
      else
      {
        return Enums.ContainsKey(param.ID());
      }
    }

    /// <summary>
    /// Structural numbering types add material type and usage, wall numbering adds function, and
    /// architectural or structural columns add instance length; the family, type, id, host and
    /// space entries are added in every case.
    /// </summary>
    public SMParameters GetBuildInParameters()
    {
      SMParameters result = new SMParameters();

      if (NumberingType == SMNumberingType.StructuralSubnumberingAndMarking
          || NumberingType == SMNumberingType.StructuralMarking)
      {
        result.Add(PredefinedParameters.ParameterStructuralMaterialType);
        result.Add(PredefinedParameters.ParameterStructuralUsage);
      }

      if (NumberingType == SMNumberingType.WallSubnumberingAndMarking)
      {
        result.Add(PredefinedParameters.ParameterFunction);
      }

      result.Add(PredefinedParameters.ParameterFamilyName);
      result.Add(PredefinedParameters.ParameterTypeName);
      result.Add(PredefinedParameters.ParameterElementId);
      result.Add(PredefinedParameters.ParameterElementUniqueId);

      result.Add(PredefinedParameters.ParameterHostFamilyName);
      result.Add(PredefinedParameters.ParameterHostTypeName);
      result.Add(PredefinedParameters.ParameterHostMark);
      result.Add(PredefinedParameters.ParameterHostOffset);
      result.Add(PredefinedParameters.ParameterHostElementId);

      result.Add(PredefinedParameters.ParameterSpaceName);
      result.Add(PredefinedParameters.ParameterSpaceNumber);
      result.Add(PredefinedParameters.ParameterSpaceZoneName);

      // CategoryId is -1 when no category was given, which matches neither column category.
      if (CategoryId == (long)BuiltInCategory.OST_Columns || CategoryId == (long)BuiltInCategory.OST_StructuralColumns)
      {
        result.Add(PredefinedParameters.ParameterInstanceLenght);
      }

      return result;
    }

    #region Settings configuration model curves

    /// <summary>
    /// Prompts the user to pick a model curve and returns it. Returns null when the pick is not a
    /// ModelCurve or when anything throws, including when SetData has not supplied a document.
    /// </summary>
    public Element GetElementFromRvt()
    {
      try
      {
        SelectionUtils.ClearSelection(_docH.ActiveUiDocument);

        // The curves already in SortCurves are preselected so the user sees them while picking;
        // entries without a curve element are skipped.
        if (SortCurves != null)
        {
          List<ElementId> modelCurves = new List<ElementId>();

          foreach (var sortCurvesData in SortCurves)
          {
            if (sortCurvesData != null && sortCurvesData.CurveElement != null)
            {
              modelCurves.Add(sortCurvesData.CurveElement.Id);
            }
          }

          SelectionUtils.SelectElements(_docH.ActiveUiDocument, modelCurves, false);
        }

        // Regenerates and refreshes the active view so the new selection shows before the prompt.
        DocumentRefreshUtils.RegenerateWithRefreshActiveView(_docH.ActiveUiDocument);
        Element element = SelectionUtils.PromptUserToSelectInModel(_docH.ActiveUiDocument,
          ObjectType.Element, new SMModelCurvesFilter(this), Localization.GetString("messageSelectModelCurveMany"), false);

        if (element != null && element is ModelCurve)
        {
          return element;
        }
      }
      catch (Exception)
      {
      }
      return null;
    }

    /// <summary>
    /// Must be called before the document-dependent methods. A Toleration at or below 10 mm, such
    /// as an unset 0, is raised to the API value of 10 mm.
    /// </summary>
    public void SetData(DocumentContainer docH)
    {
      _docH = docH;
      double minToleration = UnitsToApiConversionExtensionMethods.DUT_MILLIMETERS_ToApi(10);

      if (Toleration <= minToleration)
      {
        Toleration = minToleration;
      }
    }

    /// <summary>
    /// Searches the elements of every sort curve for the one whose ElementUID equals the element's
    /// UniqueId. Returns its OrderingMark when forOrdering is true, otherwise its SMmark. Returns
    /// null when none matches or when SortCurves is null, since the LINQ call then throws and the
    /// exception is caught.
    /// </summary>
    public string GetPickSortCurvesDataMark(Element element, bool forOrdering)
    {
      try
      {
        ElementData result = SortCurves.SelectMany(item => item.Elements, (item, item1) => new { item, item1 })
          .Where(a => a.item1.ElementUID == element.UniqueId).Select(a => a.item1).FirstOrDefault();

        if (result != null)
        {
          return forOrdering ? result.OrderingMark : result.SMmark;
        }
      }
      catch (Exception)
      {
      }

      return null;
    }

    /// <summary>
    /// Returns the first sort-curve entry whose curve has the same UniqueId as modelCurve, or null
    /// when none matches or an exception is caught.
    /// </summary>
    public SortCurvesData GetPickSortCurvesDataItem(Element modelCurve)
    {
      try
      {
        SortCurvesData result =
          SortCurves.Where(item => item.CurveElement.UniqueId == modelCurve.UniqueId).FirstOrDefault();

        if (result != null)
        {
          return result;
        }
      }
      catch (Exception)
      {
      }

      return null;
    }

    /// <summary>
    /// Acts only when sort curves exist and exactly one parameter is given. It removes the rows
    /// where that parameter's column, named by its ID value, is null.
    /// </summary>
    public void CorrectTableData(ref DataTable table, SMParameters smParameters)
    {
      try
      {
        if (SortCurves != null && smParameters.Count == 1)
        {
          string filterExpression = "[" + smParameters[0].ID().Value + "] IS NULL";
          var dataView = new DataView(table, filterExpression, "", DataViewRowState.CurrentRows);
          int count = dataView.Count;
          // The count is read first because each deletion drops the row from the view, so row 0 is
          // always the next to delete; three null rows mean three deletions at index 0.
          for (int index = 0; index < count; index++)
          {
            dataView.Delete(0);
          }

          // Commits the deletions so the rows leave the table instead of staying marked as
          // deleted.
          table.AcceptChanges();
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Writes Toleration into the tolerance text box as a length string in the document's units.
    /// </summary>
    public void SetTolerationText(ref SMParameterCollector smParameterCollector)
    {
      try
      {
        smParameterCollector.tbTolerance.Text = MyUnit.ConvertLengthFromApiToVisibleStringValue(Toleration, _docH.Doc, true);
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Sets the level and radius check boxes as opposites from LevelToleranceCalc.
    /// </summary>
    public void SetLevelToleranceCalcChecked(ref SMParameterCollector smParameterCollector)
    {
      try
      {
        smParameterCollector.cbToleranceMethodLevel.Checked = LevelToleranceCalc;
        smParameterCollector.cbToleranceMethodRadius.Checked = !LevelToleranceCalc;
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Converts the text, read as a length in document units, into API units; if the conversion
    /// throws, Toleration keeps its previous value. No 10 mm minimum is applied here.
    /// </summary>
    public void SetToleration(System.Windows.Forms.TextBox ctrl)
    {
      try
      {
        Toleration = MyUnit.ConvertLengthToApiFromVisibleStringValue(ctrl.Text, _docH.Doc);
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Keeps the two check boxes as a pair with exactly one checked: checking one unchecks the
    /// other, and unchecking one checks the other. For example, unchecking the radius box sets
    /// LevelToleranceCalc to true and checks the level box. A control with any other name changes
    /// nothing.
    /// </summary>
    public void SetLevelToleranceCalc(System.Windows.Forms.CheckBox ctrl, ref SMParameterCollector smParameterCollector)
    {
      try
      {
        if (ctrl.Name == "cbToleranceMethodLevel" && ctrl.Checked)
        {
          LevelToleranceCalc = true;
          smParameterCollector.cbToleranceMethodRadius.Checked = false;
        }
        else if (ctrl.Name == "cbToleranceMethodRadius" && ctrl.Checked)
        {
          LevelToleranceCalc = false;
          smParameterCollector.cbToleranceMethodLevel.Checked = false;
        }
        else if (ctrl.Name == "cbToleranceMethodLevel" && !ctrl.Checked)
        {
          LevelToleranceCalc = false;
          smParameterCollector.cbToleranceMethodRadius.Checked = true;
        }
        else if (ctrl.Name == "cbToleranceMethodRadius" && !ctrl.Checked)
        {
          LevelToleranceCalc = true;
          smParameterCollector.cbToleranceMethodLevel.Checked = true;
        }
      }
      catch (Exception)
      {
      }
    }

    #endregion //Settings configuration model curves
    
    /// <summary>
    /// Must be set before AvailableParametersForSortBy runs for the model-lines entry to appear; it
    /// is not saved with the configuration.
    /// </summary>
    public void SetSortByLines(bool setSortByLines)
    {
      _setSortByLines = setSortByLines;
    }

    #endregion Methods
  }

  #endregion //SMConfig
}
