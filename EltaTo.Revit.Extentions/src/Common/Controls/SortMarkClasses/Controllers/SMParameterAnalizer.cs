/*
 * Builds the list of parameters a sort-mark dialog can offer for a set of Revit elements.
 * CollectParameters starts from the config's built-in parameters and adds instance and type
 * parameters, taken from the given lists or read from a reduced set of representative elements
 * chosen by GetElementsWithUniqueObjectTypes. It then checks the predefined parameters against
 * sample elements, adds room, structural material, part host and rebar feet/inches entries, and
 * returns the merged SMParameters. The predefined SMParameter objects from the config are changed
 * in place (Exists, DisplayName, ValueProvider), so callers see those changes on the config as
 * well.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using EltaTo.BimCore.Services.ElementPropertiesProviders;
using EltaTo.BimCore.Services.Parameters;

using EltaTo.CollectionExtensions;

using EltaTo.ElementUtils;
using EltaTo.ElementUtils.ExtensionMethods;

using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

using EltaTo.Revit.UnitUtilities.HelperUtilities;

using Ac.Mui;

using System;

using System.Collections.Generic;

using System.Linq;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
  public class SMParameterAnalizer
  {
    #region Element element distinction

    /// <summary>
    /// Picks one representative element per family-name-and-category id, plus an extra element for
    /// each new rebar shape. Example: three rebars with the same id and shapes A, A, B give the
    /// first (new id), skip the second (id and shape seen) and take the third (new shape B).
    /// Non-rebar elements and rebars without a shape are filtered by id only. Input order decides
    /// which element represents each id.
    /// </summary>
    public static List<Element> GetElementsWithUniqueObjectTypes(List<Element> elements)
    {
      var ret = new List<Element>();
      var uniqueFamilies = new HashSet<string>();
      // Shapes seen so far, so a rebar with a known id is still kept when its shape is new.
      var rebarShapes = new ElementSet();

      foreach (var element in elements)
      {
        var id = element.GetElementUniqueSpecificIdByFamilyNameAndCategory();

        if (element is Rebar rebar)
        {
          var rebarShape = rebar.GetRebarShape();

          if (rebarShape != null)
          {
            if (!uniqueFamilies.Contains(id))
            {
              ret.Add(element);

              uniqueFamilies.Add(id);

              if (!rebarShapes.Contains(rebarShape))
              {
                rebarShapes.Insert(rebarShape);
              }
            }
            else
            {
              if (!rebarShapes.Contains(rebarShape))
              {
                ret.Add(element);

                rebarShapes.Insert(rebarShape);
              }
            }
          }
          else
          {
            if (!uniqueFamilies.Contains(id))
            {
              ret.Add(element);

              uniqueFamilies.Add(id);
            }
          }
        }
        else
        {
          if (!uniqueFamilies.Contains(id))
          {
            ret.Add(element);

            uniqueFamilies.Add(id);
          }
        }
      }

      // Appends the first element in an assembly and the first in a group without checking whether
      // they are already in the result, so one element can appear twice. Any exception from these
      // lookups is swallowed and the result built so far is returned.
      try
      {
        var elementInAssembly = elements.FirstOrDefault(x => x.AssemblyInstanceId != ElementId.InvalidElementId);

        if (elementInAssembly!=null)
        {
          ret.Add(elementInAssembly);
        }

        var elementInGroup = elements.FirstOrDefault(x => x.GetGroupID() != ElementId.InvalidElementId);

        if (elementInGroup != null)
        {
          ret.Add(elementInGroup);
        }
      }
      catch
      {

      }


      return ret;
    }

    #endregion

    /// <summary>
    /// Merges parameters from several sources into one SMParameters. AddIfNotContains and
    /// AddRangeIfNotContains keep the first entry of each match, so the order of steps sets which
    /// copy wins. When instanceParameters or typeParameters are supplied, they replace the scan of
    /// elements for that kind. When distinctElements is given, it replaces the call to
    /// GetElementsWithUniqueObjectTypes.
    /// </summary>
    public static SMParameters CollectParameters(SMConfig config,
      List<Element> elements,
      List<Element> distinctElements = null,
      List<Parameter> instanceParameters = null,
      List<Parameter> typeParameters = null)
    {
      // Localized prefixes are read once and passed down, so every display name built below uses
      // the same strings, for example "Instance: Comments" or "Type Shared: Weight" with the
      // English defaults.
      var prefixInstance = Localization.GetString("SortMark_ParameterPrefix_Instance", "Instance");
      var prefixType = Localization.GetString("SortMark_ParameterPrefix_Type", "Type");
      var prefixFamily = Localization.GetString("SortMark_ParameterPrefix_Family", "Family");
      var prefixHost = Localization.GetString("SortMark_ParameterPrefix_Host", "Host");
      var prefixSpace = Localization.GetString("SortMark_ParameterPrefix_Space", "Space");
      var prefixInstanceShared = Localization.GetString("SortMark_ParameterPrefix_InstanceShared", "Instance Shared");
      var prefixTypeShared = Localization.GetString("SortMark_ParameterPrefix_TypeShared", "Type Shared");

      var buildInParams = config.GetBuildInParameters();

      // Holds only the sort mark parameter so that it gets the same existence check and naming as
      // the built-in ones without being added to the result.
      var predefinedBuildInParamsWithoutFormat = new SMParameters();

      predefinedBuildInParamsWithoutFormat.Add(config.PredefinedParameters.ParameterSortMark);

      var retVal = new SMParameters();

      retVal.AddRangeIfNotContains(buildInParams);

      if (instanceParameters.IsNotEmpty())
      {
        // RemoveAll changes the caller's own list: type mark parameters are dropped there before
        // conversion.
        instanceParameters.RemoveAll(x => ParameterIsAlreadyInListAsSortMarkParameter(x));

        retVal.AddRangeIfNotContains(CollectElementPublicParameters(instanceParameters,
          SMParameter.ParameterSource.Instance,
          prefixInstance,
          prefixType,
          prefixFamily,
          prefixHost,
          prefixSpace,
          prefixInstanceShared,
          prefixTypeShared));
      }

      if (typeParameters.IsNotEmpty())
      {
        retVal.AddRangeIfNotContains(CollectElementPublicParameters(typeParameters,
          SMParameter.ParameterSource.Type,
          prefixInstance,
          prefixType,
          prefixFamily,
          prefixHost,
          prefixSpace,
          prefixInstanceShared,
          prefixTypeShared));
      }


      // The representative elements feed both the element scan below and the sample elements used
      // by the predefined checks.
      var elementsToCheck = distinctElements ?? GetElementsWithUniqueObjectTypes(elements);

      // Each element is scanned only for the kinds of parameters the caller did not supply; type
      // parameters come from the element's type, and elements without one add nothing for that
      // kind.
      if (instanceParameters.IsEmpty() || typeParameters.IsEmpty())
      {
        foreach (var element in elementsToCheck)
        {
          if (instanceParameters.IsEmpty())
          {
            retVal.AddRangeIfNotContains(CollectElementPublicParameters(element,
              SMParameter.ParameterSource.Instance,
              prefixInstance,
              prefixType,
              prefixFamily,
              prefixHost,
              prefixSpace,
              prefixInstanceShared,
              prefixTypeShared));
          }

          if (typeParameters.IsEmpty())
          {
            var type = element.GetObjectTypeAsElement();

            if (type != null)
            {
              retVal.AddRangeIfNotContains(CollectElementPublicParameters(type,
                SMParameter.ParameterSource.Type,
                prefixInstance,
                prefixType,
                prefixFamily,
                prefixHost,
                prefixSpace,
                prefixInstanceShared,
                prefixTypeShared));
            }
          }
        }
      }

      // Sample elements whose Instance, Type, Family, Host, HostType and Space members are matched
      // against each predefined parameter's source in CollectCheckPredefinedParams.
      var checkElements = SortMarkParameterCheckElements.CreateByElements(elementsToCheck);

      // The built-in objects were already added at the start, so marking them here also changes
      // the entries in retVal; this must run before RemoveNotExisting below.
      CollectCheckPredefinedParams(checkElements,
        buildInParams,
        prefixInstance, prefixType, prefixFamily, prefixHost, prefixSpace);

      CollectCheckPredefinedParams(checkElements,
        predefinedBuildInParamsWithoutFormat,
        prefixInstance, prefixType, prefixFamily, prefixHost, prefixSpace);


      // Room entries are marked as existing without any check, so they are always offered.
      config.PredefinedParameters.ParameterRoomNumber.Exists = true;
      retVal.AddIfNotContains(config.PredefinedParameters.ParameterRoomNumber);

      config.PredefinedParameters.ParameterRoomName.Exists = true;
      retVal.AddIfNotContains(config.PredefinedParameters.ParameterRoomName);

      config.PredefinedParameters.ParameterRoomId.Exists = true;
      retVal.AddIfNotContains(config.PredefinedParameters.ParameterRoomId);

      // From-room and to-room entries are offered only when at least one element is a
      // FamilyInstance.
      if (elements.Any(x => x is FamilyInstance))
      {
        config.PredefinedParameters.ParameterFromRoomNumber.Exists = true;
        retVal.AddIfNotContains(config.PredefinedParameters.ParameterFromRoomNumber);

        config.PredefinedParameters.ParameterFromRoomName.Exists = true;
        retVal.AddIfNotContains(config.PredefinedParameters.ParameterFromRoomName);

        config.PredefinedParameters.ParameterToRoomNumber.Exists = true;
        retVal.AddIfNotContains(config.PredefinedParameters.ParameterToRoomNumber);

        config.PredefinedParameters.ParameterToRoomName.Exists = true;
        retVal.AddIfNotContains(config.PredefinedParameters.ParameterToRoomName);
      }

      retVal.RemoveNotExisting();

      // All returns true on an empty list, so with no elements the structural material entry is
      // still considered.
      if (elements != null)
      {
        if (elements.All(x => x is FamilyInstance))
        {
          var param = retVal.Find(x => x.Source == SMParameter.ParameterSource.Family
                                       && x.Type == SMParameter.ParameterType.BuildInParameter
                                       && x.InternalName == BuiltInParameter.STRUCTURAL_MATERIAL_TYPE.ToString());

          // When no family built-in structural material type was collected, the config's
          // predefined one is used instead, with a provider that reads the value from family
          // instances and "*" added after its name to set it apart.
          if (param == null)
          {
            param = config.PredefinedParameters.ParameterStructuralMaterialType;

            if (param != null)
            {
              param.Exists = false;

              param.ValueProvider = new FamilyInstanceStructuralMaterialTypeValueProvider();

              param.DisplayNamePostfix = "*";
              param.DisplayName =
                $"{Localization.GetString("SortMark_ParameterPrefix_Family", "Family")}: {LabelUtils.GetLabelFor(BuiltInParameter.STRUCTURAL_MATERIAL_TYPE)}";

              // This entry is added after the RemoveNotExisting call, so that filter never sees it
              // even though Exists is false.
              retVal.Add(param);
            }
          }
        }
      }

      // For parts, a host-type entry for this built-in parameter is added once, unless a Host
      // built-in entry with the same internal name is already present. It is stored as an integer
      // and shown as a string.
      if (config.CategoryId == (long)BuiltInCategory.OST_Parts)
      {
        var result = retVal.Any(x => x.Source == SMParameter.ParameterSource.Host
                            && x.Type == SMParameter.ParameterType.BuildInParameter
                            && x.InternalName == ((BuiltInParameter)(-1001006)).ToString());

        if (!result)
        {
          var hlpLengthAsInt = new SMParameter(
            SpecTypeId.Custom,
            SMParameter.ParameterType.BuildInParameter,
            SMParameter.ParameterSource.HostType,
            SMParameter.ParameterStorageType.Integer,
            SMParameter.ParameterStorageType.String,
            ((BuiltInParameter)(-1001006)).ToString(),
            $"{prefixInstance}: {prefixHost} - {LabelUtils.GetLabelFor((BuiltInParameter)(-1001006))}",
            true
          );

          retVal.Add(hlpLengthAsInt);
        }
      }

      // The document comes from the first element, so with an empty list no rebar length entries
      // are added.
      var doc = elements.FirstOrDefault()?.Document;

      if (doc != null)
      {
        // One reader of the rebar length built-in parameter, shared by the feet and inches
        // providers below.
        var lengthAsDouble = new ParameterByBuiltInProvider(BuiltInParameter.REBAR_ELEM_LENGTH);

        if (config.CategoryId == (long)BuiltInCategory.OST_Rebar)
        {
          // Rounding accuracy passed to both converters so that the feet and inches parts are
          // rounded the same way.
          const double accurancy = 0.083333333333328;

          // The feet entry is identified by the built-in name with a "Feet" suffix and the
          // Instance and Calculated kind, so a matching entry already present is not duplicated.
          var feetExists = retVal.Any(x => x.Source == SMParameter.ParameterSource.Instance
                               && x.Type == SMParameter.ParameterType.Calculated
                               && x.InternalName == $"{BuiltInParameter.REBAR_ELEM_LENGTH}Feet");

          if (!feetExists)
          {
            var hlpLengthFeet = new SMParameter(
              SpecTypeId.Custom,
              SMParameter.ParameterType.Calculated,
              SMParameter.ParameterSource.Instance,
              SMParameter.ParameterStorageType.Double,
              SMParameter.ParameterStorageType.String,
              $"{BuiltInParameter.REBAR_ELEM_LENGTH}Feet",
              $"{prefixInstance}: {LabelUtils.GetLabelFor(BuiltInParameter.REBAR_ELEM_LENGTH)} {Localization.GetString("globalConstantFeet")}",
              true
            );

            // Formats the length as imperial feet and fractional inches, rounded to the nearest
            // step, then keeps only the feet part of that text.
            hlpLengthFeet.ValueProvider =
              new DoubleValueAsVisibleString(lengthAsDouble,
                doc,
                SpecTypeId.Length,
                UnitSystem.Imperial,
                UnitTypeId.FeetFractionalInches,
                RoundingMethod.Nearest,
                accurancy,
                x => x.GetFeetsPartFromFeetFractionalInches());

            // Removes the feet and inch marks before the value is read as a number, and the modify
            // option lets the mark contain letters as well as digits.
            hlpLengthFeet.ValueToIntConverter = x => x.RemoveInchFeetSymbol();

            hlpLengthFeet.ModifyOption = SMParameter.ParameterModificationOption.EnableLettersAndDigits;

            retVal.Add(hlpLengthFeet);
          }

          // Same lookup as for feet, with the "Inches" suffix.
          var inchesExists = retVal.Any(x => x.Source == SMParameter.ParameterSource.Instance
                               && x.Type == SMParameter.ParameterType.Calculated
                               && x.InternalName == $"{BuiltInParameter.REBAR_ELEM_LENGTH}Inches");

          if (!inchesExists)
          {
            var hlpLengthInches = new SMParameter(
              SpecTypeId.Custom,
              SMParameter.ParameterType.Calculated,
              SMParameter.ParameterSource.Instance,
              SMParameter.ParameterStorageType.Double,
              SMParameter.ParameterStorageType.String,
              $"{BuiltInParameter.REBAR_ELEM_LENGTH}Inches",
              $"{prefixInstance}: {LabelUtils.GetLabelFor(BuiltInParameter.REBAR_ELEM_LENGTH)} {Localization.GetString("globalConstantInches")}",
              true
            );

            // Same formatting as the feet entry, keeping only the inches part, so both parts come
            // from one rounded value.
            hlpLengthInches.ValueProvider =
              new DoubleValueAsVisibleString(lengthAsDouble,
                doc,
                SpecTypeId.Length,
                UnitSystem.Imperial,
                UnitTypeId.FeetFractionalInches,
                RoundingMethod.Nearest,
                accurancy,
                x => x.GetInchesPartFromFeetFractionalInches());

            hlpLengthInches.ValueToIntConverter = x => x.RemoveInchFeetSymbol();

            hlpLengthInches.ModifyOption = SMParameter.ParameterModificationOption.EnableLettersAndDigits;

            retVal.Add(hlpLengthInches);
          }
        }
      }

      return retVal;
    }

    /// <summary>
    /// True only for the type mark built-in parameter. CollectParameters uses it to drop that
    /// parameter from a caller's instance list.
    /// </summary>
    private static bool ParameterIsAlreadyInListAsSortMarkParameter(Parameter parameter)
    {
      var builtInParam = parameter.GetBuiltInParameter();

      return builtInParam == BuiltInParameter.ALL_MODEL_TYPE_MARK;
    }

    #region Collect element parameters

    /// <summary>
    /// Turns the element's parameter set into a list and delegates to the list overload, so both
    /// paths filter and name parameters the same way.
    /// </summary>
    private static SMParameters CollectElementPublicParameters(Element element,
      SMParameter.ParameterSource source,
      string prefixInstance,
      string prefixType,
      string prefixFamily,
      string prefixHost,
      string prefixSpace,
      string prefixInstanceShared,
      string prefixTypeShared)
    {
      var parameters = element.Parameters.Cast<Parameter>().ToList();

      return CollectElementPublicParameters(parameters,
        source,
        prefixInstance,
        prefixType,
        prefixFamily,
        prefixHost,
        prefixSpace,
        prefixInstanceShared,
        prefixTypeShared
      );
    }

    /// <summary>
    /// Converts Revit parameters into SMParameter entries, all marked as existing. Parameters
    /// stored as None, and ElementId parameters whose definition is named "Level", are skipped.
    /// </summary>
    private static SMParameters CollectElementPublicParameters(List<Parameter> parameters,
      SMParameter.ParameterSource source,
      string prefixInstance,
      string prefixType,
      string prefixFamily,
      string prefixHost,
      string prefixSpace,
      string prefixInstanceShared,
      string prefixTypeShared)
    {
      var sMParameters = new SMParameters();

      foreach (var paramter in parameters)
      {
        var isValid = paramter.StorageType == StorageType.Double
                      || paramter.StorageType == StorageType.Integer
                      || paramter.StorageType == StorageType.String
                      || (paramter.StorageType == StorageType.ElementId
                          && paramter.Definition.Name != "Level");

        if (!isValid)
          continue;

        var sortMarkParameter = new SMParameter();
        sortMarkParameter.Type = SMParameter.ParameterType.Parameter;

        var builtInP = paramter.GetBuiltInParameter();

        // Built-in parameters are keyed by their enum name and others by their definition name,
        // which keeps a built-in's key the same in every language while shared and project
        // parameters use their visible name.
        sortMarkParameter.InternalName = builtInP == BuiltInParameter.INVALID
          ? paramter.Definition.Name
          : builtInP.ToString();

        sortMarkParameter.Type = builtInP == BuiltInParameter.INVALID
          ? SMParameter.ParameterType.Parameter
          : SMParameter.ParameterType.BuildInParameter;

        // GetDataType can throw for some definitions; the unit type then keeps its default.
        try
        {
          sortMarkParameter.ParameterUnitType = paramter.Definition.GetDataType();
        }
        catch
        {
          // ignored
        }

        sortMarkParameter.Source = source;

        // Shared parameters are moved to the InstanceShared or TypeShared source and get the
        // matching prefix, so a shared type parameter "Weight" becomes "Type Shared: Weight".
        // Host, HostType and Space names all start with the instance prefix.
        switch (sortMarkParameter.Source)
        {
          case SMParameter.ParameterSource.Instance:

            if (paramter.IsShared)
            {
              sortMarkParameter.DisplayName = $"{prefixInstanceShared}: {paramter.Definition.Name}";

              sortMarkParameter.Source = SMParameter.ParameterSource.InstanceShared;
            }
            else
            {
              sortMarkParameter.DisplayName = $"{prefixInstance}: {paramter.Definition.Name}";
            }

            break;

          case SMParameter.ParameterSource.Type:

            if (paramter.IsShared)
            {
              sortMarkParameter.DisplayName = $"{prefixTypeShared}: {paramter.Definition.Name}";

              sortMarkParameter.Source = SMParameter.ParameterSource.TypeShared;
            }
            else
            {
              sortMarkParameter.DisplayName = $"{prefixType}: {paramter.Definition.Name}";
            }

            break;

          case SMParameter.ParameterSource.Family:

            sortMarkParameter.DisplayName = $"{prefixFamily}: {paramter.Definition.Name}";

            break;

          case SMParameter.ParameterSource.Host:

            sortMarkParameter.DisplayName = $"{prefixInstance}: {prefixHost} - {paramter.Definition.Name}";

            break;

          case SMParameter.ParameterSource.HostType:

            sortMarkParameter.DisplayName = $"{prefixInstance}: {prefixHost} - {paramter.Definition.Name}";

            break;

          case SMParameter.ParameterSource.Space:

            sortMarkParameter.DisplayName = $"{prefixInstance}: {prefixSpace} - {paramter.Definition.Name}";

            break;
        }

        // The cast assumes the numeric values of SMParameter.ParameterStorageType match those of
        // Revit's StorageType.
        sortMarkParameter.StorageType = (SMParameter.ParameterStorageType)paramter.StorageType;

        try
        {
          sortMarkParameter.DefinitionParameterType = paramter.Definition.GetDataType();
        }
        catch
        {
          //ignored
        }

        // ElementId values are shown as strings, while other storage types are shown as they are
        // stored.
        sortMarkParameter.DisplayType = paramter.StorageType == StorageType.ElementId
          ? SMParameter.ParameterStorageType.String
          : (SMParameter.ParameterStorageType)paramter.StorageType;

        sortMarkParameter.Exists = true;

        sMParameters.Add(sortMarkParameter);
      }

      return sMParameters;
    }

    #endregion

    #region Collect check predefined parameters

    /// <summary>
    /// Marks predefined parameters as existing when a matching parameter is found on the sample
    /// element for their source, and gives them the name Revit uses there. Parameters with any
    /// other source, or whose sample element is null, are left unchanged.
    /// </summary>
    private static void CollectCheckPredefinedParams(
      SortMarkParameterCheckElements parametersSource,
      SMParameters parametersToCheck,
      string prefixInstance,
      string prefixType,
      string prefixFamily,
      string prefixHost,
      string prefixSpace)
    {
      foreach (var parameter in parametersToCheck)
      {
        Element checkElement = null;

        switch (parameter.Source)
        {
          case SMParameter.ParameterSource.Instance:
            checkElement = parametersSource.Instance;
            break;
          case SMParameter.ParameterSource.Type:
            checkElement = parametersSource.Type;
            break;
          case SMParameter.ParameterSource.Family:
            checkElement = parametersSource.Family;
            break;
          case SMParameter.ParameterSource.Host:
            checkElement = parametersSource.Host;
            break;
          case SMParameter.ParameterSource.HostType:
            checkElement = parametersSource.HostType;
            break;
          case SMParameter.ParameterSource.Space:
            checkElement = parametersSource.Space;
            break;
        }

        if (checkElement != null)
        {
          // The lookup uses SMParameter's indexer on the sample element, with all three option
          // flags set to false.
          var param = parameter[checkElement, false, false, false];

          // Storage types are compared as integers, so a parameter found with the same name but
          // stored differently does not count as existing.
          if (param != null && (int)param.StorageType==(int)parameter.StorageType)
          {
            switch (parameter.Source)
            {
              case SMParameter.ParameterSource.Instance:

                // The name is replaced only when the parameter uses its default name, so names set
                // by the user are kept.
                if (parameter.UseDefaultName)
                {
                  parameter.DisplayName = $"{prefixInstance}: {param.Definition.Name}";
                }

                break;
              case SMParameter.ParameterSource.Type:

                if (parameter.UseDefaultName)
                {
                  parameter.DisplayName = $"{prefixType}: {param.Definition.Name}";
                }

                break;
              case SMParameter.ParameterSource.Family:

                if (parameter.UseDefaultName)
                {
                  parameter.DisplayName = $"{prefixFamily}: {param.Definition.Name}";
                }

                break;
              case SMParameter.ParameterSource.Host:

                if (parameter.UseDefaultName)
                {
                  parameter.DisplayName = $"{prefixInstance}: {prefixHost} - {param.Definition.Name}";
                }

                break;
              case SMParameter.ParameterSource.HostType:

                if (parameter.UseDefaultName)
                {
                  parameter.DisplayName = $"{prefixInstance}: {prefixHost} - {param.Definition.Name}";
                }

                break;
              case SMParameter.ParameterSource.Space:

                if (parameter.UseDefaultName)
                {
                  parameter.DisplayName = $"{prefixInstance}: {prefixSpace} - {param.Definition.Name}";
                }

                break;
            }

            // Exists is set whether or not the name was changed.
            parameter.Exists = true;
          }
        }
      }
    }

    #endregion
  }
}
