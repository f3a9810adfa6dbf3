using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using EltaTo.Revit.SmartTags.QuickMenu;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.SmartTags.ConfigWindows;

/// <summary>
/// Its called every time the Smart Tags Panel is requested. If the panel of this type is already open nothing happens.
/// </summary>
public class ShowSmartTagsPanel : ICommandStart
{
    public Result Start(UIApplication uiApp)
    {
        // Returns Succeeded without doing anything while a menu view model is still undisposed, so
        // at most one panel is open.
        if (!SmartTagsAsyncMainViewVM.Disposed) return Result.Succeeded;

        var viewModel = new SmartTagsAsyncMainViewVM(uiApp);
       
        // The view model is created first, which clears the shared disposed flag before the view
        // opens.
        return new OpenAsyncCollapsableSubView(uiApp, null).Start(uiApp, viewModel, false, 0d);
    }
}
