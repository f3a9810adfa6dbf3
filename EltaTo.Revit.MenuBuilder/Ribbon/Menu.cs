using System.Collections.Generic;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.MenuBuilder.Ribbon
{
    /// <summary>
    /// Makes the items of a menu builder's ribbon: push buttons of command classes, separators,
    /// split buttons, stacks and pull-downs.
    /// </summary>
    public class Menu
    {
        private readonly MenuBuilder _menuBuilder;

        public Menu(MenuBuilder menuBuilder)
        {
            _menuBuilder = menuBuilder;
        }

        /// <summary>
        /// A push button running <typeparamref name="T"/>, captioned by the localized class name; a
        /// command shown twice in one panel gets a <paramref name="uniqueName"/> for its second button.
        /// </summary>
        public IMenuItem CreatePushItem<T>(string uniqueName = null) where T : IExternalCommand
        {
            return new PushMenuItem
            {
                Name = uniqueName ?? typeof(T).Name,
                Title = _menuBuilder.GetLocalizedString(typeof(T).Name),
                CommandName = typeof(T).Name,
                ClassName = typeof(T).FullName
            };
        }

        public IMenuItem CreateSeparator(string name = null)
        {
            return new SeparatorMenuItem { Name = name };
        }

        public IMenuItem CreateSplitMenuItem(SplitMenuItem item)
        {
            item.Title ??= _menuBuilder.GetLocalizedString(item.Name);
            return item;
        }

        public IMenuItem CreateStackMenuItem(StackMenuItem item)
        {
            item.Title ??= _menuBuilder.GetLocalizedString(item.Name);
            return item;
        }

        public IMenuItem CreatePullDownItem(string name, string title, List<IMenuItem> items, bool cutItemsInTwoRows = false)
        {
            return new PulldownMenuItem { Name = name, Title = title, Items = items, CutItemsInTwoRows = cutItemsInTwoRows };
        }
    }
}
