/*
 * Filter set view model for Revit elements and parameters; it only passes its
 * RecursiveFilterSetModel to the generic FilterSetViewModel base.
 */
using Autodesk.Revit.DB;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using EltaTo.Common.Filtering.Model;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel
{
    public class FiltersViewModel : FilterSetViewModel<Element, Parameter, object>
    {
     
        public FiltersViewModel(RecursiveFilterSetModel model) : base(model)
    {
        
    }
        

    }
}
