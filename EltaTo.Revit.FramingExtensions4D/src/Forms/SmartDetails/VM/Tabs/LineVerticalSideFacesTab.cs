/*
 * Tab view model for line vertical side faces. The constructor only forwards the weak add/remove
 * delegates and guards to MouseMoveChangeImageTabBase and sets the tag and inner image.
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
    public class LineVerticalSideFacesTab : MouseMoveChangeImageTabBase
    {
        public LineVerticalSideFacesTab(
            WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction,
            WeakFunc<bool> canAddTab,
            WeakFunc<bool> canRemoveTab) : base(addTabAction, removeTabAction, canAddTab, canRemoveTab)
        {
            // The tag matches the class name, which keeps this tab distinct from the plain
            // side-faces tab.
            TAG = "LineVerticalSideFacesTab";
            // The resource name has no "Tree" segment, unlike the other line-based tab images, so
            // renaming resources must keep this spelling in step.
            TabInnerImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\" +
                            $"Forms\\SmartDetails\\Resources\\Images\\" +
                            $"Tabs\\{LocalizedFileNameProvider.GetLocalizedFileName("LineBasedVerticalSideFaces_Tab1_2D_X.png")}";
        }
    }
}
