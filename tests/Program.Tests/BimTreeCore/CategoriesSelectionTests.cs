/*
 * Tests the category selection view models: a flat list, a simple dialog that loads categories
 * from a provider, and a grouped one split by category kind. Each test builds CategoryVM items
 * with Vm, toggles IsSelected on them or AllSelected on the model, and checks the derived
 * selection lists. Some models only see their categories after ViewLoaded runs, so tests call it
 * before selecting. Single-choice mode, preselection by id and the dialog's close results are
 * covered.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.BimTreeCore.Models.Categories;
using EltaTo.Common.ValueProviders.Interfaces;
using Xunit;

namespace Program.Tests.BimTreeCore
{
    public class CategoriesSelectionTests
    {
        /// <summary>
        /// Uses the enum member's name as the category name and Model as the default kind.
        /// </summary>
        private static CategoryVM Vm(BuiltInCategory bic, CategoryType type = CategoryType.Model) =>
            new CategoryVM { Cat = new Category(bic, bic.ToString(), type) };

        /// <summary>
        /// A provider that always returns the same fixed categories.
        /// </summary>
        private class Categories : IProvider<IEnumerable<CategoryVM>>
        {
            private readonly CategoryVM[] categories;

            public Categories(params CategoryVM[] categories)
            {
                this.categories = categories;
            }

            public IEnumerable<CategoryVM> Provide() => categories;
        }

        [Fact]
        public void SelectingEveryCategoryTurnsAllSelectedOnAndUnselectingOneTurnsItOff()
        {
            var walls = Vm(BuiltInCategory.OST_Walls);
            var doors = Vm(BuiltInCategory.OST_Doors);
            var vm = new CategoriesSelectionViewModel(new[] { walls, doors });

            walls.IsSelected = true;
            // AllSelected follows the items: false while only walls are selected, true once doors
            // are too.
            Assert.False(vm.AllSelected);
            doors.IsSelected = true;
            Assert.True(vm.AllSelected);
            // The selection keeps the order of the available categories.
            Assert.Equal(new List<BuiltInCategory> { BuiltInCategory.OST_Walls, BuiltInCategory.OST_Doors }, vm.SelectedBuildInCategories);

            walls.IsSelected = false;
            Assert.False(vm.AllSelected);
            Assert.Equal(new[] { doors.Cat }, vm.SelectedCategories.ToList());
        }

        [Fact]
        public void AllSelectedSetsEveryCategoryAndOnlyOneCategoryKeepsTheLastChoiceAlone()
        {
            var walls = Vm(BuiltInCategory.OST_Walls);
            var doors = Vm(BuiltInCategory.OST_Doors);
            var windows = Vm(BuiltInCategory.OST_Windows);
            var vm = new CategoriesSelectionViewModel(new[] { walls, doors, windows });

            // Setting AllSelected pushes selection down to every category.
            vm.AllSelected = true;
            Assert.True(vm.AvailableCategories.All(c => c.IsSelected));

            vm.OnlyOneCategory = true;
            // In single-choice mode selecting doors clears walls and windows, and AllSelected
            // drops to false.
            doors.IsSelected = true;
            Assert.Equal(new List<BuiltInCategory> { BuiltInCategory.OST_Doors }, vm.SelectedBuildInCategories);
            Assert.False(vm.AllSelected);

            // Unselecting a category that is already off leaves the single choice untouched.
            windows.IsSelected = false;
            Assert.Equal(new List<BuiltInCategory> { BuiltInCategory.OST_Doors }, vm.SelectedBuildInCategories);
        }

        [Fact]
        public void TheSimpleDialogListsTheProvidedCategoriesPreselectsByIdAndClosesWithTheChoice()
        {
            var walls = Vm(BuiltInCategory.OST_Walls);
            var doors = Vm(BuiltInCategory.OST_Doors);
            // Preselection is given as category ids cast to int; the first argument is null here.
            var vm = new CategoriesSelectionSimpleViewModel(null, new Categories(walls, doors), new List<int> { (int)BuiltInCategory.OST_Doors });
            bool? closedWith = null;
            vm.Close += result => closedWith = result;

            // ViewLoaded fetches the categories from the provider and marks the preselected one.
            vm.ViewLoaded();
            Assert.Equal(new List<BuiltInCategory> { BuiltInCategory.OST_Doors }, vm.SelectedCategories.ToList());

            walls.IsSelected = true;
            Assert.True(vm.AllSelected);
            // Turning AllSelected off clears every category, including the preselected doors.
            vm.AllSelected = false;
            Assert.Empty(vm.SelectedCategories);

            // OK closes with true and Close with false, through the Close event.
            vm.OkCommand.Execute(null);
            Assert.True(closedWith);
            vm.CloseCommand.Execute(null);
            Assert.False(closedWith);
        }

        [Fact]
        public void TheSimpleDialogInSingleChoiceModeClearsTheOthers()
        {
            var walls = Vm(BuiltInCategory.OST_Walls);
            var doors = Vm(BuiltInCategory.OST_Doors);
            var vm = new CategoriesSelectionSimpleViewModel(null, new Categories(walls, doors), null, onlyOneCategory: true);
            vm.ViewLoaded();

            walls.IsSelected = true;
            // In single-choice mode the later selection wins, so only doors remain.
            doors.IsSelected = true;

            Assert.Equal(new List<BuiltInCategory> { BuiltInCategory.OST_Doors }, vm.SelectedCategories.ToList());
        }

        [Fact]
        public void GroupingSplitsCategoriesByKindAndCollectsTheSelectionOfEveryGroup()
        {
            var walls = Vm(BuiltInCategory.OST_Walls);
            var doors = Vm(BuiltInCategory.OST_Doors);
            var notes = Vm(BuiltInCategory.OST_DoorTags, CategoryType.Annotation);
            var members = Vm(BuiltInCategory.OST_AnalyticalMember, CategoryType.AnalyticalModel);
            // InitByExisting takes the preselected ids as longs and the categories to split by
            // kind.
            var vm = CategoriesSelectionWithGroupingViewModel.InitByExisting(null,
                new List<long> { (long)BuiltInCategory.OST_AnalyticalMember }, new List<CategoryVM> { walls, notes, doors, members });
            // Set before ViewLoaded, so the annotation group is already hidden when the groups are
            // built.
            vm.AnnotationCategoriesVisible = false;

            vm.ViewLoaded();

            // The model group lists doors before walls, unlike the input order.
            Assert.Equal(new[] { doors, walls }, vm.ModelCategories.AvailableCategories);
            Assert.Equal(new[] { notes }, vm.AnnotationCategories.AvailableCategories);
            Assert.True(vm.ModelCategories.CategoriesGroupVisible);
            Assert.False(vm.AnnotationCategories.CategoriesGroupVisible);
            // The analytical member is preselected from the id list.
            Assert.True(vm.AnalyticalModelCategories.AllSelected == false && members.IsSelected);

            notes.IsSelected = true;
            walls.IsSelected = true;
            // The selection is collected group by group: model, then annotation, then analytical.
            Assert.Equal(new List<BuiltInCategory> { BuiltInCategory.OST_Walls, BuiltInCategory.OST_DoorTags, BuiltInCategory.OST_AnalyticalMember },
                vm.SelectedBuiltInCategories);
            // Notes is the only annotation category, so selecting it makes that group
            // all-selected.
            Assert.True(vm.AnnotationCategories.AllSelected);
            Assert.Equal(4, vm.AllCategories.Count);
        }

        [Fact]
        public void WithGroupingSingleChoiceHoldsWithinEachGroup()
        {
            var walls = Vm(BuiltInCategory.OST_Walls);
            var doors = Vm(BuiltInCategory.OST_Doors);
            var notes = Vm(BuiltInCategory.OST_DoorTags, CategoryType.Annotation);
            var vm = CategoriesSelectionWithGroupingViewModel.InitByExisting(null, null, new List<CategoryVM> { walls, doors, notes });
            // Single choice applies within each group: doors replaces walls, but notes in the
            // annotation group stays selected.
            vm.OnlyOneCategory = true;
            vm.ViewLoaded();

            walls.IsSelected = true;
            notes.IsSelected = true;
            doors.IsSelected = true;

            Assert.Equal(new List<BuiltInCategory> { BuiltInCategory.OST_Doors, BuiltInCategory.OST_DoorTags }, vm.SelectedBuiltInCategories);
        }
    }
}
