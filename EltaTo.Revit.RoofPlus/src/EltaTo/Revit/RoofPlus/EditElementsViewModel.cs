/*
 * Supplies the floating edit menu with its title and its command entries, each with a localized
 * label, a tooltip and an icon. The constructor sets the title and a static live flag, and Dispose
 * clears that flag. CreateTaskActions, reached through the IMovableMenuViewMainVM interface, picks
 * an icon folder from the steel setting and then yields the entries. The first two entries open
 * the align and split floating menus, and the rest run commands directly.
 */
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.Common.Executors;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using EltaTo.Revit.RoofPlus.Commands;
using EltaTo.Revit.RoofPlus.Commands.Studs;
using EltaTo.Wpf.Controls.CustomControls.ToolTips;
using Autodesk.Revit.UI.Events;
using Ac.Mui;
using EltaTo.Revit.RoofPlus.Menu;
using System;
using System.Collections.Generic;

namespace EltaTo.Revit.RoofPlus
{
    internal class EditElementsViewModel : IMovableMenuViewMainVM, IDisposable
    {
        /// <summary>
        /// Static and shared by every instance of this class. It starts true, each constructor sets
        /// it false and any Dispose call sets it back to true.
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

        public EditElementsViewModel()
        {
            // The title is only the localized text. The align and split menus instead add the
            // component display name in front.
            Title = Localization.GetString("cEditElements");
            _disposed = false;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Explicit implementation, so it can only be reached through an IMovableMenuViewMainVM
        /// reference. Because it is an iterator, its body runs only when the result is enumerated,
        /// and each pass creates new TaskAction objects in yield order.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
        {
            // IsSteel is read once per enumeration, so every icon in one pass comes from the same
            // folder even if the setting changes while the menu is being enumerated.
            var isMetal = CreateMenu.IsSteel;
            var metalFolder = isMetal ? "Metal" : "";
            // With IsSteel true the folder ends in Resources/EditElementsIconsMetal/, otherwise in
            // Resources/EditElementsIcons/. The pack URI points at resources in the
            // EltaTo.Revit.RoofPlus assembly, and each entry appends its own file name.
            var imagesFolder = "pack://application:,,,/EltaTo.Revit.RoofPlus;component/Resources/EditElementsIcons" + metalFolder + "/";

            // Both tooltip parts come from Localization, the body under the command key plus
            // "Tooltip". The last two arguments are the icon path and a size string that matches
            // the file name: "32" for the two 32x32 entries that open menus and "16" for the 16x16
            // entries.
            yield return new TaskAction
            (
                x => cShowAlignElementsFloatingMenu.Execute(x),
                Localization.GetString("cShowAlignElementsFloatingMenu"),
                "0",
                new CustomTooltip(Localization.GetString("cShowAlignElementsFloatingMenu"), Localization.GetString("cShowAlignElementsFloatingMenuTooltip")), imagesFolder + "1.Align Elements32x32.png", "32"
            );

            yield return new TaskAction
            (
                x => cShowSplitElementsFloatingMenu.Execute(x),
                Localization.GetString("cShowSplitElementsFloatingMenu"),
                "0",
                new CustomTooltip(Localization.GetString("cShowSplitElementsFloatingMenu"), Localization.GetString("cShowSplitElementsFloatingMenuTooltip")), imagesFolder + "2.Split Elements32x32.png", "32"
            );

            // The third argument changes from "0" to "1" here and stays "1" for the five entries
            // from moving studs through deleting elements.
            yield return new TaskAction
            (
                x => cMoveStuds.Execute(x),
                Localization.GetString("cMoveStuds"),
                "1",
                new CustomTooltip(Localization.GetString("cMoveStuds"), Localization.GetString("cMoveStudsTooltip")), imagesFolder + "3.Move Studs16x16.png", "16"
            );

            yield return new TaskAction
            (
                x => cTrimToFace.Execute(x),
                Localization.GetString("cTrimToFace"),
                "1",
                new CustomTooltip(Localization.GetString("cTrimToFace"), Localization.GetString("cTrimToFaceTooltip")), imagesFolder + "4.Trim-Extend Multiple Elements16x16.png", "16"
            );

            yield return new TaskAction
            (
                x => cTrimmExtendElement.Execute(x),
                Localization.GetString("cTrimmExtendElement"),
                "1",
                new CustomTooltip(Localization.GetString("cTrimmExtendElement"), Localization.GetString("cTrimmExtendElementTooltip")), imagesFolder + "5.Trim-Extend Multiple Elements to Face16x16.png", "16"
            );
            // Unlike the other entries, this one creates a new cTrimmExtendRunsOfElements on each
            // invocation and calls Start with null and true rather than a static Execute, so every
            // click works on a fresh instance.
            yield return new TaskAction
            (
                x => new cTrimmExtendRunsOfElements().Start(x, null, true),
                Localization.GetString("cTrimmExtendRunsOfElements"),
                "1",
                new CustomTooltip(Localization.GetString("cTrimmExtendRunsOfElements"), Localization.GetString("cTrimmExtendRunsOfElementsTooltip")), imagesFolder + "5.Trim-Extend Multiple Elements to Face16x16.png", "16"
            );

            yield return new TaskAction
            (
                x => cDeleteElements.Execute(x),
                Localization.GetString("cDeleteElements"),
                "1",
                new CustomTooltip(Localization.GetString("cDeleteElements"), Localization.GetString("cDeleteElementsTooltip")), imagesFolder + "6.Delete Studs16x16.png", "16"
            );
            // The third argument is "2" for the two restore entries.
            yield return new TaskAction
            (
                x => cRestoreMovedStuds.Execute(x),
                Localization.GetString("cRestoreMovedStuds"),
                "2",
                new CustomTooltip(Localization.GetString("cRestoreMovedStuds"), Localization.GetString("cRestoreMovedStudsTooltip")), imagesFolder + "7.Restore Moved Studs16x16.png", "16"
            );
            yield return new TaskAction
            (
                x => cRestoreDeletedElements.Execute(x),
                Localization.GetString("cRestoreDeletedElements"),
                "2",
                new CustomTooltip(Localization.GetString("cRestoreDeletedElements"), Localization.GetString("cRestoreDeletedElementsTooltip")), imagesFolder + "8.Restore Deleted Studs16x16.png", "16"
            );

            // This entry and the four after it use "3" as the third argument. Their icon paths are
            // passed on a separate line, with the same folder-plus-file rule as the other entries.
            yield return new TaskAction
            (
                x => cCutBeams.Execute(x),
                Localization.GetString("cCutBeams"),
                "3",
                new CustomTooltip(Localization.GetString("cCutBeams"), Localization.GetString("cCutBeamsTooltip")),
                imagesFolder + "9.Cut Beams with Solid16x16.png", "16"
            );

            yield return new TaskAction
            (
                x => cCutBeamsWithVoid.Execute(x),
                Localization.GetString("cCutBeamsWithVoid"),
                "3",
                new CustomTooltip(Localization.GetString("cCutBeamsWithVoid"), Localization.GetString("cCutBeamsWithVoidTooltip")),
                imagesFolder + "10.Cut Beams with Void16x16.png", "16"
            );

            yield return new TaskAction
            (
                x => cCutBeamEnds.Execute(x),
                Localization.GetString("cCutBeamEnds"),
                "3",
                new CustomTooltip(Localization.GetString("cCutBeamEnds"), Localization.GetString("cCutBeamEndsTooltip")), imagesFolder + "11.Cut Beam Ends16x16.png", "16"
            );

            yield return new TaskAction
            (
                x => cCutWithBeamEnds.Execute(x),
                Localization.GetString("cCutWithBeamEnds"),
                "3",
                new CustomTooltip(Localization.GetString("cCutWithBeamEnds"), Localization.GetString("cCutWithBeamEndsTooltip")), imagesFolder + "12.Cut with Beams Ends16x16.png","16"
            );

            yield return new TaskAction
            (
                x => cUnCutBeams.Execute(x),
                Localization.GetString("cUnCutBeams"),
                "3",
                new CustomTooltip(Localization.GetString("cUnCutBeams"), Localization.GetString("cUnCutBeamsTooltip")), imagesFolder + "13.Uncut Beams16x16.png", "16"
            );
        }

        #endregion
    }
}
