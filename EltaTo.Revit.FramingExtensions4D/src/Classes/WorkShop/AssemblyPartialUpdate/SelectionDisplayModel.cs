/*
 * Adds a nullable checked state to DisplayModel; the view model treats null as mixed.
 */
using EltaTo.Common.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate
{
   public class SelectionDisplayModel<T> : DisplayModel<T>
   {
      private bool? _isChecked;

      public bool? IsChecked
      {
         get => _isChecked;
         set { SetProperty(ref _isChecked, value); }
      }
   }
}
