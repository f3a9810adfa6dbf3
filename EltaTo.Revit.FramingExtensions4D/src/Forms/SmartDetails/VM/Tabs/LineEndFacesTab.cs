/*
 * Tab view model for line end faces with no logic beyond its constructor, which hands the weakly
 * held add/remove delegates and their guard functions to MouseMoveChangeImageTabBase and then sets
 * the tab's tag and inner image.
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
    public class LineEndFacesTab : MouseMoveChangeImageTabBase
    {
        public LineEndFacesTab(
            WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction,
            WeakFunc<bool> canAddTab,
            WeakFunc<bool> canRemoveTab) : base(addTabAction, removeTabAction, canAddTab, canRemoveTab)
        {
            // The tag string identifies this kind of tab among the others in the Tabs folder.
            TAG = "LineEndFacesTab";
            // Builds a WPF pack URI into this assembly's embedded resources. Only the file name
            // goes through LocalizedFileNameProvider, so each localized image is looked up in the
            // same Tabs folder.
            TabInnerImage = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\" +
                            $"Forms\\SmartDetails\\Resources\\Images\\" +
                            $"Tabs\\{LocalizedFileNameProvider.GetLocalizedFileName("LineBasedEndFacesTree_Tab1_2D_X.png")}";
        }
    }
}
