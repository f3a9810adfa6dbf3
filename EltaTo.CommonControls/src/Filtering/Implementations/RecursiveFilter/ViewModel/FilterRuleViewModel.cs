/*
 * Binds one persisted filter rule to the filter view-model base, and each setter writes through to
 * the wrapped PersistedFilterWithBooleanOperation, so edits land directly in the stored model. The
 * rule keeps a reference to its parent set, which it uses to remove itself from the parent's
 * view-model list and from the parent model's filter list. RemoveRuleCommand stays null until
 * SetExecuteRemoveRuleCommand is called.
 */
using System;
using System.Windows;
using Ac.Mui;
using Ac.Mui.AddedResxClasses;
using Autodesk.Revit.DB;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Filtering.Model;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel
{
    public class FilterRuleViewModel : FilterVmModelExtended<Element, Parameter, object>
    {
        /// <summary>
        /// Must be assigned before the remove command runs, because ExecuteRemoveRuleCommand
        /// dereferences it without a null check.
        /// </summary>
        private FiltersViewModel _parentSet;
        private readonly PersistedFilterWithBooleanOperation _filterModel;
        public RelayCommand RemoveRuleCommand { get; set; }

        public FiltersViewModel Parent
        {
            get => _parentSet;
            set => SetProperty(ref _parentSet, value);
        }

        public FilterRuleViewModel(PersistedFilterWithBooleanOperation filterModel)
        {
            _filterModel = filterModel;
        }

        public override string CurrentSearchTerm
        {
            get => _filterModel.Criteria;
            set
            {
                var criteria = value;
                try
                {
                    //since most criteria do not use this we need to check if value is null to be save
                    if (_filterModel.CriteriaApi != null || value != null)
                    {
                        // With no current filter or converter, the whole chain yields null and
                        // clears CriteriaApi. If Convert returns null, ToString throws, the catch
                        // swallows it, and CriteriaApi keeps its old value.
                        _filterModel.CriteriaApi =
                            CurrentFilter?.CriteriaValueConverterToApi?.Convert(criteria,true).ToString();
                    }
                }
                catch
                {
                    // ignored
                }

                _filterModel.Criteria = criteria;
                //forcefully call notify, since value changed by the _filterModel.CriteriaApi being changed by the converter
                var oldValue = String.Empty;
                // A fresh local is passed instead of a backing field, so SetProperty compares
                // against an empty string and is used only to raise the change notification.
                SetProperty(ref oldValue, value);
            }
        }

        public override ICriteriaComparer<Element, Parameter, object>  CurrentCriteria
        {
            get => base.CurrentCriteria;
            // A null value still reaches the base, but the model keeps the previously stored
            // criteria Guid.
            set
            {
                if(value!=null)
                    _filterModel.FilterCriteriaGuid = value.Guid;
                base.CurrentCriteria = value;
            }
        }
        public override FilterBooleanOperation CurrentBooleanOperation
        {
            get => _filterModel.BooleanOperation;
            // Reads and writes the model directly, with no change notification from this setter.
            set => _filterModel.BooleanOperation = value;
        }
        
        public override IFilterBy<Element, Parameter, object> CurrentFilter
        {
            get => base.CurrentFilter;
            set
            {
                if(value!=null)
                    _filterModel.FilterByGuid = value.Guid;
                base.CurrentFilter = value;
            }
        }

     

        public void ExecuteRemoveRuleCommand(object obj)
        {
            Parent.Filters.Remove(this);
            Parent.Model?.Filters?.Remove(_filterModel);
        }

       

        public void SetExecuteRemoveRuleCommand()
        {
            RemoveRuleCommand = new RelayCommand(this.ExecuteRemoveRuleCommand);
        }
    }
}
