using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class ParameterUtilsAc
    {
        /// <summary>
        /// The type id of the group the parameter is shown under.
        /// </summary>
        public static ForgeTypeId GetParameterGroupForgeId(Definition definition)
        {
            return definition.GetGroupTypeId();
        }

        /// <summary>
        /// The built-in parameter of the element, or null when the element is missing or has none.
        /// </summary>
        public static Parameter GetParameter(Element element, BuiltInParameter builtInParameter)
        {
            return element?.get_Parameter(builtInParameter);
        }

        /// <summary>
        /// The element's parameter of that name, or null when the element is missing or has none.
        /// </summary>
        public static Parameter GetParameter(Element element, string name)
        {
            return element?.LookupParameter(name);
        }

        /// <summary>
        /// The value of the element's parameter of that name as text: a text parameter's text, any
        /// other's value as shown; "" when the element, the parameter or its value is missing.
        /// </summary>
        public static string GetParameterValueString(this Element element, string name)
        {
            return ValueString(GetParameter(element, name));
        }

        /// <summary>
        /// The value of the element's built-in parameter as text, as for a parameter by name.
        /// </summary>
        public static string GetParameterValueString(this Element element, BuiltInParameter builtInParameter)
        {
            return ValueString(GetParameter(element, builtInParameter));
        }

        /// <summary>
        /// The whole number the element's built-in parameter holds; defaultValue when the element
        /// has no such parameter or it holds no whole number.
        /// </summary>
        public static int GetParameterValueAsInteger(this Element element, BuiltInParameter builtInParameter, int defaultValue)
        {
            Parameter parameter = GetParameter(element, builtInParameter);
            return parameter != null && parameter.HasValue && parameter.StorageType == StorageType.Integer ? parameter.AsInteger() : defaultValue;
        }

        /// <summary>
        /// The number the element's built-in parameter holds; defaultValue when the element has no
        /// such parameter or it holds no number.
        /// </summary>
        public static double GetParameterValueAsDouble(this Element element, BuiltInParameter builtInParameter, double defaultValue)
        {
            Parameter parameter = GetParameter(element, builtInParameter);
            return parameter != null && parameter.HasValue && parameter.StorageType == StorageType.Double ? parameter.AsDouble() : defaultValue;
        }

        /// <summary>
        /// Writes the value into the element's parameter of that name; false when the element or
        /// the parameter is missing, it is read-only or the value does not fit its storage.
        /// </summary>
        public static bool SetParameterValue(Element element, string name, object value)
        {
            return element != null && element.SetParameterValue(name, value);
        }

        public static bool SetParameterValue(Element element, BuiltInParameter builtInParameter, object value)
        {
            return element != null && element.SetParameterValue(builtInParameter, value);
        }

        /// <summary>
        /// Writes a yes/no value (1 or 0) into the parameter; false when it is missing or read-only.
        /// </summary>
        public static bool SetParameterValue(Parameter parameter, bool value)
        {
            return parameter != null && !parameter.IsReadOnly && parameter.Set(value ? 1 : 0);
        }

        /// <summary>
        /// The parameter's value as text, as for a parameter by name.
        /// </summary>
        public static string GetParameterValueString(Parameter parameter)
        {
            return ValueString(parameter);
        }

        private static string ValueString(Parameter parameter)
        {
            if (parameter == null || !parameter.HasValue)
                return "";
            return (parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString()) ?? "";
        }

        /// <summary>
        /// The element's parameter of that name that is shared (shared set) or a project
        /// parameter (shared not set); null when there is none.
        /// </summary>
        public static Parameter GetParameterProjectOrShared(Element element, string name, bool shared)
        {
            return element?.GetParameters(name).FirstOrDefault(p => p.IsShared == shared);
        }

        /// <summary>
        /// The built-in parameter that holds an element type's assembly code.
        /// </summary>
        public static BuiltInParameter GetAssemblyCode()
        {
            return BuiltInParameter.UNIFORMAT_CODE;
        }

        /// <summary>
        /// The built-in parameter that holds an element type's assembly description.
        /// </summary>
        public static BuiltInParameter GetAssemblyDescription()
        {
            return BuiltInParameter.UNIFORMAT_DESCRIPTION;
        }

        /// <summary>
        /// The built-in parameter that holds an element type's classification (OmniClass) number.
        /// </summary>
        public static BuiltInParameter GetClassificationCode()
        {
            return BuiltInParameter.OMNICLASS_CODE;
        }

        /// <summary>
        /// The built-in parameter that holds an element type's classification (OmniClass) title.
        /// </summary>
        public static BuiltInParameter GetClassificationDescription()
        {
            return BuiltInParameter.OMNICLASS_DESCRIPTION;
        }
        /// <summary>
        /// The parameters of the element.
        /// </summary>
        public static ParameterSet ParametersSet(Element element)
        {
            return element.Parameters;
        }

        /// <summary>
        /// A built-in parameter the host keeps from the user's sight.
        /// </summary>
        public static bool IsParameterHidden(Definition definition)
        {
            return definition is InternalDefinition internalDefinition && !internalDefinition.Visible;
        }

        /// <summary>
        /// The parameter of that name on the element, else on its type; instance comes back true
        /// when it was found on the element.
        /// </summary>
        public static Parameter GetParameter_InstanceOrType(this Element element, string name, ref bool instance)
        {
            var parameter = element.LookupParameter(name);
            if (parameter != null)
            {
                instance = true;
                return parameter;
            }
            var typeId = element.GetTypeId();
            if (typeId == null || typeId == ElementId.InvalidElementId)
                return null;
            parameter = element.Document?.GetElement(typeId)?.LookupParameter(name);
            if (parameter != null)
                instance = false;
            return parameter;
        }

        /// <summary>
        /// The parameter of that name on the element, else on its type; null when neither has it.
        /// </summary>
        public static Parameter GetParameter_InstanceOrType(Element element, string name)
        {
            var instance = false;
            return element?.GetParameter_InstanceOrType(name, ref instance);
        }

        /// <summary>
        /// The value of the parameter of that name on the element, else on its type, as text; ""
        /// when neither has it or it has no value.
        /// </summary>
        public static string GetParameterValueInstaceOrTypeAsStringNotNullable(Element element, string name)
        {
            var instance = false;
            return element == null ? "" : ValueString(element.GetParameter_InstanceOrType(name, ref instance));
        }

        /// <summary>
        /// The element's own yes/no parameter of that name; null when the element has no such
        /// parameter, it holds no whole number or it has no value.
        /// </summary>
        public static bool? GetParameterValueAsBooleanNullable(this Element element, string name)
        {
            var parameter = element?.LookupParameter(name);
            if (parameter == null || parameter.StorageType != StorageType.Integer || !parameter.HasValue)
                return null;
            return parameter.AsInteger() != 0;
        }

        /// <summary>
        /// The number in the parameter of that name on the element, else on its type; 0 when
        /// neither has it.
        /// </summary>
        public static double GetParameterValueInstaceOrTypeDoubleNotNulable(Element element, string name)
        {
            var instance = false;
            var parameter = element?.GetParameter_InstanceOrType(name, ref instance);
            return parameter == null || !parameter.HasValue ? 0 : parameter.AsDouble();
        }

        /// <summary>
        /// The element's Mark (see ElementInfoUtils.GetMark).
        /// </summary>
        public static string GetMark(Element element)
        {
            return ElementInfoUtils.GetMark(element);
        }

        /// <summary>
        /// The value of the parameter of that name on the element's type as text; "" when the
        /// element has no type or the type lacks it.
        /// </summary>
        public static string GetTypeParameterValueString(this Element element, string name)
        {
            var typeId = element.GetTypeId();
            if (typeId == null || typeId == ElementId.InvalidElementId)
                return string.Empty;
            return element.Document?.GetElement(typeId).GetParameterValueString(name) ?? string.Empty;
        }

        /// <summary>
        /// The number in the built-in parameter; 0 when the element has none or it has no value.
        /// </summary>
        public static double GetParameterValueAsDoubleNotNullable(Element element, BuiltInParameter builtInParameter)
        {
            var parameter = GetParameter(element, builtInParameter);
            return parameter == null || !parameter.HasValue ? 0 : parameter.AsDouble();
        }

        /// <summary>
        /// The yes/no built-in parameter as a bool; false when the element has none.
        /// </summary>
        public static bool GetParameterValueAsBooleanNotNullable(Element element, BuiltInParameter builtInParameter)
        {
            return ElementRelationsExtensions.GetParameterValueAsBooleanNotNullable(element, builtInParameter);
        }

        /// <summary>
        /// The element, or else its type, has a parameter of that name.
        /// </summary>
        public static bool HasParameterInstanceOrType(Element element, string name)
        {
            var instance = false;
            return element?.GetParameter_InstanceOrType(name, ref instance) != null;
        }

        /// <summary>
        /// The element itself has a parameter of that name.
        /// </summary>
        public static bool HasParameter(this Element element, string name)
        {
            return GetParameter(element, name) != null;
        }

        /// <summary>
        /// The number in the element's parameter of that name; 0 when it has none or no value.
        /// </summary>
        public static double GetParameterValueAsDoubleNotNullable(Element element, string name)
        {
            var parameter = GetParameter(element, name);
            return parameter == null || !parameter.HasValue ? 0 : parameter.AsDouble();
        }

        /// <summary>
        /// The yes/no parameter of that name of the element, or else of its type, as a bool; false
        /// when neither has it or it has no value.
        /// </summary>
        public static bool GetParameterValueAsBooleanNotNullableInstanceOrType(this Element element, string name)
        {
            var instance = false;
            var parameter = element?.GetParameter_InstanceOrType(name, ref instance);
            return parameter != null && parameter.HasValue && parameter.AsInteger() == 1;
        }
    }
}
