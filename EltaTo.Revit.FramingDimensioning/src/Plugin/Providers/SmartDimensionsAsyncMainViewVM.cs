using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using EltaTo.Common.Excecutors.Implementations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers;
using EltaTo.Revit.FramingDimensioning.Common.Executors;
using EltaTo.Revit.FramingDimensioning.Common.Selectors;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using EltaTo.Wpf.Controls.CustomControls.ToolTips;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Providers;

/// <summary>
/// The floating menu of the smart dimensions: the configurations, the jobs on the whole view
/// and the jobs on the selected elements or a picked dimension. Only one menu is open at a
/// time, through a flag shared by all instances.
/// </summary>
public class SmartDimensionsAsyncMainViewVM : IMovableMenuViewMainVM
{
    private static bool _disposed = true;

    private readonly bool _saveDimensionWithElements;
    private readonly Func<string> _configurationPathProvider;
    private readonly ActionExecutor _actionExecutor;

    /// <summary>
    /// The configuration folder is asked for each time a job starts.
    /// </summary>
    public SmartDimensionsAsyncMainViewVM(bool saveDimensionWithElements, Func<string> configurationPathProvider, UIApplication uiApp)
    {
        Title = Localization.GetString("smartDimensions");
        _saveDimensionWithElements = saveDimensionWithElements;
        _configurationPathProvider = configurationPathProvider;
        _actionExecutor = new ActionExecutor(uiApp);
        _disposed = false;
    }

    public string Title { get; set; }

    public static bool Disposed => _disposed;

    public void Dispose()
    {
        _disposed = true;
    }

    IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
    {
        yield return CreateTaskAction("openConfigurations", "1", uiApp =>
        {
            var start = new OpenConfigurations(_configurationPathProvider());
            start.SetActionExecutor(_actionExecutor);
            start.Start(uiApp);
        });
        yield return CreateTaskAction("openConfigLocations", "1", uiApp => new OpenConfigLocations(_configurationPathProvider()).Start(uiApp));
        yield return CreateTaskAction("openElementConfiguration", "1", uiApp => new OpenElementConfiguration(_configurationPathProvider()).Start(uiApp));

        yield return CreateTaskAction("dimensionElementsInView", "2", DimensionElementsInView);
        yield return CreateTaskAction("updateDimensionsInView", "2", uiApp => new UpdateDimensionsInView(_configurationPathProvider()).Start(uiApp));
        yield return CreateTaskAction("deleteDimensionsInView", "2", uiApp => new DeleteDimensionsInView(_configurationPathProvider()).Start(uiApp));

        yield return CreateTaskAction("dimensionSelectedElements", "3", DimensionSelectedElements);
        yield return CreateTaskAction("dimensionElement", "3", uiApp => new DimensionElement(_configurationPathProvider()).Start(uiApp));
        yield return CreateTaskAction("updateDimensions", "3", uiApp => new UpdateDimensions(_configurationPathProvider()).Start(uiApp));
        yield return CreateTaskAction("modifyDimensions", "3", uiApp =>
        {
            var start = new ModifyDimensions(_configurationPathProvider());
            start.SetActionExecutor(_actionExecutor);
            start.Start(uiApp);
        });
        yield return CreateTaskAction("deleteDimensions", "3", uiApp => new DeleteDimensions(_configurationPathProvider()).Start(uiApp));
    }

    /// <summary>
    /// Dimensions the elements the active view shows, by a configuration the user chooses.
    /// </summary>
    public void DimensionElementsInView(UIApplication uiApp)
    {
        var viewProvider = new ActiveViewProvider(uiApp.ActiveUIDocument);
        new DimensionElements(new ElementsSelectorFromView(viewProvider), _saveDimensionWithElements, _configurationPathProvider()).Start(uiApp);
    }

    /// <summary>
    /// Dimensions the selected elements, by a configuration the user chooses.
    /// </summary>
    public void DimensionSelectedElements(UIApplication uiApp)
    {
        new DimensionElements(new ElementsSelectorFromSelection(uiApp.ActiveUIDocument), _saveDimensionWithElements, _configurationPathProvider()).Start(uiApp);
    }

    private static TaskAction CreateTaskAction(string key, string group, Action<UIApplication> action)
    {
        return new TaskAction(action, Localization.GetString(key), group,
            new CustomTooltip(Localization.GetString(key), Localization.GetString(key + "Tooltip")));
    }
}
