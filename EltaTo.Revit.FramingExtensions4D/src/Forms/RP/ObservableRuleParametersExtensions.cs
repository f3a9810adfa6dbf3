/*
 * Attaches one PropertyChanged handler to a collection of rule parameters and walks down into
 * nested parameter groups, so edits anywhere in the tree reach the same handler. The handler first
 * goes to the collection's own SetPropertyChanged. Groups recurse through this same method, and
 * two-column groups go through their own method, which calls back into it for each column.
 */
using EltaTo.Wpf.Extensions.ObservableCollections;
using System.ComponentModel;

namespace EltaTo.Revit.FramingExtensions4D.Forms.RP
{
  public static class ObservableRuleParametersExtensions
  {
    public static void SetPropertyChangedEventHandler<T>(this ObservableCollectionEx<T> collection, PropertyChangedEventHandler handler) where T : INotifyPropertyChanged
    {
      collection.SetPropertyChanged(handler);
      foreach (var elem in collection)
      {
        if (elem is RuleParameterGroup)
        {
          try
          {
            SetPropertyChangedEventHandler((elem as RuleParameterGroup).GroupParameters, handler);
            // Once a group has been handled, the two-column check is skipped. If the recursion
            // throws, the exception is swallowed and the loop moves on.
            continue;
          }
          catch
          {
            //ignored
          }
        }
        if (elem is RuleParametersTwoColumnsGroup)
        {
          try
          {
            (elem as RuleParametersTwoColumnsGroup).SetPropertyChangedEventHandler(handler);
          }
          catch
          {
            //ignored
          }
        }
      }
    }

  }

}
