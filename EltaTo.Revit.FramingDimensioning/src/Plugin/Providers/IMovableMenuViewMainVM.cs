using System;
using System.Collections.Generic;
using EltaTo.Revit.FramingDimensioning.Common.Executors;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Providers;

/// <summary>
/// The model of a floating task menu: its title and the tasks it lists; disposed when the menu
/// closes.
/// </summary>
public interface IMovableMenuViewMainVM : IDisposable
{
    string Title { get; }

    IEnumerable<TaskAction> CreateTaskActions();
}
