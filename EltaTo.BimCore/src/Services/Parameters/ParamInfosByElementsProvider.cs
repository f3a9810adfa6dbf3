/*
 * Walks a set of elements, reads every parameter of each element and then of its type, and turns
 * each parameter into an IParamInfo keyed by a Uid built from the parameter's identity and source.
 * An element's instance parameters are added before its type's, and the result keeps first-seen
 * order. A repeated Uid is skipped, so many elements of one type give one entry per parameter.
 * Each entry holds the live Parameter of the first element that had it, plus a value provider from
 * ParameterValueProviderFactory.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.BimCore.Enums;
using EltaTo.BimCore.Models.BimElement;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.BimCore.Services.Parameters.ValueProviders;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;

namespace EltaTo.BimCore.Services.Parameters
{
    /// <summary>
    /// The parameters of the elements and of their types, each once, described with where they
    /// stand (instance or type, shared or not) and how their values are read and written.
    /// </summary>
    public class ParamInfosByElementsProvider : IValueProvider<IEnumerable<IBimElement>, List<IParamInfo>>
    {
        private readonly DocumentContainer _docH;

        public ParamInfosByElementsProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public List<IParamInfo> Provide(IEnumerable<IBimElement> elements)
        {
            var result = new List<IParamInfo>();
            // A null sequence, null wrappers and wrappers whose E is null are all skipped.
            foreach (var element in (elements ?? Enumerable.Empty<IBimElement>()).Select(x => x?.E).Where(x => x != null))
            {
                Add(result, element, true);
                var typeId = element.GetTypeId();
                // The type is looked up in the element's own document, falling back to _docH.Doc.
                // A null or invalid type id gives no type, and such an element contributes only
                // its instance parameters.
                var type = typeId == null || typeId == ElementId.InvalidElementId ? null : (element.Document ?? _docH?.Doc)?.GetElement(typeId);
                if (type != null)
                {
                    Add(result, type, false);
                }
            }
            return result;
        }

        private static void Add(List<IParamInfo> result, Element element, bool instance)
        {
            foreach (var parameter in element.GetOrderedParameters())
            {
                var builtInParameter = (parameter.Definition as InternalDefinition)?.BuiltInParameter ?? BuiltInParameter.INVALID;
                var source = instance
                    ? (parameter.IsShared ? ParameterSource.InstanceShared : ParameterSource.Instance)
                    : (parameter.IsShared ? ParameterSource.TypeShared : ParameterSource.Type);
                // A shared parameter is keyed by its GUID. A built-in one is keyed by its enum
                // name, and any other by its definition name, with builtInParameter left as
                // INVALID.
                var key = parameter.IsShared
                    ? parameter.GUID.ToString()
                    : builtInParameter != BuiltInParameter.INVALID ? builtInParameter.ToString() : parameter.Definition.Name;
                // For example, the built-in ALL_MODEL_MARK read from an instance gives
                // "ALL_MODEL_MARK-Instance--1-" followed by that enum's integer value. The same
                // parameter read from a type differs only in its source, so instance and type
                // entries never merge.
                var uid = $"{key}-{source}--1-{(int)builtInParameter}";

                // Uid equality is the only duplicate test. Two non-shared, non-built-in parameters
                // with the same name and source collapse into the first one seen.
                if (result.Any(x => x.Uid == uid))
                {
                    continue;
                }

                result.Add(new ParamInfo(uid, parameter.Definition.Name, source)
                {
                    P = parameter,
                    BiP = builtInParameter,
                    ParamStorageType = parameter.StorageType,
                    Type = parameter.Definition.GetDataType(),
                    IsReadOnly = parameter.IsReadOnly,
                    ParameterProvider = ParameterValueProviderFactory.Create(parameter)
                });
            }
        }
    }
}
