/*
 * Supplies the choices for the combo box that picks which Revit category a rule's filter
 * parameters come from, and stores the pick directly on the rule. Init runs once from the
 * constructor: it gathers candidate categories, wraps each with its LabelUtils label, sorts them
 * by Name, and switches the rule to the first entry if its stored category is not offered.
 * CurrentItem holds no state of its own; it reads and writes the rule's FilterParameterCategory,
 * and every write publishes CategoriesForParametersChangedEvent before raising the property
 * change.
 */
using Autodesk.Revit.DB;
using EltaTo.CommonControls.UI.DisplayModel;
using EltaTo.Common.Model;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using Prism.Events;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    public class FilterParametersCategoryComboboxVm : ComboBoxVm<BuiltInCategory>
    {
        private readonly IRuleTaggingMeasure _rule;
        private readonly IEventAggregator _eventAggregator;

        public FilterParametersCategoryComboboxVm(IRuleTaggingMeasure rule, IEventAggregator eventAggregator)
        {
            _rule = rule;
            _eventAggregator = eventAggregator;
            Init();
        }

        private void Init()
        {
            AvailableItems = new ObservableCollection<DisplayModel<BuiltInCategory>>();

            foreach (var availableCategory in GetAvailableCategories())
            {
                AvailableItems.Add(new DisplayModel<BuiltInCategory>(availableCategory.ToString(), LabelUtils.GetLabelFor(availableCategory), availableCategory));
            }

            // The sorted copy replaces the collection instance rather than reordering the one
            // built above.
            AvailableItems = new ObservableCollection<DisplayModel<BuiltInCategory>>(AvailableItems.OrderBy(x => x.Name));

            // This correction happens only when the list is non-empty; with no categories, the
            // rule keeps its stored category. Because it goes through the setter, it also
            // publishes the change event during construction.
            if (AvailableItems.Any() && AvailableItems.All(x => x.Value != CurrentItem))
            {
                CurrentItem = AvailableItems.FirstOrDefault()!.Value;
            }
        }

        public override BuiltInCategory CurrentItem
        {
            get => _rule.FilterParameterCategory;
            set
            {
                // The rule is updated before publishing, so subscribers that read the rule see the
                // new category.
                _rule.FilterParameterCategory = value;
                _eventAggregator.GetEvent<CategoriesForParametersChangedEvent>().Publish();
                OnPropertyChanged(nameof(CurrentItem));
            }
        }

        private IEnumerable<BuiltInCategory> GetAvailableCategories()
        {
            // The candidates are the base multi-category list plus the list added for later
            // platform versions.
            var availableCategories = new List<BuiltInCategory>(FilterParametersSettings.AvailableCategoriesForMultiCategoryRules);

            availableCategories.AddRange(FilterParametersSettings.AvailableCategoriesForMultiCategoryRules2023Onwards);

            if (_rule is TaggingRule)
            {
                // Except is set-based, so for tagging rules it also drops any category that
                // appears in both source lists; other rules keep such duplicates.
                availableCategories = availableCategories.Except(FilterParametersSettings.SmartTagsSystemUnsupportedDuplicatingFamilyCategories).ToList();
            }

            // Face- or host-point-based details, and rules without multi-category filters, skip
            // the smart-dimension exclusion list.
            if (_rule.IsFaceOrHostPointBasedDetails() || !_rule.IsMultiCategoryFiltersAvailable())
            {
                return availableCategories.ToList();
            }

            return availableCategories.Where(bic => !DefaultMeasureConfigurationFactory
                .SmartDimensionsExcludedCategoriesFromAllModelCategories.Contains(bic));
        }
    }
}
