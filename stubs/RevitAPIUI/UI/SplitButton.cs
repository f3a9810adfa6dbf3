// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.SplitButton, a pull-down whose face runs one of its push buttons.
namespace Autodesk.Revit.UI
{
    public class SplitButton : PulldownButton
    {
        internal SplitButton(SplitButtonData data)
            : base(data)
        {
        }

        /// <summary>When true, the face shows the push button run last; else it keeps its first one.</summary>
        public bool IsSynchronizedWithCurrentItem { get; set; } = true;
    }
}
