using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.ElementExtentions.StorageClasses;

namespace EltaTo.ElementExtentions
{
    /// <summary>
    /// A parameter picked for a list or table (and kept in the lists of selected parameters): its
    /// name, where it sits (instance or type), its storage and data type, the built-in parameter it
    /// stands for and, read from an element, its value.
    /// </summary>
    public class ParameterInfo
    {
        public string Name { get; set; }

        /// <summary>
        /// Localization key of the column caption.
        /// </summary>
        public string CaptionKey { get; set; }

        /// <summary>
        /// The localization key under the name the forms use: the same value as CaptionKey.
        /// </summary>
        [XmlIgnore]
        public string mlCode { get => CaptionKey; set => CaptionKey = value; }

        public bool Instance { get; set; }

        /// <summary>
        /// A parameter of the family (neither of the instance nor of the type).
        /// </summary>
        public bool FamilyParam { get; set; }

        /// <summary>
        /// The type id of the group the parameter is shown under.
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// Settings kept with the parameter choice, such as whether its column is totalled.
        /// </summary>
        public List<KeyValue> KeyValueList { get; set; } = new List<KeyValue>();

        public bool IsShared { get; set; }

        public StorageType StorageType { get; set; }

        public ForgeTypeId ParameterType { get; set; }

        public BuiltInParameter BuiltinParam { get; set; } = BuiltInParameter.INVALID;

        /// <summary>
        /// The value as shown (with units for a double).
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// The double value in the host's internal units.
        /// </summary>
        public double ApiValueDouble { get; set; }

        public ParameterInfo()
        {
        }

        public ParameterInfo(string name, StorageType storageType, string captionKey)
        {
            Name = name;
            StorageType = storageType;
            CaptionKey = captionKey;
            Instance = true;
        }

        public ParameterInfo(Parameter parameter, bool instance)
        {
            Name = parameter.Definition.Name;
            Instance = instance;
            IsShared = parameter.IsShared;
            Group = parameter.Definition.GetGroupTypeId()?.TypeId;
            StorageType = parameter.StorageType;
            ParameterType = parameter.Definition.GetDataType();
            if (parameter.Definition is InternalDefinition internalDefinition)
                BuiltinParam = internalDefinition.BuiltInParameter;
            switch (parameter.StorageType)
            {
                case StorageType.String:
                    Value = parameter.AsString();
                    break;
                case StorageType.Double:
                    ApiValueDouble = parameter.AsDouble();
                    Value = parameter.AsValueString();
                    break;
                default:
                    Value = parameter.AsValueString();
                    break;
            }
        }

        public static ParameterInfo GetMarkParameterInfo() =>
            new ParameterInfo("Mark", StorageType.String, "globalCaptionMark") { BuiltinParam = BuiltInParameter.ALL_MODEL_MARK };

        public static ParameterInfo GetTypeParameterInfo() =>
            new ParameterInfo("Type", StorageType.String, "globalCaptionType") { BuiltinParam = BuiltInParameter.ELEM_TYPE_PARAM };

        public static ParameterInfo GetNameParameterInfo() =>
            new ParameterInfo("Name", StorageType.String, "globalCaptionName");

        public static ParameterInfo GetSymbolParameterInfo() =>
            new ParameterInfo("Symbol", StorageType.String, "globalCaptionSymbol");

        /// <summary>
        /// The column name of the parameter.
        /// </summary>
        public static string GetParameterInfoName(ParameterInfo parameterInfo) => parameterInfo?.Name;

        /// <summary>
        /// The same parameter: same name, same place (instance or type), same built-in parameter.
        /// </summary>
        public bool IsEqual(ParameterInfo other) =>
            other != null && Name == other.Name && Instance == other.Instance && BuiltinParam == other.BuiltinParam;

        /// <summary>
        /// The element's parameter: by its built-in parameter when it has one, else by name.
        /// </summary>
        public static Parameter GetParameter(Element element, ParameterInfo parameterInfo)
        {
            if (element == null || parameterInfo == null)
                return null;
            Parameter parameter = null;
            if (parameterInfo.BuiltinParam != BuiltInParameter.INVALID)
                parameter = element.GetOrderedParameters()
                    .FirstOrDefault(p => p.Definition is InternalDefinition d && d.BuiltInParameter == parameterInfo.BuiltinParam);
            return parameter ?? element.LookupParameter(parameterInfo.Name);
        }

        /// <summary>
        /// The parameter from the element or from its type. instance says where to look first; it
        /// comes back saying where the parameter was found (true: on the element).
        /// </summary>
        public static Parameter GetParameterInstanceOrType(Element element, ParameterInfo parameterInfo, ref bool instance)
        {
            if (element == null || parameterInfo == null)
                return null;
            Element type = null;
            var typeId = element.GetTypeId();
            if (element.Document != null && typeId != null && typeId != ElementId.InvalidElementId)
                type = element.Document.GetElement(typeId);

            var first = instance ? element : type;
            var second = instance ? type : element;
            var parameter = GetParameter(first, parameterInfo);
            if (parameter != null)
                return parameter;
            parameter = GetParameter(second, parameterInfo);
            if (parameter != null)
                instance = !instance;
            return parameter;
        }
    }
}
