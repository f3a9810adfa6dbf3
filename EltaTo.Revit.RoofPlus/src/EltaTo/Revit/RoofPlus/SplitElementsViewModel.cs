/*
 * Supplies the floating split menu with its title and its list of commands. The constructor builds
 * the title and marks the class as live through a static flag, and Dispose marks it as not live
 * again. The menu host enumerates CreateTaskActions through the IMovableMenuViewMainVM interface,
 * and each entry ties a command's Execute call to its localized label and tooltip.
 */
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.Common.Executors;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using EltaTo.Revit.RoofPlus.Commands;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Wpf.Controls.CustomControls.ToolTips;
using Ac.Mui;
using System;
using System.Collections.Generic;

namespace EltaTo.Revit.RoofPlus
{
    internal class SplitElementsViewModel : IMovableMenuViewMainVM, IDisposable
    {
        /// <summary>
        /// Static, so one flag is shared by all instances of this class. It starts true, each
        /// constructor sets it false and any Dispose call sets it back to true.
        /// </summary>
        private static bool _disposed = true;

        #region Implementation of IMovableMenuViewMainVM

        public string Title { get; set; }

        /// <summary>
        /// Lets callers read the shared flag without holding an instance.
        /// </summary>
        public static bool Disposed => _disposed;


        public void Dispose()
        {
            _disposed = true;
        }

        #endregion

        #region Constructor

        public SplitElementsViewModel()
        {
            // The title joins the component display name and the localized menu name with ". ", so
            // a name A and text B give "A. B".
            Title = ConfigAppDomain.GetComponentDisplayName() + ". " + Localization.GetString("cShowSplitElementsFloatingMenu");
            _disposed = false;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Explicit implementation, so it can only be reached through an IMovableMenuViewMainVM
        /// reference. As an iterator it runs lazily, and every enumeration repeats the lookups and
        /// creates new TaskAction objects in yield order.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
        {
            // The label and tooltip title come from Localization and the tooltip body from
            // Core.GetTooltip, all under the command's name. The third argument is "0" for the two
            // plate auto-split entries and "1" for the two nogging ones.
            yield return new TaskAction
            (
                x => cAutoSplitTopBottomPlates.Execute(x),
                Localization.GetString("cAutoSplitTopBottomPlates"),
                "0",
                new CustomTooltip(Localization.GetString("cAutoSplitTopBottomPlates"), Core.GetTooltip("cAutoSplitTopBottomPlates"))
            );

            yield return new TaskAction
            (
                x => cAutoSplitAllFramesTopBottomPlates.Execute(x),
                Localization.GetString("cAutoSplitAllFramesTopBottomPlates"),
                "0",
                new CustomTooltip(Localization.GetString("cAutoSplitAllFramesTopBottomPlates"), Core.GetTooltip("cAutoSplitAllFramesTopBottomPlates"))
            );

            yield return new TaskAction
            (
                x => cAutoSplitNoggings.Execute(x),
                Localization.GetString("cAutoSplitNoggings"),
                "1",
                new CustomTooltip(Localization.GetString("cAutoSplitNoggings"), Core.GetTooltip("cAutoSplitNoggings"))
            );

            yield return new TaskAction
            (
                x => cAutoSplitAllFramesNoggings.Execute(x),
                Localization.GetString("cAutoSplitAllFramesNoggings"),
                "1",
                new CustomTooltip(Localization.GetString("cAutoSplitAllFramesNoggings"), Core.GetTooltip("cAutoSplitAllFramesNoggings"))
            );

            // The third argument is "2" for the three entries from the plate split through the
            // plate split deletion.
            yield return new TaskAction
            (
                x => cSplitTopBottomPlate.Execute(x),
                Localization.GetString("cSplitTopBottomPlate"),
                "2",
                new CustomTooltip(Localization.GetString("cSplitTopBottomPlate"), Core.GetTooltip("cSplitTopBottomPlate"))
            );

            yield return new TaskAction
            (
                x => cSplitNogging.Execute(x),
                Localization.GetString("cSplitNogging"),
                "2",
                new CustomTooltip(Localization.GetString("cSplitNogging"), Core.GetTooltip("cSplitNogging"))
            );

            yield return new TaskAction
            (
                x => cDeleteTopBottomPlateSplits.Execute(x),
                Localization.GetString("cDeleteTopBottomPlateSplits"),
                "2",
                new CustomTooltip(Localization.GetString("cDeleteTopBottomPlateSplits"), Core.GetTooltip("cDeleteTopBottomPlateSplits"))
            );

            // The third argument is "3" for the two stud auto-split entries.
            yield return new TaskAction
            (
                x => cAutoSplitStud.Execute(x),
                Localization.GetString("cAutoSplitStud"),
                "3",
                new CustomTooltip(Localization.GetString("cAutoSplitStud"), Core.GetTooltip("cAutoSplitStud"))
            );

            yield return new TaskAction
            (
                x => cAutoSplitAllFramesStuds.Execute(x),
                Localization.GetString("cAutoSplitAllFramesStuds"),
                "3",
                new CustomTooltip(Localization.GetString("cAutoSplitAllFramesStuds"), Core.GetTooltip("cAutoSplitAllFramesStuds"))
            );

            // The third argument is "4" for the last two entries, the stud split and the stud
            // split deletion.
            yield return new TaskAction
            (
                x => cPromtToSplitStud.Execute(x),
                Localization.GetString("cPromtToSplitStud"),
                "4",
                new CustomTooltip(Localization.GetString("cPromtToSplitStud"), Core.GetTooltip("cPromtToSplitStud"))
            );

            yield return new TaskAction
            (
                x => cPromptToDeleteStudSplit.Execute(x),
                Localization.GetString("cPromptToDeleteStudSplit"),
                "4",
                new CustomTooltip(Localization.GetString("cPromptToDeleteStudSplit"), Core.GetTooltip("cPromptToDeleteStudSplit"))
            );
        }

        #endregion
    }
}
