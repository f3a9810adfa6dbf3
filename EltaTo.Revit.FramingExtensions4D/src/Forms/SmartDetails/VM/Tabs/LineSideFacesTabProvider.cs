/*
 * Tab view model for line side faces. Its constructor only passes the weak add/remove delegates
 * and their guards to MouseMoveChangeImageTabBase, then sets the tab tag and the image shown
 * inside the tab.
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
    public class LineSideFacesTabProvider : MouseMoveChangeImageTabBase
    {
        public LineSideFacesTabProvider(
            WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction,
            WeakFunc<bool> canAddTab,
            WeakFunc<bool> canRemoveTab) : base(addTabAction, removeTabAction, canAddTab, canRemoveTab)
        {
            // The tag drops the "Provider" suffix of the class name, so any lookup by tag must use
            // this exact string rather than the type name.
            TAG = "LineSideFacesTab";
            // Pack URI into this assembly's resources, with the side-faces image name swapped for
            // its localized variant by LocalizedFileNameProvider.
            TabInnerImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\" +
                            $"Forms\\SmartDetails\\Resources\\Images\\" +
                            $"Tabs\\{LocalizedFileNameProvider.GetLocalizedFileName("LineBasedSideFacesTree_Tab1_2D_X.png")}";
        }
    }
}
