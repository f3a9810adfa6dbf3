using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.InsertExtensions.Common.PropertySetters
{
    /// <summary>
    /// Copies parameter values from one element (the host) to another (the detail) by parameter
    /// name: the names listed in the table's first column, or else those of a parameter group.
    /// </summary>
    public class ParameterChanger
    {
        private readonly DataTable _parametersTable;
        private readonly bool _withTypeParameters;

        /// <summary>
        /// With withTypeParameters the source element's type parameters are read too, after its
        /// own, so an instance value is found first.
        /// </summary>
        public ParameterChanger(DataTable parametersTable, bool withTypeParameters)
        {
            _parametersTable = parametersTable;
            _withTypeParameters = withTypeParameters;
        }

        public List<string> GetParametersNames()
        {
            if (_parametersTable == null || _parametersTable.Columns.Count == 0)
            {
                return new List<string>();
            }

            return _parametersTable.Rows.Cast<DataRow>()
                .Select(r => r[0] as string)
                .Where(n => !string.IsNullOrEmpty(n))
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Copies the listed parameters; onlyEmpty leaves the target's values that are set already.
        /// </summary>
        public void Change(Element source, Element target, bool onlyEmpty)
        {
            foreach (var name in GetParametersNames())
            {
                Copy(GetSourceParameter(source, name), target, onlyEmpty);
            }
        }

        /// <summary>
        /// Copies the parameters of the group, except the excluded names.
        /// </summary>
        public void Change(Element source, Element target, ForgeTypeId groupTypeId, IEnumerable<string> parametersToExclude, bool onlyEmpty)
        {
            var excluded = new HashSet<string>(parametersToExclude ?? Enumerable.Empty<string>());
            foreach (var parameter in GetSourceParameters(source)
                         .Where(p => p.Definition.GetGroupTypeId() == groupTypeId && !excluded.Contains(p.Definition.Name)))
            {
                Copy(parameter, target, onlyEmpty);
            }
        }

        private IEnumerable<Parameter> GetSourceParameters(Element source)
        {
            IEnumerable<Parameter> parameters = source.GetOrderedParameters();
            var type = source.Document?.GetElement(source.GetTypeId());
            if (_withTypeParameters && type != null)
            {
                parameters = parameters.Concat(type.GetOrderedParameters());
            }
            return parameters;
        }

        private Parameter GetSourceParameter(Element source, string name)
        {
            return GetSourceParameters(source).FirstOrDefault(p => p.Definition.Name == name);
        }

        private static void Copy(Parameter parameter, Element target, bool onlyEmpty)
        {
            if (parameter == null || !parameter.HasValue)
            {
                return;
            }
            var targetParameter = target.LookupParameter(parameter.Definition.Name);
            if (targetParameter == null || (onlyEmpty && targetParameter.HasValue))
            {
                return;
            }
            target.SetParameterValue(parameter.Definition.Name, parameter.GetParameterValue());
        }
    }
}
