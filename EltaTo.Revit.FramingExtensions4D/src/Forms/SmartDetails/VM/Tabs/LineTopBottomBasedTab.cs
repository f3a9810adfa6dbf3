/*
 * Tab view model for line top and bottom faces. Its constructor passes the weak add/remove
 * delegates and guard functions to MouseMoveChangeImageTabBase, then fixes the tab tag and inner
 * image.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using Autodesk.Revit.DB;
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class LineTopBottomBasedTab : MouseMoveChangeImageTabBase
    {
        public LineTopBottomBasedTab(
            WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction,
            WeakFunc<bool> canAddTab,
            WeakFunc<bool> canRemoveTab) : base(addTabAction, removeTabAction, canAddTab, canRemoveTab)
        {
            // The tag is the value that tells this tab apart from LineTopBottomBasedCopyTab, which
            // shows the same image.
            TAG = "LineTopBottomBasedTab";
            // Pack URI into this assembly's Tabs image folder. The file name is first passed
            // through LocalizedFileNameProvider to get the language-specific variant.
            TabInnerImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\" +
                            $"Forms\\SmartDetails\\Resources\\Images\\" +
                            $"Tabs\\{LocalizedFileNameProvider.GetLocalizedFileName("LineBasedTopBottomFacesTree_Tab1_2D_X.png")}";
        }
    }
}
