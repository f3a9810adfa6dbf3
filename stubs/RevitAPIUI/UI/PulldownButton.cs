// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.PulldownButton, a button that keeps the push buttons added
// to it.
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    public class PulldownButton : RibbonButton
    {
        private readonly List<PushButton> _items = new List<PushButton>();

        internal PulldownButton(PulldownButtonData pulldownButtonData)
            : base(pulldownButtonData)
        {
        }

        public PushButton AddPushButton(PushButtonData buttonData)
        {
            var button = new PushButton(buttonData);
            _items.Add(button);
            return button;
        }

        public void AddSeparator()
        {
        }

        public IList<PushButton> GetItems() => new List<PushButton>(_items);
    }
}
