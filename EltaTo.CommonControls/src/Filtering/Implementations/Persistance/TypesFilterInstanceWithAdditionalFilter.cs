using System.Collections.Generic;
using EltaTo.Common.Filtering.Interfaces;
using Autodesk.Revit.DB;

namespace EltaTo.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// The rules of a types filter with an additional filter: an element must pass both, and the
    /// uid carries the filter's postfix so its results are kept apart from the plain rules'.
    /// </summary>
    public class TypesFilterInstanceWithAdditionalFilter : TypesFilterInstance
    {
        private readonly TypesFilterWithAdditionalFilter _typesFilter;

        public TypesFilterInstanceWithAdditionalFilter(TypesFilterWithAdditionalFilter typesFilter,
            List<IFilterBy<Element, Parameter, object>> availableFilters)
            : base(typesFilter, availableFilters)
        {
            _typesFilter = typesFilter;
        }

        public override bool AllowElement(Element element)
        {
            return (_typesFilter?.AdditionalFilter?.Invoke(element) ?? true) && base.AllowElement(element);
        }

        public override string GetUid()
        {
            return base.GetUid() + _typesFilter?.UidPostfix;
        }
    }
}
