using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Carries parameter values from an element to the elements inserted on or connected to it
    /// (details, connections), so that schedules of those show the values of the element they
    /// belong to.
    /// </summary>
    public static class ParameterCopier
    {
        /// <summary>
        /// Sets, on the target, each parameter of the group that the source has: same name, same
        /// storage type, not read-only on the target. With includeTypeParameters the source's type
        /// parameters of the group are carried too (an instance parameter wins over a type
        /// parameter of the same name); with skipEmptyValues a source parameter with no value (or
        /// empty text) leaves the target's value as it is.
        /// </summary>
        public static void CopyParametersFromConnectsToInsertedElement(Element source, Element target, ForgeTypeId group,
            bool includeTypeParameters = false, bool skipEmptyValues = false)
        {
            if (source == null || target == null)
                return;

            var sourceParameters = source.Parameters.Cast<Parameter>().ToList();
            if (includeTypeParameters)
            {
                var type = source.Document.GetElement(source.GetTypeId());
                if (type != null)
                    sourceParameters.AddRange(type.Parameters.Cast<Parameter>()
                        .Where(t => sourceParameters.All(p => p.Definition.Name != t.Definition.Name)));
            }

            foreach (var parameter in sourceParameters.Where(p => p.Definition.GetGroupTypeId() == group))
            {
                if (skipEmptyValues && (!parameter.HasValue ||
                                        (parameter.StorageType == StorageType.String && string.IsNullOrEmpty(parameter.AsString()))))
                    continue;

                var targetParameter = target.LookupParameter(parameter.Definition.Name);
                if (targetParameter == null || targetParameter.IsReadOnly || targetParameter.StorageType != parameter.StorageType)
                    continue;

                switch (parameter.StorageType)
                {
                    case StorageType.String:
                        targetParameter.Set(parameter.AsString() ?? string.Empty);
                        break;
                    case StorageType.Double:
                        targetParameter.Set(parameter.AsDouble());
                        break;
                    case StorageType.Integer:
                        targetParameter.Set(parameter.AsInteger());
                        break;
                    case StorageType.ElementId:
                        targetParameter.Set(parameter.AsElementId());
                        break;
                }
            }
        }
    }
}
