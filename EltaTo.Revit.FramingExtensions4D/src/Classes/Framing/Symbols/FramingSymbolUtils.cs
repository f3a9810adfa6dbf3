/*
 * Finds or produces a family type whose B and H match the required framing dimensions. It first
 * looks for a matching type in the same family, then creates a duplicate or loads a type from the
 * library folder. GetOrCreateFamilyType drives the flow. CreateNewType and LoadType show WPF
 * dialogs through ShowCreateNewTypeReport and ShowLoadMissingReport, and the answers set the
 * static ErrorMessageShown flags and Progress.WasTerminatedByUser. These flags are shared static
 * state: while ErrorMessageShownDisabledTypeCreation is true, later calls skip the creation and
 * loading steps. New type names come from FormatDefaultName for the wood tool and from
 * TypeNameGeneratorFactory otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using EltaTo.Revit.Extentions.Forms;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols.NameGeneration;
using EltaTo.Revit.FramingExtensions4D.Classes.Library;
using EltaTo.Revit.FramingExtensions4D.Classes.StartUp;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Utilities;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.MessageBoxWpfTemplates;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.InsertElements;
using EltaTo.ProgressBar;
using EltaTo.Wpf.Styles.Utilities;
using Brite.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols
{
  public static class FramingSymbolUtils
  {
    /// <summary>
    /// When true, GetOrCreateFamilyType skips its minimum-size check even if checkForMin is set.
    /// </summary>
    public static bool IsMetalFraming = false;
    /// <summary>
    /// Set after a dialog is answered with skip or cancel, or after a zero dimension is reported.
    /// While it is true, GetOrCreateFamilyType returns null for a size with no same-family match
    /// instead of creating or loading a type.
    /// </summary>
    public static bool ErrorMessageShownDisabledTypeCreation = false;
    public static bool _errorMessageShownDisabledTypeCreationAndContinue = false;

    /// <summary>
    /// After a stop, tells skip from cancel: true from the load dialog's Yes (skip this frame) or
    /// the create dialog's SkipFrameAndContinue, false from cancel or the zero-dimension warning.
    /// </summary>
    public static bool ErrorMessageShownDisabledTypeCreationAndContinue
    {
      get { return _errorMessageShownDisabledTypeCreationAndContinue; }
      set { _errorMessageShownDisabledTypeCreationAndContinue = value; }
    }

    /// <summary>
    /// When true, a same-family match must also have equal bf and tf values, and the missing-type
    /// message adds those values.
    /// </summary>
    public static bool CheckAdditionalParametersIfTypeCreationIsDisabled = false;
    private static MissingTypesCreateByDepthCache MissingTypesCache = new MissingTypesCreateByDepthCache();
    /// <summary>
    /// When non-null, each missing-type message starts with this element's family and type name and
    /// its mark, if the mark is not blank.
    /// </summary>
    public static Element CurrentFrameHost = null;
    
    public static void ClearCache()
    {
      MissingTypesCache = new MissingTypesCreateByDepthCache();
    }

    /// <summary>
    /// Returns fs when its own B and H already match. Otherwise it returns a same-family type with
    /// those values, then a created or loaded type, and otherwise null. Unless usePassedWidthHeight
    /// is set, width is replaced by fs's own B. layerD is replaced by fs's H only when
    /// usePassedHeight is also false, so by default the width comes from fs and the passed depth is
    /// kept. A null fs yields null.
    /// </summary>
    public static FamilySymbol GetOrCreateFamilyType(Document doc, FamilySymbol fs, double width, double layerD,
      bool usePassedWidthHeight = false, bool usePassedHeight = true, bool checkForMin = false)
    {
      FamilySymbol symbol = null;
      try
      {
        if (fs != null)
        {
          if (!usePassedWidthHeight)
          {
            width = FramingBeamUtils.GetB(fs);
            if (!usePassedHeight)
            {
              layerD = FramingBeamUtils.GetH(fs);
            }
          }

         var suitable = true;
          if (checkForMin && !FramingSymbolUtils.IsMetalFraming)
          {
            // Only with checkForMin on non-metal framing: both values must be above 0.0166667
            // internal units. If either is not, fs is returned unchanged and no search is made.
            suitable = width > 0.0166667 && layerD > 0.0166667;
          }

          if (suitable)
          {
            if (!IsDimensionsEqual(fs, width, layerD))
            {
              symbol = FindFamilySymbolInFamily(fs, width, layerD);
              // A type found in the same family skips everything below and is returned at the end.
              // The flag check stops repeated dialogs once the user has skipped or cancelled.
              if (symbol == null && !ErrorMessageShownDisabledTypeCreation)
              {
                // A zero width or depth cannot size a new type. The user is warned once, the run
                // is marked as terminated, and the original fs is returned rather than null.
                if (DoubleUtilities.IsZero(width) || DoubleUtilities.IsZero(layerD))
                {
                  if (!ErrorMessageShownDisabledTypeCreation)
                  {
                    MessageBoxUtilities.ShowMessage1(
                      string.Format(
                        "Can't create {0} type with 0 as one of its dimensions. Check to make sure that neither the layer thickness of the wall nor parameters of initial element {0} are equal to 0:",
                        fs.GetFamilyAndTypeName()) + Environment.NewLine + Environment.NewLine +
                      string.Format(Ac.Mui.Localization.GetString("ruleWidth") + " - {0}",
                        MyUnit.ConvertLengthFromApiToVisibleStringValue(width, doc)) + Environment.NewLine +
                      string.Format(Ac.Mui.Localization.GetString("ruleDepth") + " - {0}",
                        MyUnit.ConvertLengthFromApiToVisibleStringValue(layerD, doc)),
                      MessageBoxIcon.Warning, true);
                    FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation = true;
                    FramingSymbolUtils.ErrorMessageShownDisabledTypeCreationAndContinue = false;
                  }

                  Progress.WasTerminatedByUser = true;
                  return fs;
                }

                // With automatic creation on, a duplicate is made without asking. If that returns
                // null, loading is still tried outside the wood tool.
                if (GLOBAL_SETTINGS.AutomaticallyCreateNewTypes)
                {
                  var newType = CreateNewType(fs, width, layerD);
                  if (newType != null)
                  {
                    return newType;
                  }
                }
                
                // Library loading is offered only outside the wood tool. Its dialog may itself
                // create a type or set the stop flags, which then blocks the last step below.
                if (!GLOBAL_STATE.IsWoodTool())
                {
                  var loadedType = LoadType(doc, fs, width, layerD);
                  if (loadedType != null)
                  {
                    return loadedType;
                  }
                }

                // Last step, reached when the stop flag is still clear. For the wood tool, or with
                // automatic creation on, CreateNewType creates the type directly; otherwise it
                // asks the user first.
                if (!ErrorMessageShownDisabledTypeCreation)
                {
                  var createNewType = CreateNewType(fs, width, layerD);
                  if (createNewType != null)
                  {
                    return createNewType;
                  }
                }
              }
            }
            else
            {
              symbol = fs;
            }
          }
          else
          {
            symbol = fs;
          }
        }
      }
      catch { }

      return symbol;
    }

    /// <summary>
    /// Names the new type with GetTypeName. Outside the wood tool, with automatic creation off, it
    /// asks the user first; any answer other than CreateNewType sets the stop flags, marks the run
    /// terminated and returns null. Otherwise the type is duplicated inside a GlobalTransaction,
    /// which gives the public overload's SubTransaction an open transaction. If the name generator
    /// returned a nonzero d (only the metric generator does), the new type's "d" parameter is set
    /// to it before commit.
    /// </summary>
    private static FamilySymbol CreateNewType(FamilySymbol fs, double width, double layerD)
    {
      double finalTypeD;
      string typeName = GetTypeName(fs, layerD, width, out finalTypeD);

      bool createType = true;
      if (!GLOBAL_STATE.IsWoodTool() && !GLOBAL_SETTINGS.AutomaticallyCreateNewTypes)
      {
        string message;
        GetMissingTypeInfo(fs, width, layerD, out message, true);
        message += Environment.NewLine + Environment.NewLine + Ac.Mui.Localization.GetString("messageNewTypeCreationWarning") + Environment.NewLine +
                   Environment.NewLine + String.Format(Ac.Mui.Localization.GetString("messageNewTypeNamePreview"), typeName);
        var answer = ShowCreateNewTypeReport(message, typeName);
        if (answer != "CreateNewType")
        {
          createType = false;
          FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation = true;
          Progress.WasTerminatedByUser = true;
          // Only SkipFrameAndContinue sets the continue flag; No or any other result clears it.
          FramingSymbolUtils.ErrorMessageShownDisabledTypeCreationAndContinue = answer == "SkipFrameAndContinue";
        }
      }

      if (createType)
      {
        GlobalTransaction.StartTransaction();
        var newType = CreateNewType(fs, width, layerD, typeName);

        if (!DoubleUtilities.IsZero(finalTypeD))
        {
          newType.SetParameterValue("d", finalTypeD);
        }

        GlobalTransaction.CommitTransaction();
        return newType;
      }
      return null;
    }

    /// <summary>
    /// Asks the user to load a type named by GetTypeName, or loads it without asking when the
    /// library option is on, searching the Library subfolder of the main library location. The
    /// message is built with the load wording. Yes means skip this frame and continue. LoadType
    /// returns the loaded type, or calls CreateNewType when none was found. Any other answer,
    /// including No, counts as cancel. Skip and cancel both set the stop flag, mark the run
    /// terminated and return null.
    /// </summary>
    private static FamilySymbol LoadType(Document doc, FamilySymbol fs, double width, double layerD)
    {
      string message;
      GetMissingTypeInfo(fs, width, layerD, out message, false);
      string mainLibraryFilesLocation = Path.Combine(FramingStartupUtils.GetMainLibraryFilesLocation(), "Library");
      double typeD;
      string typeName = GetTypeName(fs, layerD, width, out typeD);

      message += Environment.NewLine + Environment.NewLine + string.Format(Ac.Mui.Localization.GetString("messageNewTypeNamePreview"), typeName);
      FamilySymbol type;
      string dialogResult = ShowLoadMissingReport(message, doc, fs.Family.Name, typeName,
        out type, mainLibraryFilesLocation);

      if (dialogResult == "Yes")
      {
        FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation = true;
        FramingSymbolUtils.ErrorMessageShownDisabledTypeCreationAndContinue = true;
        Progress.WasTerminatedByUser = true;
      }
      else if (dialogResult == "LoadType")
      {
        if (type != null)
        {
          return type;
        }
        else
        {
          return CreateNewType(fs, width, layerD);
        }
      }
      else
      {
        FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation = true;
        FramingSymbolUtils.ErrorMessageShownDisabledTypeCreationAndContinue = false;
        Progress.WasTerminatedByUser = true;
      }

      return null;
    }

    /// <summary>
    /// Builds the user message: the frame host name and mark when a host is set, a localized
    /// can't-find line with the family name and depth, and then either a bf/tf line or a closing
    /// period. The depth is heigth in display units, or empty if conversion fails. isCreateType
    /// picks the create wording. The returned MissingData holds width and height, and holds bf and
    /// tf only when the additional-parameter check is on.
    /// </summary>
    private static MissingTypesCreateByDepthCache.MissingData GetMissingTypeInfo(FamilySymbol fs, double width, double heigth, out string message, bool isCreateType)
    {
      MissingTypesCreateByDepthCache.MissingData data = new MissingTypesCreateByDepthCache.MissingData(width, heigth, 0, 0);
      string depth = "";
      try
      {
         depth = MyUnit.ConvertLengthFromApiToVisibleStringValue(heigth, fs.Document);
      }
      catch { }
      message = "";
      if (FramingSymbolUtils.CurrentFrameHost != null)
      {
        message += "Frame Host: " + FramingSymbolUtils.CurrentFrameHost.GetFamilyAndTypeName(false);
        string mark = FramingSymbolUtils.CurrentFrameHost.GetMark();
        if (!string.IsNullOrWhiteSpace(mark))
        {
          message += "\nMark: " + mark;
        }

        message += "\n\n";
      }
      if (isCreateType)
      {
        message += string.Format(Ac.Mui.Localization.GetString("messageWallPlusCantFindTypeWithParametersCreate"), fs.Family.Name, depth);
      }
      else
      {
        message += string.Format(Ac.Mui.Localization.GetString("messageWallPlusCantFindTypeWithParameters"), fs.Family.Name, depth);
      }

      if (FramingSymbolUtils.CheckAdditionalParametersIfTypeCreationIsDisabled)
      {
        double bf = FramingBeamUtils.GetBf(fs);
        double tf = FramingBeamUtils.GetTF(fs);
        data.Bf = bf;
        data.Tf = tf;
        string stringBF = "";
        try
        {
          stringBF = MyUnit.ConvertLengthFromApiToVisibleStringValue(bf, fs.Document);
        }
        catch { }
        string stringTF = "";
        try
        {
          stringTF = MyUnit.ConvertLengthFromApiToVisibleStringValue(tf, fs.Document);
        }
        catch { }
        string additionalString = string.Format(Ac.Mui.Localization.GetString("messageWallPlusCantFindTypeWithParametersSecond"), depth, stringBF, stringTF);
        message += "\n" + additionalString;
      }
      else
      {
        message += ".";
      }

      return data;
    }

    /// <summary>
    /// For the wood tool, FormatDefaultName gets height as its width and layerD as its height, and
    /// d stays 0. Callers pass their width into height. Otherwise the factory's generator names the
    /// type from layerD and may set a nonzero d.
    /// </summary>
    private static string GetTypeName(FamilySymbol fs, double layerD, double height,  out double d)
    {
      d = 0;
      if (GLOBAL_STATE.IsWoodTool())
      {
        return FormatDefaultName(fs, height, layerD);
      }

      return TypeNameGeneratorFactory.Create().Generate(fs, layerD, out d);
    }

    private static string ShowLoadMissingReport(string message, Document doc, string familyName, string typeName, out FamilySymbol loadedType, string mainLibraryFilesLocation)
    {
      loadedType = null;

      // Starts as Yes, so an exception before the dialog answers is treated as skip this frame.
      string res = "Yes";
      try
      {
        bool progressLayerWasShown = false;
        // With the automatic-load setting on, no dialog is shown and the answer is LoadType.
        if (!GLOBAL_SETTINGS.AutomaticallyLoadTypesByNameFromLibrary)
        {
          var data = new SmartAssembliesMessageData
          {
            Zero = message,
            Tag = "Normal",
            TextColor = EltaTo.Wpf.Styles.Utilities.ColorUtils.SolidColorBrushFromColor(System.Windows.Media.Colors.Red)
          };
          // The progress layer is hidden so the dialog is not covered, and it is shown again below
          // only if it was hidden here.
          if (Progress.IsShown)
          {
            progressLayerWasShown = true;
            Progress.Hide(false);
          }

          var config = new MessageBoxExInfo
          {
            Text = "a",
            Title = ConfigAppDomain.GetComponentDisplayName(),
            Icon = MessageBoxExIcons.Information,
            UseOptionCheck = true,
            OptionCheckValue = false,
            OptionCheckText = Ac.Mui.Localization.GetString("globalCaptionAutomaticalyLoadStandartProfileTypesNextTime")
          };
          config.Buttons = new List<MessageBoxExButton>
          {
            new MessageBoxExButton("LoadType",
              Ac.Mui.Localization.GetString("globalCaptionLoadTypesFromLibrarySearch")),
            new MessageBoxExButton("Yes",
              Ac.Mui.Localization.GetString("globalCaptionSkipThisFrame")),
            new MessageBoxExButton("No", Ac.Mui.Localization.GetString("buttonCancel"))
          };
          res = MessageBoxExWPF.Show(config, data);

          // Ticking the option box turns on automatic loading both in GLOBAL_SETTINGS and in the
          // persisted ToolSettings, so later misses load without asking.
          if (config.OptionCheckValue.Value)
          {
            var toolSettings = ToolSettings.GetConfig();
            toolSettings.AutomaticallyLoadTypesByNameFromLibrary = true;
            GLOBAL_SETTINGS.AutomaticallyLoadTypesByNameFromLibrary = true;
            toolSettings.Persist();
          }
        }
        else
        {
          res = "LoadType";
        }

        if (res == "LoadType")
        {
          try
          {
            RfaFilesInMainLibraryDirectory library = new RfaFilesInMainLibraryDirectory(mainLibraryFilesLocation);
            // loadedType stays null when the family or type name is not found or the lookup
            // throws; LoadType then falls back to creating a type.
            loadedType = library.LoadTypeByNameInTxtFile(doc, familyName, typeName);
          }
          catch { }
        }

        if (progressLayerWasShown)
        {
          Progress.Show(false, false);
        }


      }
      catch { }

      return res;
    }

    /// <summary>
    /// Starts as No, so an exception counts as cancel. Returns the id of the pressed button:
    /// CreateNewType, SkipFrameAndContinue or No. Ticking the option sets
    /// ToolSettings.AllowToCreateNewTypes and GLOBAL_SETTINGS.AutomaticallyCreateNewTypes, so later
    /// calls create types without asking. The progress layer is hidden and restored in the same way
    /// as for the load dialog.
    /// </summary>
    private static string ShowCreateNewTypeReport(string message, string typeName)
    {
      string res = "No";
      try
      {
        var data = new SmartAssembliesMessageData
        {
          Zero = message,
          Tag = "Normal",
          TextColor = EltaTo.Wpf.Styles.Utilities.ColorUtils.SolidColorBrushFromColor(System.Windows.Media.Colors.Red)
        };
        bool progressLayerWasShown = false;
        if (Progress.IsShown)
        {
          progressLayerWasShown = true;
          Progress.Hide(false);
        }

        var config = new MessageBoxExInfo
        {
          Text = "a",
          Title = ConfigAppDomain.GetComponentDisplayName(),
          Icon = MessageBoxExIcons.Information,
          UseOptionCheck = true,
          OptionCheckValue = false,
          OptionCheckText = Ac.Mui.Localization.GetString("globalCaptionAutomaticalyCreateNewTypesNextTime")
        };
        config.Buttons = new List<MessageBoxExButton>
        {
          new MessageBoxExButton("CreateNewType",
            Ac.Mui.Localization.GetString("globalCaptionCreateNewType")),
          new MessageBoxExButton("SkipFrameAndContinue",
            Ac.Mui.Localization.GetString("globalCaptionSkipThisFrame")),
          new MessageBoxExButton("No", Ac.Mui.Localization.GetString("buttonCancel"))
        };
        res = MessageBoxExWPF.Show(config, data);

        if (config.OptionCheckValue.Value)
        {
          var toolSettings = ToolSettings.GetConfig();
          toolSettings.AllowToCreateNewTypes = true;
          GLOBAL_SETTINGS.AutomaticallyCreateNewTypes = true;
          toolSettings.Persist();
        }

        if (progressLayerWasShown)
        {
          Progress.Show(false, false);
        }
      }
      catch { }

      return res;
    }

    /// <summary>
    /// Goes through all types of initialFs's family, including initialFs, in the order Symbols()
    /// yields them. Returns the first type whose B and H equal the required values by
    /// DoubleUtilities.IsDoublesEqual. With the additional-parameter check on, a candidate must
    /// also match initialFs's bf and tf; a mismatch is skipped and the search goes on. Returns null
    /// if nothing matches or on an exception.
    /// </summary>
    public static FamilySymbol FindFamilySymbolInFamily(FamilySymbol initialFs, double requiredWidthApi,
      double requiredHeightApi)
    {
      FamilySymbol result = null;

      try
      {
        double bfFs = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(initialFs, "bf");
        double tfFs = FramingBeamUtils.GetTF(initialFs);
        Family wallFamily = initialFs.Family;
          
        foreach (FamilySymbol fs in wallFamily.Symbols())
        {
          double width = FramingBeamUtils.GetB(fs);
          double height = FramingBeamUtils.GetH(fs);

          if (DoubleUtilities.IsDoublesEqual(requiredWidthApi, width) &&
              DoubleUtilities.IsDoublesEqual(requiredHeightApi, height))
          {
            if (CheckAdditionalParametersIfTypeCreationIsDisabled)
            {
              double bf = FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(fs, "bf");
              double tf = FramingBeamUtils.GetTF(fs);
              if (!DoubleUtilities.IsDoublesEqual(bf, bfFs) || !DoubleUtilities.IsDoublesEqual(tf, tfFs))
              { 
                continue;
              }

              result = fs;
              break;
            }
          
            result = fs;
            break;
          }
        }
      }
      catch { }

      return result;
    }

    /// <summary>
    /// True only when fs's own B and H both equal the required values. A failed read returns false,
    /// which sends GetOrCreateFamilyType on to the family search.
    /// </summary>
    private static bool IsDimensionsEqual(FamilySymbol fs, double requiredWidthApi, double requiredHeightApi)
    {
      try
      {
        double width = FramingBeamUtils.GetB(fs);
        double height = FramingBeamUtils.GetH(fs);

        if (DoubleUtilities.IsDoublesEqual(requiredWidthApi, width) &&
            DoubleUtilities.IsDoublesEqual(requiredHeightApi, height))
        {
          return true;
        }
      }
      catch { }

      return false;
    }

    /// <summary>
    /// Duplicates fs under newTypeName, or under FormatDefaultName's result if the name is blank,
    /// then sets B to widthApi and H to layerD. A name the family rejects gets " 1", " 2" and so
    /// on; for example, with "X" and "X 1" both rejected, the result is "X 2". The duplicate is
    /// made in a SubTransaction on fs's document, so a transaction must already be open there.
    /// Returns null for a null fs or a failed duplicate.
    /// </summary>
    public static FamilySymbol CreateNewType(FamilySymbol fs, double widthApi, double layerD, string newTypeName = "")
    {
      FamilySymbol result = null;

      try
      {
        if (fs != null)
        {
          SubTransaction transaction = new SubTransaction(fs.Document);
          transaction.Start();
          if (string.IsNullOrWhiteSpace(newTypeName))
          {
            newTypeName = FormatDefaultName(fs, widthApi, layerD);
          }
         
          if (FamilySymbolUtilities.IsFamilyTypeNameValid(newTypeName, fs.Family))
          {
            result = (FamilySymbol) fs.Duplicate(newTypeName);
          }
          else
          {
            int n = 1;

            string candidateName = newTypeName;
            candidateName += " " + n;

            while (!FamilySymbolUtilities.IsFamilyTypeNameValid(candidateName, fs.Family))
            {
              candidateName = newTypeName;
              n++;
              candidateName += " " + n;
            }

            result = (FamilySymbol) fs.Duplicate(candidateName);
          }

          // A failed commit is ignored, and the size setters still run on the duplicate.
          try
          {
            transaction.Commit();
          }
          catch
          {
          }

          // B and H are set after the subtransaction ends. If setting them throws, the duplicate
          // is still returned.
          FramingBeamUtils.SetB(result, widthApi);
          FramingBeamUtils.SetH(result, layerD);
        }
      }
      catch { }

      return result;
    }

    /// <summary>
    /// Builds pre + B + "x" + H + post. The sizes are in millimetres or decimal inches as rounded
    /// by MyUnit, and pre and post come from fs's name through
    /// CategoryBrowserController.GetPreAndPost. Decimal commas are replaced by dots so the name
    /// does not depend on the culture. A name the family rejects gets the same numeric suffix
    /// scheme as CreateNewType.
    /// </summary>
    private static string FormatDefaultName(FamilySymbol fs, double widthApi, double heightApi)
    {
      double DUT_B = MyUnit.ConvertToLengthToMillimetersOrDecimalInchesFromApiWithRounding(widthApi, fs.Document, true, false);
      double DUT_H = MyUnit.ConvertToLengthToMillimetersOrDecimalInchesFromApiWithRounding(heightApi, fs.Document, true, false);

      // Metric documents with a type name starting "LMBR" add 0.5 to B, and add 0.5 to H when H is
      // 6.0 or less, otherwise 0.75. For example, B 38 and H 8 become "38.5x8.75".
      if (fs.Document.DisplayUnitSystem == DisplayUnit.METRIC && fs.Name.StartsWith("LMBR"))
      {
        DUT_B += 0.5;

        if (DUT_H <= 6.0)
        {
          DUT_H += 0.5;
        }
        else
        {
          DUT_H += 0.75;
        }
      }

      string bfVal = DUT_B.ToString().Replace(",", ".");
      string hVal = DUT_H.ToString().Replace(",", ".");

      string pre;
      string post;
      CategoryBrowserController.GetPreAndPost(fs.Name, out pre, out post);

      string typeName = pre + bfVal + "x" + hVal + post;
      if (!FamilySymbolUtilities.IsFamilyTypeNameValid(typeName, fs.Family))
      {
        int n = 1;
        string candidateName = typeName;
        candidateName += " " + n;

        while (!FamilySymbolUtilities.IsFamilyTypeNameValid(candidateName, fs.Family))
        {
          candidateName = typeName;
          n++;
          candidateName += " " + n;
        }

        typeName = candidateName;
      }

      return typeName;
    }
  }
}
