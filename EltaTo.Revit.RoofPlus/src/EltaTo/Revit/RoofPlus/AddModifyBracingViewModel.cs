/*
 * Builds the floating bracing menu. The constructor sets the window title and clears the shared
 * disposed flag, and CreateTaskActions lazily yields one TaskAction per bracing command, each
 * binding a command's Execute to a localized label, a row number and a tooltip. Single-brace
 * actions go on row "0" and group operations on row "1", with one extra steel-only action leading
 * row "0". Dispose only sets the static flag back to true, so Disposed reflects the most recent
 * constructor or Dispose call across every instance.
 */
using System;
using System.Collections.Generic;
using EltaTo.Revit.FramingDimensioning.Common.Executors;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.RoofPlus.Commands;
using Autodesk.Revit.UI;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Wpf.Controls.CustomControls.ToolTips;

namespace EltaTo.Revit.RoofPlus;

internal class AddModifyBracingViewModel : IMovableMenuViewMainVM, IDisposable
{
    public string Title { get; set; }
    /// <summary>
    /// Static, so one flag is shared by all instances of this class; it starts true, so Disposed
    /// reads true before any menu has been constructed.
    /// </summary>
    private static bool _disposed = true;
    public static bool Disposed => _disposed;

    public void Dispose()
    {
        _disposed = true;
    }

    public AddModifyBracingViewModel()
    {
        // The title is the component display name, a period and a space, then the localized menu
        // name.
        Title = $"{ConfigAppDomain.GetComponentDisplayName()}. {Ac.Mui.Localization.GetString("cShowBraceElementsFloatingMenu")}";
        _disposed = false;
    }

    /// <summary>
    /// Iterator method: nothing runs until the caller enumerates, so the steel check below happens
    /// at enumeration time, and enumerating twice creates new TaskAction objects each time.
    /// </summary>
    IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
    {
        // Only steel tools get this external-side action, which then comes first in row "0";
        // otherwise row "0" holds seven actions.
        if (GLOBAL_STATE.IsSteelTool())
        {
            yield return new TaskAction(x => cAddBracingBetweenStudsCenterNonContinious.Execute(x),
                (Ac.Mui.Localization.GetString("cAddBracingBetweenStudsExternalSteel")),
                rowNumber: "0",
                tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cAddBracingBetweenStudsExternalSteel"),
                    Core.GetTooltip("cAddBracingBetweenStudsExternalSteel")));
        }

        // Each lambda forwards the menu's argument to the command's static Execute. The label key
        // doubles as the tooltip title, while the tooltip body comes from a localized "...Tooltip"
        // key here and from Core.GetTooltip for the corner, modify and delete actions.
        yield return new TaskAction(x => cAddBracingBetweenStuds.Execute(x),
            (Ac.Mui.Localization.GetString("cAddBracingBetweenStuds")),
            rowNumber: "0",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cAddBracingBetweenStuds"),
                Ac.Mui.Localization.GetString("cAddBracingBetweenStudsTooltip")));

        yield return new TaskAction(x => cAddBracingBetweenStudsInternal.Execute(x),
            (Ac.Mui.Localization.GetString("cAddBracingBetweenStudsInternal")),
            rowNumber: "0",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cAddBracingBetweenStudsInternal"),
                Ac.Mui.Localization.GetString("cAddBracingBetweenStudsInternalTooltip")));

        yield return new TaskAction(x => cAddCornerBraceExternalSide.Execute(x),
            (Ac.Mui.Localization.GetString("cAddCornerBraceExternalSide")),
            rowNumber: "0",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cAddCornerBraceExternalSide"),
                Core.GetTooltip("cAddCornerBraceExternalSide")));

        yield return new TaskAction(x => cAddCornerBraceInternalSide.Execute(x),
            (Ac.Mui.Localization.GetString("cAddCornerBraceInternalSide")),
            rowNumber: "0",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cAddCornerBraceInternalSide"),
                Core.GetTooltip("cAddCornerBraceInternalSide")));

        yield return new TaskAction(x => cAddCornerBrace.Execute(x),
            (Ac.Mui.Localization.GetString("cAddCornerBrace")),
            rowNumber: "0",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cAddCornerBrace"),
                Core.GetTooltip("cAddCornerBrace")));

        yield return new TaskAction(x => cModifyBrace.Execute(x),
            (Ac.Mui.Localization.GetString("cModifyBrace")),
            rowNumber: "0",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cModifyBrace"),
                Core.GetTooltip("cModifyBrace")));

        yield return new TaskAction(x => cDeleteBrace.Execute(x),
            (Ac.Mui.Localization.GetString("cDeleteBrace")),
            rowNumber: "0",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cDeleteBrace"),
                Core.GetTooltip("cDeleteBrace")));

        // Row "1" switches to the three group operations: auto-adding braces between two, then
        // modifying and deleting brace groups.
        yield return new TaskAction(x => cAutoAddBracesBetweenTwo.Execute(x),
            (Ac.Mui.Localization.GetString("cAutoAddBracesBetweenTwo")),
            rowNumber: "1",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cAutoAddBracesBetweenTwo"),
                Ac.Mui.Localization.GetString("cAutoAddBracesBetweenTwoTooltip")));

        yield return new TaskAction(x => cModifyBraceGroup.Execute(x),
            (Ac.Mui.Localization.GetString("cModifyBraceGroup")),
            rowNumber: "1",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cModifyBraceGroup"),
                Ac.Mui.Localization.GetString("cModifyBraceGroupTooltip")));

        yield return new TaskAction(x => cDeleteBraceGroup.Execute(x),
            (Ac.Mui.Localization.GetString("cDeleteBraceGroup")),
            rowNumber: "1",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cDeleteBraceGroup"),
                Ac.Mui.Localization.GetString("cDeleteBraceGroupTooltip")));
    }
}
