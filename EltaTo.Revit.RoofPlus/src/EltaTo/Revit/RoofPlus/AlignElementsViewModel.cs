/*
 * Supplies the floating alignment menu with its title and its list of commands. The constructor
 * builds the title and marks the class as live through a static flag, and Dispose marks it as not
 * live again. The menu host gets the command entries by enumerating CreateTaskActions through the
 * IMovableMenuViewMainVM interface. Each entry pairs a command's Execute call with its localized
 * label and a tooltip.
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
    internal class AlignElementsViewModel : IMovableMenuViewMainVM, IDisposable
    {
        /// <summary>
        /// Static, so one flag is shared by every instance of this class. It starts true before any
        /// instance exists; each constructor sets it false and any Dispose call sets it back to
        /// true.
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

        public AlignElementsViewModel()
        {
            // Joins the component display name and the localized menu name with ". ", so a display
            // name A and text B give the title "A. B".
            Title = ConfigAppDomain.GetComponentDisplayName() + ". " +Localization.GetString("cShowAlignElementsFloatingMenu");
            _disposed = false;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Explicit implementation, so it can only be reached through an IMovableMenuViewMainVM
        /// reference. As an iterator it runs nothing until the result is enumerated. Each
        /// enumeration builds new TaskAction objects and repeats every localization and tooltip
        /// lookup, and entries come out in yield order.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
        {
            // The label and tooltip title come from Localization under the command's name, while
            // the tooltip body comes from Core.GetTooltip under the same key. The third argument
            // is "0" for the first three stud entries, "1" for the next two, "2" for the three
            // nogging entries and "3" for the last one.
            yield return new TaskAction
            (
                x => cAllignStudsBySelectedStud.Execute(x),
                Localization.GetString("cAllignStudsBySelectedStud"),
                "0",
                new CustomTooltip(Localization.GetString("cAllignStudsBySelectedStud"), Core.GetTooltip("cAllignStudsBySelectedStud"))
            );

            yield return new TaskAction
            (
                x => cAllignStudsByExternalStud.Execute(x),
                Localization.GetString("cAllignStudsByExternalStud"),
                "0",
                new CustomTooltip(Localization.GetString("cAllignStudsByExternalStud"), Core.GetTooltip("cAllignStudsByExternalStud"))
            );

            yield return new TaskAction
            (
                x => cAllignStudsByTwoExternal.Execute(x),
                Localization.GetString("cAllignStudsByTwoExternal"),
                "0",
                new CustomTooltip(Localization.GetString("cAllignStudsByTwoExternal"), Core.GetTooltip("cAllignStudsByTwoExternal"))
            );

            yield return new TaskAction
            (
                x => cAllignStudsByExternalFaceAndStudFace.Execute(x),
                Localization.GetString("cAllignStudsByExternalFaceAndStudFace"),
                "1",
                new CustomTooltip(Localization.GetString("cAllignStudsByExternalFaceAndStudFace"), Core.GetTooltip("cAllignStudsByExternalFaceAndStudFace"))
            );
            yield return new TaskAction
            (
                x => cAllignStudsByTwoFaces.Execute(x),
                Localization.GetString("cAllignStudsByTwoFaces"),
                "1",
                new CustomTooltip(Localization.GetString("cAllignStudsByTwoFaces"), Core.GetTooltip("cAllignStudsByTwoFaces"))
            );

            yield return new TaskAction
            (
                x => cAllignNogging.Execute(x),
                Localization.GetString("cAllignNogging"),
                "2",
                new CustomTooltip(Localization.GetString("cAllignNogging"), Core.GetTooltip("cAllignNogging"))
            );

            yield return new TaskAction
            (
                x => cAlignNoggingsWithFace.Execute(x),
                Localization.GetString("cAlignNoggingsWithFace"),
                "2",
                new CustomTooltip(Localization.GetString("cAlignNoggingsWithFace"), Core.GetTooltip("cAlignNoggingsWithFace"))
            );

            yield return new TaskAction
            (
                x => cAlignNoggingsFaceWithFace.Execute(x),
                Localization.GetString("cAlignNoggingsFaceWithFace"),
                "2",
                new CustomTooltip(Localization.GetString("cAlignNoggingsFaceWithFace"), Core.GetTooltip("cAlignNoggingsFaceWithFace"))
            );

            yield return new TaskAction
            (
                x => cReverseOpeningFrameEndIntersectionResolveType.Execute(x),
                Localization.GetString("cReverseOpeningFrameEndIntersectionResolveType"),
                "3",
                new CustomTooltip(Localization.GetString("cReverseOpeningFrameEndIntersectionResolveType"), Core.GetTooltip("cReverseOpeningFrameEndIntersectionResolveType"))
            );
        }

        #endregion
    }
}
