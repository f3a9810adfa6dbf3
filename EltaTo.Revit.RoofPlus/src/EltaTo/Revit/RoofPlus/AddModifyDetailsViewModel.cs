/*
 * Builds the floating details menu in the same pattern as the bracing menu. Its title joins the
 * component display name and the localized menu name, and a static disposed flag is cleared by the
 * constructor and set by Dispose. CreateTaskActions lazily yields five command actions: the
 * configuration action alone on row "0", and the add, modify, update and delete actions on row
 * "1".
 */
using System;
using System.Collections.Generic;
using EltaTo.Revit.FramingDimensioning.Common.Executors;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using EltaTo.Revit.RoofPlus.Commands;
using Autodesk.Revit.UI;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Wpf.Controls.CustomControls.ToolTips;

namespace EltaTo.Revit.RoofPlus;

internal class AddModifyDetailsViewModel : IMovableMenuViewMainVM, IDisposable
{
    public string Title { get; set; }
    /// <summary>
    /// Separate from the other menu view models' flags but shared by every instance of this class;
    /// true until the first construction.
    /// </summary>
    private static bool _disposed = true;
    public static bool Disposed => _disposed;

    public void Dispose()
    {
        _disposed = true;
    }

    public AddModifyDetailsViewModel()
    {
        Title = $"{ConfigAppDomain.GetComponentDisplayName()}. {Ac.Mui.Localization.GetString("cShowDetailsFloatingMenu")}";
        _disposed = false;
    }

    IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
    {
        // Every tooltip body in this menu comes from Core.GetTooltip, using the same key as the
        // label.
        yield return new TaskAction(x => cDetailConfiguration.Execute(x),
            (Ac.Mui.Localization.GetString("cDetailConfiguration")),
            rowNumber: "0",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cDetailConfiguration"),
                Core.GetTooltip("cDetailConfiguration")));

        yield return new TaskAction(x => cAddDetailsWithConfiguration.Execute(x),
            (Ac.Mui.Localization.GetString("cAddDetailsWithConfiguration")),
            rowNumber: "1",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cAddDetailsWithConfiguration"),
                Core.GetTooltip("cAddDetailsWithConfiguration")));

        yield return new TaskAction(x => cModifyDetails.Execute(x),
            (Ac.Mui.Localization.GetString("cModifyDetails")),
            rowNumber: "1",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cModifyDetails"),
                Core.GetTooltip("cModifyDetails")));

        yield return new TaskAction(x => cUpdateDetails.Execute(x),
            (Ac.Mui.Localization.GetString("cUpdateDetails")),
            rowNumber: "1",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cUpdateDetails"),
                Core.GetTooltip("cUpdateDetails")));

        yield return new TaskAction(x => cDeleteFrameDetails.Execute(x),
            (Ac.Mui.Localization.GetString("cDeleteFrameDetails")),
            rowNumber: "1",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cDeleteFrameDetails"),
                Core.GetTooltip("cDeleteFrameDetails")));
    }
}
