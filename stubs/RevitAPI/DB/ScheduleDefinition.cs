// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ScheduleDefinition, the fields, sorting and filters of a schedule.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ScheduleDefinition : APIObject
    {
        private readonly ViewSchedule _schedule;
        private readonly List<ScheduleField> _fields = new List<ScheduleField>();
        private readonly List<ScheduleSortGroupField> _sortGroupFields = new List<ScheduleSortGroupField>();
        private readonly List<ScheduleFilter> _filters = new List<ScheduleFilter>();
        private int _nextFieldId;

        internal ScheduleDefinition(ViewSchedule schedule, ElementId categoryId)
        {
            _schedule = schedule;
            CategoryId = categoryId;
        }

        public ElementId CategoryId { get; }

        public bool IsItemized { get; set; } = true;

        /// <summary>Count, and every parameter the category's elements in the document carry.</summary>
        public IList<SchedulableField> GetSchedulableFields()
        {
            // Only Count and the parameters found on elements already in the document are offered,
            // so an empty model gives just Count; Revit lists the category's fields regardless.
            var fields = new List<SchedulableField> { new SchedulableField(ScheduleFieldType.Count) };
            IEnumerable<Element> elements = _schedule.Document.AllElements.Where(e => e.Category != null && e.Category.Id == CategoryId);
            foreach (Parameter parameter in elements.SelectMany(e => e.GetOrderedParameters()))
            {
                var field = new SchedulableField(ScheduleFieldType.Instance, parameter.Id);
                if (!fields.Contains(field))
                    fields.Add(field);
            }

            return fields;
        }

        public ScheduleField AddField(SchedulableField schedulableField)
        {
            var field = new ScheduleField(new ScheduleFieldId(_nextFieldId++), schedulableField, schedulableField.GetName(_schedule.Document));
            _fields.Add(field);
            return field;
        }

        public ScheduleField AddField(ScheduleFieldType fieldType) => AddField(new SchedulableField(fieldType));

        public ScheduleField AddField(ScheduleFieldType fieldType, ElementId parameterId) => AddField(new SchedulableField(fieldType, parameterId));

        public int GetFieldCount() => _fields.Count;

        public ScheduleField GetField(int index) => _fields[index];

        public ScheduleField GetField(ScheduleFieldId fieldId) => _fields.FirstOrDefault(f => f.FieldId.Equals(fieldId));

        public IList<ScheduleFieldId> GetFieldOrder() => _fields.Select(f => f.FieldId).ToList();

        /// <summary>
        /// Unknown ids are skipped and fields left out of the list are dropped, where Revit throws
        /// unless the ids match the current fields.
        /// </summary>
        public void SetFieldOrder(IList<ScheduleFieldId> fieldIds)
        {
            List<ScheduleField> ordered = fieldIds.Select(GetField).Where(f => f != null).ToList();
            _fields.Clear();
            _fields.AddRange(ordered);
        }

        public void RemoveField(ScheduleFieldId fieldId) => _fields.RemoveAll(f => f.FieldId.Equals(fieldId));

        public void RemoveField(int index) => _fields.RemoveAt(index);

        public bool IsValidCombinedParameters(IList<TableCellCombinedParameterData> data) => data != null && data.Count > 0;

        /// <summary>
        /// The combined parameter data is ignored and not kept; GetCombinedParameters on the new
        /// field returns an empty list.
        /// </summary>
        public ScheduleField InsertCombinedParameterField(IList<TableCellCombinedParameterData> data, string name, int index)
        {
            var field = new ScheduleField(new ScheduleFieldId(_nextFieldId++), new SchedulableField(ScheduleFieldType.CombinedParameter), name);
            _fields.Insert(index, field);
            return field;
        }

        public bool CanFilter() => true;

        public void SetFilters(IList<ScheduleFilter> filters)
        {
            _filters.Clear();
            _filters.AddRange(filters);
        }

        public void SetSortGroupFields(IList<ScheduleSortGroupField> fields)
        {
            _sortGroupFields.Clear();
            _sortGroupFields.AddRange(fields);
        }

        public void AddSortGroupField(ScheduleSortGroupField sortGroupField) => _sortGroupFields.Add(sortGroupField);

        public int GetSortGroupFieldCount() => _sortGroupFields.Count;

        public void ClearSortGroupFields() => _sortGroupFields.Clear();

        public void AddFilter(ScheduleFilter filter) => _filters.Add(filter);

        public ScheduleFilter GetFilter(int index) => _filters[index];

        public void ClearFilters() => _filters.Clear();
    }
}
