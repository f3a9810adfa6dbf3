/*
 * Tab view model for copying along line top and bottom faces. The constructor forwards the weak
 * add/remove delegates and guards to MouseMoveChangeImageTabBase and sets the tag and inner image.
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
    public class LineTopBottomBasedCopyTab : MouseMoveChangeImageTabBase
    {
        public LineTopBottomBasedCopyTab(
            WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction,
            WeakFunc<bool> canAddTab,
            WeakFunc<bool> canRemoveTab) : base(addTabAction, removeTabAction, canAddTab, canRemoveTab)
        {
            // Gives this tab a tag of its own, separate from LineTopBottomBasedTab.
            TAG = "LineTopBottomBasedCopyTab";
            // Uses the same localized top/bottom faces image as LineTopBottomBasedTab, so these
            // two tabs differ only in their tag.
            TabInnerImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\" +
                            $"Forms\\SmartDetails\\Resources\\Images\\" +
                            $"Tabs\\{LocalizedFileNameProvider.GetLocalizedFileName("LineBasedTopBottomFacesTree_Tab1_2D_X.png")}";
        }
    }
}
