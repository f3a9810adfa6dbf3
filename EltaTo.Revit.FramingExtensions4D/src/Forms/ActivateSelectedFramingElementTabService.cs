using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Opens the configuration window of a frame at the settings of the member the user picked:
    /// the category whose tabs set that kind of member, and that tab.
    /// </summary>
    public class ActivateSelectedFramingElementTabService
    {
        private readonly MainWindow _window;
        private readonly TotalFrame _frame;
        private readonly Element _selectedElement;

        public ActivateSelectedFramingElementTabService(MainWindow window, TotalFrame frame, Element selectedElement)
        {
            _window = window;
            _frame = frame;
            _selectedElement = selectedElement;
        }

        /// <summary>
        /// Selects the category and the tab of the picked member's kind; a member the frame does
        /// not hold, or a kind no tab sets, leaves the window as it is.
        /// </summary>
        public void ActivateFramingElementTab()
        {
            if (_window?.WPF?.TreeTabs == null || _frame == null || _selectedElement == null)
            {
                return;
            }

            var studType = _frame.GetStudTypeOfElement(_selectedElement);
            if (studType == StudType.INVALID)
            {
                return;
            }

            foreach (var treeTab in _window.WPF.TreeTabs)
            {
                var provider = treeTab.RuleParamProvider?.FirstOrDefault(x => x != null && x.IsVisible && x.StudsType == studType);
                if (provider != null)
                {
                    _window.listBox.SelectedItem = treeTab;
                    _window.tc.SelectedItem = provider;
                    return;
                }
            }
        }

        /// <summary>
        /// Every element of the type in the visual tree under the parent, depth first.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
            {
                yield break;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found)
                {
                    yield return found;
                }

                foreach (var nested in FindVisualChildren<T>(child))
                {
                    yield return nested;
                }
            }
        }
    }
}
