using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// The king stud tabs of an opening.
    /// </summary>
    public static class KingSimpleAndCustomVm
    {
        /// <summary>
        /// The membership test of a tab tied to no framing element: no member belongs to it.
        /// </summary>
        public static WeakFunc<string, bool> GetNonExistingElementBelongs()
        {
            return new WeakFunc<string, bool>(uid => false);
        }
    }
}
