using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Repository.Base
{
    /// <summary>
    /// A stored choice of parameter: a built-in parameter by its id, a shared one by its Guid, any
    /// other by its name. Kept in settings files, so every member can be written as XML.
    /// </summary>
    public class ParameterInfoBase
    {
        public string Name { get; set; }

        public BuiltInParameter BuiltInParameter { get; set; } = BuiltInParameter.INVALID;

        public bool IsShared { get; set; }

        /// <summary>
        /// The shared parameter's Guid as text; empty for others.
        /// </summary>
        public string Guid { get; set; } = "";

        public ParameterInfoBase()
        {
        }

        public ParameterInfoBase(Parameter parameter)
        {
            Name = parameter.Definition.Name;
            if (parameter.Definition is InternalDefinition internalDefinition)
            {
                BuiltInParameter = internalDefinition.BuiltInParameter;
            }
            IsShared = parameter.IsShared;
            Guid = parameter.IsShared ? parameter.GUID.ToString() : "";
        }

        /// <summary>
        /// The element's parameter the info stands for, or null when the element has none.
        /// </summary>
        public static Parameter GetParameter(Element element, ParameterInfoBase parameterInfo)
        {
            if (element == null || parameterInfo == null)
            {
                return null;
            }

            if (parameterInfo.BuiltInParameter != BuiltInParameter.INVALID)
            {
                return element.get_Parameter(parameterInfo.BuiltInParameter);
            }

            if (parameterInfo.IsShared && System.Guid.TryParse(parameterInfo.Guid, out Guid guid))
            {
                return element.get_Parameter(guid);
            }

            return element.LookupParameter(parameterInfo.Name);
        }

        /// <summary>
        /// Infos of the element's parameters whose values are of the given spec (any spec when it is
        /// null); read-only parameters only when includeReadOnly is set.
        /// </summary>
        public static List<ParameterInfoBase> GetAllParametersFromElement(Element element, bool includeReadOnly, ForgeTypeId specTypeId)
        {
            var result = new List<ParameterInfoBase>();
            if (element == null)
            {
                return result;
            }

            foreach (Parameter parameter in element.GetOrderedParameters())
            {
                if (!includeReadOnly && parameter.IsReadOnly)
                {
                    continue;
                }

                if (specTypeId != null && parameter.Definition.GetDataType() != specTypeId)
                {
                    continue;
                }

                result.Add(new ParameterInfoBase(parameter));
            }

            return result;
        }

        /// <summary>
        /// Both stand for the same parameter: the same built-in id, the same shared Guid, or else
        /// the same name. Two nulls are equal.
        /// </summary>
        public static bool AreEqual(ParameterInfoBase first, ParameterInfoBase second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            if (first.BuiltInParameter != BuiltInParameter.INVALID || second.BuiltInParameter != BuiltInParameter.INVALID)
            {
                return first.BuiltInParameter == second.BuiltInParameter;
            }

            if (first.IsShared || second.IsShared)
            {
                return first.IsShared && second.IsShared &&
                       string.Equals(first.Guid, second.Guid, StringComparison.OrdinalIgnoreCase);
            }

            return first.Name == second.Name;
        }
    }
}
