/*
 * Tests check ScheduleManager. AddFields2 adds one field per parameter id to a wall schedule,
 * returns the new field ids in order, and uses the given element-and-parameter pairs to add
 * equality filters. It also adds one sort key, shows totals for the listed ids, and turns the Tree
 * id into a count field. SetFilters and SetSort take filters and sorting saved against fields of
 * other schedules and rebind them to the new schedule's field for the same parameter, skipping
 * entries with no such field.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Migrate2013.Schedules;
using Xunit;

namespace Program.Tests.RevitExtentions
{
    public class ScheduleManagerTests
    {
        private static readonly ElementId Mark = new ElementId(BuiltInParameter.ALL_MODEL_MARK);
        private static readonly ElementId Length = new ElementId(BuiltInParameter.CURVE_ELEM_LENGTH);
        /// <summary>
        /// The assertions show this id produces a count field rather than a parameter field.
        /// </summary>
        private static readonly ElementId Tree = new ElementId(-181818L);

        private readonly Document _doc = new Document();
        private readonly Element _wall;

        public ScheduleManagerTests()
        {
            // Only _wall, with mark W-1, is used for filtering, and W-2 just exists in the
            // document as a second wall.
            _wall = Wall("W-1", 3.0);
            Wall("W-2", 4.0);
        }

        private Element Wall(string mark, double length)
        {
            var wall = new Element(_doc) { Category = Category.GetCategory(_doc, BuiltInCategory.OST_Walls) };
            wall.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).Set(mark);
            wall.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH).Set(length);
            return wall;
        }

        /// <summary>
        /// Each call creates a new walls-category schedule with no fields yet.
        /// </summary>
        private ViewSchedule WallSchedule() => ViewSchedule.CreateSchedule(_doc, new ElementId(BuiltInCategory.OST_Walls));

        [Fact]
        public void FieldsAreAddedWithTheElementsFilterTheFirstSortKeyTotalsAndACountForTheTree()
        {
            var schedule = WallSchedule();
            // The last list names the ids whose fields should show totals.
            var ids = new ScheduleManager().AddFields2(schedule, _doc, new List<ElementId> { Mark, Length, Tree },
                new List<ElementAndParameter> { new ElementAndParameter(_wall, Mark) }, new List<ElementId> { Length });

            var fields = schedule.GetExistingScheduleFields();
            Assert.Equal(fields.Select(f => f.FieldId), ids);
            // The count field has an invalid parameter id because it is not bound to any
            // parameter.
            Assert.Equal(new[] { Mark, Length, ElementId.InvalidElementId }, fields.Select(f => f.ParameterId));
            Assert.Equal(ScheduleFieldType.Count, fields[2].FieldType);
            Assert.False(schedule.Definition.IsItemized);

            var filter = schedule.Definition.GetFilter(0);
            // The filter compares the first field, Mark, for equality with _wall's value W-1.
            Assert.Equal((fields[0].FieldId, ScheduleFilterType.Equal, "W-1"), (filter.FieldId, filter.FilterType, filter.GetStringValue()));
            Assert.Equal(1, schedule.Definition.GetSortGroupFieldCount());

            Assert.Equal((ScheduleFieldDisplayType.Standard, ScheduleFieldDisplayType.Totals), (fields[0].DisplayType, fields[1].DisplayType));
            // Worked numbers: the width 3/12 is 0.25 ft. The first field is aligned left and the
            // totals field is centred.
            Assert.Equal((3.0 / 12.0, ScheduleHorizontalAlignment.Left, ScheduleHorizontalAlignment.Center),
                (fields[0].GridColumnWidth, fields[0].HorizontalAlignment, fields[1].HorizontalAlignment));
        }

        [Fact]
        public void SavedFiltersAndSortingAreBoundToTheFieldOfTheirParameterAndKeptWhenNoneMatches()
        {
            var saved = WallSchedule();
            // This field belongs to another schedule, so its FieldId differs from the new
            // schedule's length field.
            var savedLength = saved.Definition.AddField(new SchedulableField(ScheduleFieldType.Instance, Length));
            // Cost is never added to the new schedule, so anything saved against it has no field
            // to bind to.
            var savedCost = new ViewSchedule(_doc).Definition.AddField(new SchedulableField(ScheduleFieldType.Instance, new ElementId(BuiltInParameter.ALL_MODEL_COST)));
            var schedule = WallSchedule();
            var manager = new ScheduleManager();
            // No totals list is passed here.
            manager.AddFields2(schedule, _doc, new List<ElementId> { Mark, Length }, new List<ElementAndParameter>());
            var length = schedule.GetExistingScheduleFields()[1];

            var lengthFilter = new ScheduleFilter(savedLength.FieldId, ScheduleFilterType.GreaterThan, 3.5);
            var lengthSort = new ScheduleSortGroupField(savedLength.FieldId, ScheduleSortOrder.Descending);
            // The cost filter is skipped, while the length filter object itself is added with its
            // FieldId rewritten to the new length field.
            manager.SetFilters(schedule, new List<ScheduleFieldExtended>
            {
                new ScheduleFieldExtended { Field = savedCost, Filter = new ScheduleFilter(savedCost.FieldId, ScheduleFilterType.Contains, "x") },
                new ScheduleFieldExtended { Field = savedLength, Filter = lengthFilter },
            });
            manager.SetSort(schedule, new List<ScheduleSortGroupFieldExtended> { new ScheduleSortGroupFieldExtended { Field = savedLength, SortField = lengthSort } });

            Assert.Same(lengthFilter, schedule.Definition.GetFilter(0));
            Assert.Equal(length.FieldId, lengthFilter.FieldId);
            Assert.Equal(length.FieldId, lengthSort.FieldId);
            Assert.Equal(1, schedule.Definition.GetSortGroupFieldCount());

            // A call in which no filter matches leaves the filter already set in place.
            manager.SetFilters(schedule, new List<ScheduleFieldExtended>
            {
                new ScheduleFieldExtended { Field = savedCost, Filter = new ScheduleFilter(savedCost.FieldId, ScheduleFilterType.Contains, "x") },
            });
            Assert.Same(lengthFilter, schedule.Definition.GetFilter(0));
        }
    }
}
