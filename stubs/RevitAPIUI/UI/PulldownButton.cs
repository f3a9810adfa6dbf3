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

        /// <summary>Positions in the list after which a separator line is drawn.</summary>
        public IList<int> Separators { get; } = new List<int>();

        public void AddSeparator() => Separators.Add(_items.Count);

        public IList<PushButton> GetItems() => _items.OfType<PushButton>().ToList();
    }
}
