// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.PulldownButton, a button that opens a list of push buttons.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.UI
{
    public class PulldownButton : RibbonButton
    {
        private readonly List<RibbonItem> _items = new List<RibbonItem>();

        internal PulldownButton(PulldownButtonData data)
            : base(data)
        {
        }

        public PushButton AddPushButton(PushButtonData buttonData)
        {
            var button = (PushButton)Create(buttonData);
            _items.Add(button);
            return button;
        }

        public IList<PushButton> GetItems() => _items.OfType<PushButton>().ToList();
    }
}
