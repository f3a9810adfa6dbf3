/*
 * Describes one parameter used as a priority source for smart assemblies. It can come from three
 * kinds: a Revit BuiltInParameter, a CustomBuiltInParameters value, or a shared parameter name,
 * where INVALID or a blank string means not set. GetName and DisplayName turn the choice into a
 * label, and EnumID packs it into one string and unpacks it again. GetValueFromElements reads the
 * chosen parameter from one element of a cut. IsNone reports whether nothing is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions;


namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// support assembly priority originator
    /// </summary>
    public class CustomBuiltinParameterItem : INotifyPropertyChanged
    {
        /// <summary>
        /// All three sources start unset (INVALID, INVALID and an empty string), so an item made
        /// with the parameterless constructor reports IsNone as true.
        /// </summary>
        private BuiltInParameter _builtinParameter = BuiltInParameter.INVALID;
        private CustomBuiltInParameters _customBuiltinParameter = CustomBuiltInParameters.INVALID;

        private string _sharedParameter = "";


        public CustomBuiltinParameterItem()
        {
        }



        public CustomBuiltinParameterItem(BuiltInParameter builtinParameter)
        {
            BuiltinParameter = builtinParameter;
        }

        public CustomBuiltinParameterItem(CustomBuiltInParameters customBuiltinParameters)
        {
            CustomBuiltinParameter = customBuiltinParameters;
        }

        public CustomBuiltinParameterItem(string sharedParameter)
        {
            SharedParameter = sharedParameter;
        }

        /// <summary>
        /// This setter and the BuiltinParameter and SharedParameter setters neither clear the other
        /// kinds nor raise PropertyChanged. Only the EnumID setter does that.
        /// </summary>
        public CustomBuiltInParameters CustomBuiltinParameter
        {
            get => _customBuiltinParameter;
            set => _customBuiltinParameter = value;
        }

        public BuiltInParameter BuiltinParameter
        {
            get => _builtinParameter;
            set => _builtinParameter = value;
        }

        public string DisplayName => GetName();


        /// <summary>
        /// Order of choice: the built-in label when no custom value is set, then the shared name,
        /// otherwise the text MultilangEnumerationConv gives for the custom value. That last case
        /// also applies when nothing is set, because INVALID itself is converted. Example: custom
        /// INVALID, built-in INVALID and shared "Comments" returns "Comments".
        /// </summary>
        public string GetName()
        {

            if (CustomBuiltinParameter == CustomBuiltInParameters.INVALID && BuiltinParameter != BuiltInParameter.INVALID)
            {

                return LabelUtils.GetLabelFor(BuiltinParameter);
            }
            else if (CustomBuiltinParameter == CustomBuiltInParameters.INVALID && !string.IsNullOrWhiteSpace(SharedParameter))
            {
                return SharedParameter;
            }
            else return MultilangEnumerationConv.GetMultilanguageString(CustomBuiltinParameter);

        }


        /// <summary>
        /// XmlIgnore keeps this combined view out of XML. The three underlying read/write
        /// properties are serialized instead, and the get-only DisplayName is not written either.
        /// </summary>
        [XmlIgnore]
        public string EnumID
        {
            get
            {
                // The custom value is the default number. The built-in value replaces it only when
                // custom is INVALID, and the long variable can hold either enum.
                long customBip = (int)CustomBuiltinParameter;

                if (CustomBuiltinParameter == CustomBuiltInParameters.INVALID && BuiltinParameter != BuiltInParameter.INVALID)
                {
                    customBip = (long)BuiltinParameter;
                }
                // The shared name is returned only when both enums are INVALID. If an enum is set
                // alongside a name, the number is returned instead.
                if (!string.IsNullOrWhiteSpace(SharedParameter) && CustomBuiltinParameter == CustomBuiltInParameters.INVALID && BuiltinParameter == BuiltInParameter.INVALID)
                {
                    return SharedParameter;
                }

                return customBip.ToString();
            }
            set
            {
                // Text that does not parse as an Int32 is stored as a shared parameter name, and
                // this includes numbers outside the Int32 range. Example: "Comments".
                if (int.TryParse(value, out var customBipEnumId))
                {
                    // A number defined in BuiltInParameter is always read as built-in, even if
                    // CustomBuiltInParameters has a member with the same value. Any other number
                    // is cast to the custom enum without checking that it is defined there.
                    if (System.Enum.IsDefined(typeof(BuiltInParameter), customBipEnumId))
                    {
                        BuiltinParameter = (BuiltInParameter)customBipEnumId;
                        CustomBuiltinParameter = CustomBuiltInParameters.INVALID;
                    }
                    else
                    {
                        CustomBuiltinParameter = (CustomBuiltInParameters)customBipEnumId;
                        BuiltinParameter = BuiltInParameter.INVALID;
                    }
                }
                else
                {
                    //contains string
                    SharedParameter = value;
                    CustomBuiltinParameter = CustomBuiltInParameters.INVALID;
                    BuiltinParameter = BuiltInParameter.INVALID;
                }

                // Both notifications are raised because one assignment can change the label as
                // well as the normalized ID string.
                OnPropertyChanged("DisplayName");
                OnPropertyChanged("EnumID");
            }
        }

        public string SharedParameter
        {
            get { return _sharedParameter; }
            set { _sharedParameter = value; }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local before invoking guards against a handler being
            // removed in between, and ?. does nothing when there are no listeners.
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion


        /// <summary>
        /// Picks one element from elementsInCut through GetElementToEvaluate, using the rule
        /// category, the rule group and the grouping function, then returns the chosen parameter as
        /// text. It returns "" for a null or empty list, for an unset item and for a missing type
        /// element. It also returns "" on any exception, because the outer catch swallows them all.
        /// </summary>
        public string GetValueFromElements(List<Element> elementsInCut, long ruleCategoryId, int ruleGroupId)
        {
            var value = "";
            try
            {
                if (elementsInCut != null && elementsInCut.Count > 0)
                {
                    var elementToEvaluate =
                        WorkshopDrawings.TextNote.TextNoteFormula.TextNoteFormulaEvaluator.GetElementToEvaluate(
                            elementsInCut, ruleCategoryId, ruleGroupId,
                            EltaTo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality.ElementGroupingByMeasureConfig.
                                GetGroupId);

                    bool builtInEvaluated = false;
                    // A custom value whose enum name matches a BuiltInParameter name, ignoring
                    // case, is read as that built-in parameter. Names with no match fall through
                    // to the family and type branch below.
                    if (CustomBuiltinParameter != CustomBuiltInParameters.INVALID)
                    {
                        if (Enum.TryParse(CustomBuiltinParameter.ToString(), true, out BuiltInParameter customParameter))
                        {
                            builtInEvaluated = true;

                            // Length is read from the element instance itself. Any other built-in
                            // parameter reached here is read from the element's type, and nothing
                            // is read when there is no type element.
                            if (customParameter == BuiltInParameter.INSTANCE_LENGTH_PARAM)
                            {
                                value = ParameterUtilsAc.GetParameterValueString(elementToEvaluate,
                                    customParameter);
                            }
                            else
                            {
                                var elTypeParameter =
                                    ElementInfoUtils.GetObjectTypeAsElement(elementToEvaluate);

                                if (elTypeParameter != null)
                                {
                                    value = ParameterUtilsAc.GetParameterValueString(elTypeParameter,
                                        customParameter);
                                }
                            }
                        }
                    }


                    if (!builtInEvaluated)
                    {
                        if (CustomBuiltinParameter == CustomBuiltInParameters.INVALID &&
                            BuiltinParameter != BuiltInParameter.INVALID)
                        {
                            // Like the matched custom case above, a plain built-in parameter is
                            // read from the type element, not from the instance.
                            var elTypeParameter =
                                ElementInfoUtils.GetObjectTypeAsElement(elementToEvaluate);

                            if (elTypeParameter != null)
                            {
                                value = ParameterUtilsAc.GetParameterValueString(elTypeParameter,
                                    BuiltinParameter);
                            }
                        }
                        else if (CustomBuiltinParameter != CustomBuiltInParameters.INVALID)
                        {
                            // Family and type names are gathered only for custom values that have
                            // no built-in counterpart. A failing lookup is swallowed, and custom
                            // values other than FamilyName, FamilyNameAndType and Type leave the
                            // result "".
                            var familyName = string.Empty;
                            var typeName = string.Empty;
                            var familyAndType = string.Empty;
                            Space space = null;
                            try
                            {
                                ElementInfoUtils.GetFamilyAndTypeInfo(elementToEvaluate, ref familyName,
                                    ref typeName, ref familyAndType, ref space, false);
                            }
                            catch
                            {
                                //ignored
                            }

                            if (CustomBuiltinParameter == CustomBuiltInParameters.FamilyName)
                                value = familyName;
                            else if (CustomBuiltinParameter == CustomBuiltInParameters.FamilyNameAndType)
                                value = familyAndType;
                            else if (CustomBuiltinParameter == CustomBuiltInParameters.Type)
                                value = typeName;
                        }
                        else if (!string.IsNullOrWhiteSpace(SharedParameter))
                        {
                            // Reached only when both enums are INVALID. The parameter is looked up
                            // by its shared name.
                            var param =
                                ParameterUtilsAc.GetParameter_InstanceOrType(elementToEvaluate,
                                    SharedParameter);
                            if (param != null)
                            {
                                value = ParameterUtilsAc.GetParameterValueString(param);
                            }
                        }
                    }
                }
            }
            catch
            {
                //ignored
            }

            return value;
        }

        public CustomBuiltinParameterItem GetCopy()
        {
            // This is a shallow copy that also copies the PropertyChanged delegate, so handlers
            // attached to the original also receive events raised by the copy's EnumID setter.
            return (CustomBuiltinParameterItem)MemberwiseClone();
        }

        public bool IsNone()
        {
            // A shared name made only of whitespace counts as unset, matching the
            // IsNullOrWhiteSpace checks in GetName, EnumID and GetValueFromElements.
            return CustomBuiltinParameter == CustomBuiltInParameters.INVALID
                && BuiltinParameter == BuiltInParameter.INVALID
                && string.IsNullOrWhiteSpace(SharedParameter);
        }
    }

}
