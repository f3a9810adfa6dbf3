/*
 * Holds persisted type-filter rules, three empty ones by default, and turns them into runnable
 * filters for Revit elements. TypesFilter is the XML-serialized form: a rule list exposed through
 * an array property for serialization, plus a uid built from its rules.
 * TypesFilterWithAdditionalFilter adds a predicate and a uid suffix while sharing the rule list of
 * the filter it wraps. TypesFilterInstance resolves each rule against a list of available filters
 * into a FilterInstance and combines their results in AllowElement, with special boolean logic
 * when exactly three rules resolve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.BimCore.Filtering.FiltersBy;
using EltaTo.Common.Filtering.Implementations.CriteriaComparers;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Filtering.Model;
using Autodesk.Revit.DB;
using System.Xml.Serialization;

namespace EltaTo.CommonControls.Filtering.Implementations.Persistance
{
    public class TypesFilter : IFilters
    {
        /// <summary>
        /// Three empty slots, so a new filter starts with positions 0 to 2 filled.
        /// </summary>
        private List<PersistedFilterWithBooleanOperation> _filters = new()
        {
            new PersistedFilterWithBooleanOperation()
            {
                FilterByGuid = new EmptyFilterBy<Element, Parameter>().Guid,
                FilterCriteriaGuid = new EmptyCriteriaComparer<Element, Parameter>().Guid
            },
            new PersistedFilterWithBooleanOperation()
            {
                FilterByGuid = new EmptyFilterBy<Element, Parameter>().Guid,
                FilterCriteriaGuid = new EmptyCriteriaComparer<Element, Parameter>().Guid,
            },
            new PersistedFilterWithBooleanOperation()
            {
                FilterByGuid = new EmptyFilterBy<Element, Parameter>().Guid,
                FilterCriteriaGuid = new EmptyCriteriaComparer<Element, Parameter>().Guid,
            },
        };


        [XmlIgnore]
        public List<PersistedFilterWithBooleanOperation> Filters { get => _filters; set => _filters = value; }

        /// <summary>
        /// XmlSerializer reads and writes the rules through this array copy; a null or empty array
        /// on load leaves the current list in place, so the three default empty slots survive.
        /// </summary>
        [XmlArray(ElementName = "Filters")]
        public PersistedFilterWithBooleanOperation[] FiltersSerializationHack
        {
            get
            {
                return _filters.ToArray();
            }

            set
            {
                if (value != null && value.Length > 0)
                {
                    _filters = value.ToList();
                }
            }
        }

        /// <summary>
        /// Concatenates each rule's uid in order and gives an empty string when there are no rules;
        /// the subclass appends to this.
        /// </summary>
        public virtual string GetUid()
        {
            var result = String.Empty;

            foreach (var f in this.Filters)
            {
                result += f.GetUid();
            }

            return result;
        }

        /// <summary>
        /// True when at least one rule names a filter other than the empty one; a null list counts
        /// as no filters.
        /// </summary>
        public bool HasFilters()
        {
            return this.Filters?.Any(filter =>
                filter.FilterByGuid != FilterByConstants.EmptyFilterByGuid) ?? false;
        }
    }

    public class TypesFilterWithAdditionalFilter : TypesFilter
    {
        public string UidPostfix { get; }
        public readonly Predicate<Element> AdditionalFilter;

        /// <summary>
        /// The wrapper takes the same list object as typesFilter, so later changes to one's rules
        /// show in the other; without a source it starts from three empty slots.
        /// </summary>
        public TypesFilterWithAdditionalFilter(TypesFilter typesFilter, Predicate<Element> additionalFilter, string uidPostfix)
        {
            this.AdditionalFilter = additionalFilter;
            this.UidPostfix = uidPostfix;

            if (typesFilter != null)
                Filters = typesFilter.Filters;
            else
                Filters = new TypesFilter().Filters;
        }

        /// <summary>
        /// Two wrappers over the same rules get distinct uids only through different postfixes.
        /// </summary>
        public override string GetUid()
        {
            return base.GetUid() + this.UidPostfix;
        }
    }

    public class TypesFilterInstance
    {
        private List<FilterInstance> _filters = new();
        private readonly TypesFilter _typesFilter;

        public List<FilterInstance> Filters { get => _filters; set => _filters = value; }

        /// <summary>
        /// Builds from an already resolved list of available filters; typesFilter's rules are
        /// resolved against it in the constructor.
        /// </summary>
        public static TypesFilterInstance GetTypesFilterInstance(TypesFilter typesFilter, Document doc,
            List<IFilterBy<Element, Parameter, object>> availableFilters)
        {
            return new TypesFilterInstance(typesFilter, availableFilters);
        }

        /// <summary>
        /// The rules find what they filter by among the parameters of the document's types; a
        /// filter with an additional filter gives an instance that applies it too.
        /// </summary>
        public static TypesFilterInstance GetTypesFilterInstance(TypesFilter typesFilter, Document doc)
        {
            var availableFilters = TypesFilterAvailableFilters.Get(typesFilter, doc);
            return typesFilter is TypesFilterWithAdditionalFilter withAdditionalFilter
                ? new TypesFilterInstanceWithAdditionalFilter(withAdditionalFilter, availableFilters)
                : new TypesFilterInstance(typesFilter, availableFilters);
        }

        public TypesFilterInstance(TypesFilter typesFilter, List<IFilterBy<Element, Parameter, object>> availableFilters)
        {
            this._typesFilter = typesFilter;

            Init(availableFilters);
        }

        /// <summary>
        /// Each rule is matched by exact guid first, then by a guid that starts with the rule's
        /// guid plus a dash, so a saved "abc" can match "abc-1". Rules with no match are dropped,
        /// so Filters may end up shorter than the rule list.
        /// </summary>
        private void Init(List<IFilterBy<Element, Parameter, object>> availableFilters)
        {
            if (_typesFilter?.Filters != null)
            {
                foreach (var filter in _typesFilter?.Filters)
                {
                    var foundFilter = availableFilters.Find(x => x.Guid == filter.FilterByGuid);
                    if (foundFilter is null)
                    {
                        foundFilter = availableFilters.FirstOrDefault(x => x.Guid.StartsWith(filter.FilterByGuid + "-"));
                    }

                    if (foundFilter != null)
                    {
                        // Find gives a null comparer when the matched filter has no criteria with
                        // the saved guid.
                        var filterInstance = new FilterInstance(filter)
                        {
                            ValueProvider = foundFilter.ValueProvider,
                            CriteriaComparer = foundFilter.Criterias.Find(x => x.Guid == filter.FilterCriteriaGuid),
                            CriteriaValueConverterToApi = foundFilter.CriteriaValueConverterToApi,
                            CriteriaValueConverterFromApi = foundFilter.CriteriaValueConverterFromApi,
                        };

                        this.Filters.Add(filterInstance);
                    }
                }
            }
        }

        /// <summary>
        /// With no resolved filters every element is allowed.
        /// </summary>
        public virtual bool AllowElement(Element element)
        {
            if (Filters.Any())
            {
                // если фильтров 3, то применяем специальную логическую конструкцию, которая позволит работать в числе прочего с фильтрами пропускающими пустые параметры
                if (Filters.Count == 3)
                {
                    // All three are evaluated before combining, so each filter runs once whatever
                    // the outcome.
                    var allowedByFirst = Filters[0].AllowElement(element);
                    var allowedBySecond = Filters[1].AllowElement(element);
                    var allowedByThird = Filters[2].AllowElement(element);

                    var isFirstEmpty = Filters[0].FilterByGuid == FilterByConstants.EmptyFilterByGuid;
                    var isSecondEmpty = Filters[1].FilterByGuid == FilterByConstants.EmptyFilterByGuid;
                    var isThirdEmpty = Filters[2].FilterByGuid == FilterByConstants.EmptyFilterByGuid;

                    // Filters[1].BooleanOperation joins the second and third results; under Or, an
                    // empty side is ignored and the other side alone decides.
                    bool allowedBySecondAndThird;
                    if (Filters[1].BooleanOperation == FilterBooleanOperation.And)
                    {
                        allowedBySecondAndThird = allowedBySecond && allowedByThird;
                    }
                    else
                    {
                        if (isThirdEmpty)
                        {
                            allowedBySecondAndThird = allowedBySecond;
                        }
                        else if (isSecondEmpty)
                        {
                            allowedBySecondAndThird = allowedByThird;
                        }
                        else
                        {
                            allowedBySecondAndThird = allowedBySecond || allowedByThird;
                        }
                    }

                    // With both later slots empty and Or on the first, the group is forced false,
                    // so the result is the first filter's alone.
                    if ((isSecondEmpty && isThirdEmpty) && Filters[0].BooleanOperation == FilterBooleanOperation.Or)
                    {
                        allowedBySecondAndThird = false;
                    }


                    // Likewise, an empty first slot under Or is forced false so that a non-empty
                    // group decides alone. Example: first empty, second allows, third rejects,
                    // second's operation And, first's Or: the group is false, first is false, and
                    // the result is false.
                    if (isFirstEmpty && !(isSecondEmpty && isThirdEmpty) && Filters[0].BooleanOperation == FilterBooleanOperation.Or)
                    {
                        allowedByFirst = false;
                    }

                    // 0 - это And. c 1 первого!
                    return Filters[0].BooleanOperation == FilterBooleanOperation.And ?
                        allowedBySecondAndThird && allowedByFirst :
                        allowedBySecondAndThird || allowedByFirst;
                }
                else // если фильтр 1, просто возвращаем от него, если больше - то все, то возвращем комбинированный AND
                {
                    // For other counts, a run of filters linked by Or is folded into one result,
                    // the loop skips past it, and then all results must hold. Example: A(Or),
                    // B(And), C gives (A || B) && C.
                    var results = new List<bool>();
                    for (int index = 0; index < Filters.Count; index++)
                    {
                        var isElementAllowedByFilter = Filters[index].AllowElement(element);
                        if (Filters[index].BooleanOperation == FilterBooleanOperation.Or)
                        {
                            // If the last filter carries Or, stepping past the end throws and is
                            // caught, keeping the result gathered so far.
                            try
                            {
                                do
                                {
                                    // если встретился оператор ИЛИ, то проверяем и следующий фильтр, для него также должен быть верно исключение применено.
                                    index++;
                                    // Because of short-circuiting, later filters in the run are
                                    // not evaluated once one of them allows the element.
                                    isElementAllowedByFilter =
                                        isElementAllowedByFilter || Filters[index].AllowElement(element);
                                } while (
                                    index < Filters.Count - 1 &&
                                    Filters[index].BooleanOperation == FilterBooleanOperation.Or);
                            }
                            catch
                            {
                                // ignored
                            }
                        }

                        results.Add(isElementAllowedByFilter);
                    }

                    return results.All(x => x);
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Built from the resolved filters only, in order; rules dropped in Init contribute
        /// nothing.
        /// </summary>
        public virtual string GetUid()
        {
            var result = String.Empty;

            foreach (var f in this.Filters)
            {
                result += f.GetUid();
            }

            return result;
        }
    }
}
