/*
 * Test doubles for the filtering code. An Item keeps named values in a dictionary. FilterByValue
 * reads one of those values through ValueByName, and EqualsComparer compares the value it read
 * with a rule's criteria as text. Rules ties these together: each filter-by Guid is "by-" plus the
 * value name, which is the same string Rule writes into a persisted rule, so a saved rule finds
 * its filter-by by Guid. Available, Items and the helpers are static, and every test that imports
 * Rules shares them.
 */
using System.Collections.Generic;
using EltaTo.BimCore.Services.Parameters.ValueConverter;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Filtering.Model;
using EltaTo.Common.ValueConverter;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;

namespace Program.Tests.CommonControls
{
    /// <summary>
    /// An element with named values, and a filter-by that reads one of them and offers one
    /// "equals" comparer; enough for the persisted rules to be turned into filters.
    /// </summary>
    public class Item
    {
        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

        /// <summary>
        /// Every item gets both keys, so ValueByName never misses for "Mark" or "Width"; any other
        /// name would make the dictionary indexer throw.
        /// </summary>
        public Item(string mark, double width)
        {
            Values["Mark"] = mark;
            Values["Width"] = width;
        }
    }

    internal class ValueByName : IValueGeterAndSetter<Item, string, object>
    {
        private readonly string _name;

        public ValueByName(string name) => _name = name;

        public IValueProvider<Item, string> ParameterProvider { get; set; }

        public object Provide(Item item) => item.Values[_name];

        public bool SetValue(Item item, object value)
        {
            item.Values[_name] = value;
            return true;
        }
    }

    internal class EqualsComparer : ICriteriaComparer<Item, string, object>
    {
        /// <summary>
        /// Id is both this comparer's Guid and the FilterCriteriaGuid that Rule stores, which is
        /// how a persisted rule picks this comparer.
        /// </summary>
        public const string Id = "equals";

        public string Guid => Id;

        /// <summary>
        /// Both sides go through ToString, so the double 10 stored under Width matches the criteria
        /// text "10"; two nulls also compare equal.
        /// </summary>
        public bool MeetsCriteria(Item element, IValueGeterAndSetter<Item, string, object> valueProvider, object criteria)
            => string.Equals(valueProvider.Provide(element)?.ToString(), criteria?.ToString());
    }

    internal class FilterByValue : IFilterBy<Item, string, object>
    {
        public FilterByValue(string name)
        {
            // The "by-" prefix must match the one Rules.Rule writes, or no persisted rule would
            // find this filter-by.
            Guid = "by-" + name;
            Name = name;
            ValueProvider = new ValueByName(name);
        }

        public string Guid { get; }
        public string Name { get; }
        public IValueGeterAndSetter<Item, string, object> ValueProvider { get; }
        /// <summary>
        /// Only one comparer is offered, so a persisted rule naming any other comparer Guid has
        /// nothing to match here.
        /// </summary>
        public List<ICriteriaComparer<Item, string, object>> Criterias { get; } = new List<ICriteriaComparer<Item, string, object>> { new EqualsComparer() };
        public IValueConverter<object, object> CriteriaValueConverterToApi { get; } = new EmptyValueConverter();
        public IValueConverter<object, object> CriteriaValueConverterFromApi { get; } = new EmptyValueConverter();
    }

    internal static class Rules
    {
        public static readonly List<IFilterBy<Item, string, object>> Available = new List<IFilterBy<Item, string, object>>
        {
            new FilterByValue("Mark"),
            new FilterByValue("Width"),
        };

        /// <summary>
        /// Criteria and CriteriaApi get the same text; a test that needs them to differ changes
        /// Criteria afterwards.
        /// </summary>
        public static PersistedFilterWithBooleanOperation Rule(string by, string value, FilterBooleanOperation operation = FilterBooleanOperation.And)
            => new PersistedFilterWithBooleanOperation
            {
                FilterByGuid = "by-" + by,
                FilterCriteriaGuid = EqualsComparer.Id,
                Criteria = value,
                CriteriaApi = value,
                BooleanOperation = operation
            };

        public static PersistedFilterWithBooleanOperation None()
            => PersitedFilterWithBooleanOperationManager<Item, string>.GetNone();

        /// <summary>
        /// Four items whose Mark and Width read as A10, B10, C10 and A5; mark A appears with both
        /// widths, so And and Or give different results.
        /// </summary>
        public static readonly Item[] Items =
        {
            new Item("A", 10), new Item("B", 10), new Item("C", 10), new Item("A", 5)
        };
    }
}
