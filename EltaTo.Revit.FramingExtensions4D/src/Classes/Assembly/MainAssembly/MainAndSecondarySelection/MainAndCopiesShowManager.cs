using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.UI;
using EltaTo.Common.UI;
using EltaTo.Revit.FramingDimensioning.Common.Executors;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection.Commands;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection
{
    /// <summary>
    /// Shows the floating menus of the framing tools: modeless windows whose commands run through
    /// the host's external event, so they may change the model while the menu stays open.
    /// </summary>
    public class MainAndCopiesShowManager
    {
        /// <summary>
        /// The floating menus open now, by title.
        /// </summary>
        private static readonly Dictionary<string, Window> OpenMenus = new Dictionary<string, Window>();

        /// <summary>
        /// A menu of the same title that is open already is brought to the front instead of opened
        /// twice. A provider that shows no other menus closes the ones open before it.
        /// </summary>
        public Result ShowFloatingMenu(UIApplication uiApp, FramingAssembliesCommandProvider commandProvider, string title, double minWidth)
        {
            if (OpenMenus.TryGetValue(title, out var openMenu))
            {
                openMenu.Activate();
                return Result.Succeeded;
            }

            if (!commandProvider.ShowOtherMenus)
            {
                foreach (var menu in OpenMenus.Values.ToList())
                {
                    menu.Close();
                }
            }

            var viewModel = new AsyncMainViewModel(new AsyncExecutor(uiApp), commandProvider);
            var view = new AsyncMainView(viewModel) { Title = title, MinWidth = minWidth };

            view.Closed += (sender, e) => OpenMenus.Remove(title);
            OpenMenus[title] = view;

            RevitOwnerWindowHandler.SetOwner(view);
            view.Show();

            return Result.Succeeded;
        }
    }
}
