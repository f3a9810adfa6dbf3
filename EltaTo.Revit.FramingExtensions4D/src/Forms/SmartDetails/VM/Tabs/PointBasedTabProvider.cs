/*
 * Tab view model for point-based placement. Like the line-based tabs, its constructor passes the
 * weak add/remove delegates and guards to MouseMoveChangeImageTabBase and sets a tag and the point
 * top/bottom faces image. The class also declares a GDI interop entry point.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using Autodesk.Revit.DB;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class PointBasedTabProvider : MouseMoveChangeImageTabBase
    {
        /// <summary>
        /// P/Invoke binding to GDI's DeleteObject, which releases a GDI handle such as one returned
        /// by Bitmap.GetHbitmap and returns false on failure.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject([In] IntPtr hObject);
        public PointBasedTabProvider(
            WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction,
            WeakFunc<bool> canAddTab,
            WeakFunc<bool> canRemoveTab) : base(addTabAction, removeTabAction, canAddTab, canRemoveTab)
        {
            // The tag "PointBased" has no "Tab" suffix, unlike the line-based tabs.
            TAG = "PointBased";
            // Pack URI into this assembly's resources for the localized point top/bottom faces
            // image.
            TabInnerImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\" +
                            $"Forms\\SmartDetails\\Resources\\Images\\" +
                            $"Tabs\\{LocalizedFileNameProvider.GetLocalizedFileName("PointTopBottomFacesTree_Tab1_2D_X.png")}";
        }
    }
}
