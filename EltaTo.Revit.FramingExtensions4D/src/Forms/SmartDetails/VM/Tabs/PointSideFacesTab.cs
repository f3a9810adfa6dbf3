/*
 * Same setup as the end-faces tab, with its own tag and image. The four weak delegates go
 * unchanged to MouseMoveChangeImageTabBase, and the image is a pack URI into this assembly's
 * resources.
 */
using System.Runtime.InteropServices;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class PointSideFacesTab : MouseMoveChangeImageTabBase
    {
        /// <summary>
        /// Same GDI DeleteObject import as in the end-faces tab. It takes a raw handle as nint.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern bool DeleteObject(nint hObject);

        public PointSideFacesTab(
            WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction,
            WeakFunc<bool> canAddTab,
            WeakFunc<bool> canRemoveTab)
            : base(addTabAction, removeTabAction, canAddTab, canRemoveTab)
        {
            // Set in the constructor body, after the base constructor has already run.
            TAG = "PointSideFacesTab";
            // The file name is resolved by LocalizedFileNameProvider before it is joined to the
            // fixed resource folder path.
            TabInnerImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\" + LocalizedFileNameProvider.GetLocalizedFileName("PointSideFacesTree_Tab1_2D_X.png");
        }
    }
}
