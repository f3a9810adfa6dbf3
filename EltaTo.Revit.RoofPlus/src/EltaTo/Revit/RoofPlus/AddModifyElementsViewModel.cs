/*
 * Builds the floating menu for additional frame elements, which also carries entries for the
 * bracing and details menus. The constructor sets a single-line title and clears the shared static
 * disposed flag, and Dispose sets it again. CreateTaskActions picks an icon folder once per
 * enumeration from Menu.CreateMenu.IsSteel, then lazily yields sixteen actions. Each action pairs
 * a command's Execute with a localized label, a row number, a tooltip built from the label key and
 * its "Tooltip" key, and a 16x16 icon path. Row "0" holds nine add and bracing actions, row "1"
 * modify and remove, row "2" detail menus and row "3" vertical-face details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingDimensioning.Common.Executors;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.RoofPlus.Commands;
using Autodesk.Revit.UI;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Wpf.Controls.CustomControls.ToolTips;

namespace EltaTo.Revit.RoofPlus;

internal class AddModifyElementsViewModel : IMovableMenuViewMainVM, IDisposable
{
    public string Title { get; set; }
    /// <summary>
    /// Static and shared by all instances; starts true, so Disposed is true until a menu is
    /// constructed.
    /// </summary>
    private static bool _disposed = true;
    public static bool Disposed => _disposed;

    public void Dispose()
    {
        _disposed = true;
    }

    /// <summary>
    /// Unlike the bracing and details menus, this title has no component display name prefix.
    /// </summary>
    public AddModifyElementsViewModel(UIApplication uiApp)
    {
        // Replace strips only CRLF pairs, so a localized name written over two lines becomes one
        // line; a lone "\n" would remain.
        Title = $"{Ac.Mui.Localization.GetString("cShowAdditionalElementsFloatingMenu").Replace("\r\n", "")}";

        _disposed = false;
    }

    IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
    {
        // Read when enumeration starts, not when the view model is built, so the icon set follows
        // the steel setting at the moment the menu asks for its actions.
        bool isMetal = Menu.CreateMenu.IsSteel;
        string metalFolder = isMetal ? "Metal" : "";

        // Pack URI into this assembly's WPF resources: with IsSteel true the folder is
        // "AddModifyElementsIconsMetal/", otherwise "AddModifyElementsIcons/", and each file name
        // below is appended to it.
        var imagesFolder = $@"pack://application:,,,/EltaTo.Revit.RoofPlus;component/Resources/AddModifyElementsIcons{metalFolder}/";

        // The numeric prefixes of the icon files run from 1 to 16 in yield order, and the trailing
        // "16" accompanies every 16x16 image.
        yield return new TaskAction(x => cAddAditionalElement.Execute(x),
            (Ac.Mui.Localization.GetString("cAddAditionalElement")),
            rowNumber: "0",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cAddAditionalElement"),
                Ac.Mui.Localization.GetString("cAddAditionalElementTooltip")),
            imagesFolder + "1.Add Additional Bridging-Nogging-Blocking16x16.png", "16");

        yield return new TaskAction(x => cAddVerAditionalElement.Execute(x),
            (Ac.Mui.Localization.GetString("cAddVerAditionalElement")),
            rowNumber: "0",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cAddVerAditionalElement"),
                Ac.Mui.Localization.GetString("cAddVerAditionalElementTooltip")),
            imagesFolder + "2.Add Additional Joist16x16.png", "16");

        // Written with the Commands.AddAdditional prefix because that namespace is not covered by
        // the using directives above.
        yield return new TaskAction(x => Commands.AddAdditional.cAddVerticalBlock.Execute(x),
            (Ac.Mui.Localization.GetString("cAddVerticalBlock")),
            rowNumber: "0",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cAddVerticalBlock"),
                Ac.Mui.Localization.GetString("cAddVerticalBlockTooltip")),
            imagesFolder + "3.Add Vertical Block16x16.png", "16");

        yield return new TaskAction(x => cAddAditionalSupportStud.Execute(x),
            (Ac.Mui.Localization.GetString("cAddAditionalSupportStud")),
            rowNumber: "0",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cAddAditionalSupportStud"),
                Ac.Mui.Localization.GetString("cAddAditionalSupportStudTooltip")),
            imagesFolder + "4.Add Additional Support Joist16x16.png", "16");

        // This label key is the same key AddModifyBracingViewModel uses for its title.
        yield return new TaskAction(x => cShowBraceElementsFloatingMenu.Execute(x),
            (Ac.Mui.Localization.GetString("cShowBraceElementsFloatingMenu")),
            rowNumber: "0",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cShowBraceElementsFloatingMenu"),
                Ac.Mui.Localization.GetString("cShowBraceElementsFloatingMenuTooltip")),
            imagesFolder + "5.Add-Modify Bracing16x16.png", "16");

        yield return new TaskAction(x => cAddCopiedElementToFrame.Execute(x),
            (Ac.Mui.Localization.GetString("cAddCopiedElementToFrame")),
            rowNumber: "0",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cAddCopiedElementToFrame"),
                Ac.Mui.Localization.GetString("cAddCopiedElementToFrameTooltip")),
            imagesFolder + "6.Add Copied Elements16x16.png", "16");

        yield return new TaskAction(x => cAddExternalFreeFrameElement.Execute(x),
            (Ac.Mui.Localization.GetString("cAddExternalFreeFrameElement")),
            rowNumber: "0",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cAddExternalFreeFrameElement"),
                Ac.Mui.Localization.GetString("cAddExternalFreeFrameElementTooltip")),
            imagesFolder + "7.Add External Element to Frame16x16.png", "16");

        yield return new TaskAction(x => cAddExternalElementsAssHorAdditionalOnSlopedSplitingVertically.Execute(x),
            (Ac.Mui.Localization.GetString("cAddExternalElementsAssHorAdditionalOnSlopedSplitingVertically")),
            rowNumber: "0",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cAddExternalElementsAssHorAdditionalOnSlopedSplitingVertically"),
                Ac.Mui.Localization.GetString("cAddExternalElementsAssHorAdditionalOnSlopedSplitingVerticallyTooltip")),
            imagesFolder + "8.Add External Elements as Bridge-Brace and Split Joists16x16.png", "16");

        yield return new TaskAction(x => cAddExternalElementsAssHorAdditional.Execute(x),
            (Ac.Mui.Localization.GetString("cAddExternalElementsAssHorAdditional")),
            rowNumber: "0",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cAddExternalElementsAssHorAdditional"),
                Ac.Mui.Localization.GetString("cAddExternalElementsAssHorAdditionalTooltip")),
            imagesFolder + "9.Move Brace External Elements and Split Studs16x16.png", "16");

        // Row "1" holds the three modify, delete and remove actions.
        yield return new TaskAction(x => cChageAdditionalElements.Execute(x),
            (Ac.Mui.Localization.GetString("cChageAdditionalElements")),
            rowNumber: "1",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cChageAdditionalElements"),
                Ac.Mui.Localization.GetString("cChageAdditionalElementsTooltip")),
            imagesFolder + "10.Modify Additional Element16x16.png", "16");


        // The label and tooltip come from the cDeleteDetails keys rather than from keys named
        // after the command, so renaming one does not carry over to the other.
        yield return new TaskAction(x => cDeleteAdditionalElementsOrBraceOrCopiedElements.Execute(x),
            (Ac.Mui.Localization.GetString("cDeleteDetails")),
            rowNumber: "1",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cDeleteDetails"),
                Ac.Mui.Localization.GetString("cDeleteDetailsTooltip")),
            imagesFolder + "11.Delete AdditionalElements16x16.png", "16");

        // Likewise labelled with the shorter cRemoveExternalFreeFrameElement keys instead of keys
        // matching the command's name.
        yield return new TaskAction(x => cRemoveExternalFreeFrameElementOrRemoveExternalElementsAssHorAdditional.Execute(x),
            (Ac.Mui.Localization.GetString("cRemoveExternalFreeFrameElement")),
            rowNumber: "1",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cRemoveExternalFreeFrameElement"),
                Ac.Mui.Localization.GetString("cRemoveExternalFreeFrameElementTooltip")),
            imagesFolder + "12.Remove External Element from Frame16x16.png", "16");

        // Row "2": this key is the details menu's title key. The next action also appears in that
        // menu, but here its tooltip body comes from a localized "Tooltip" key instead of
        // Core.GetTooltip.
        yield return new TaskAction(x => cShowDetailsFloatingMenu.Execute(x),
            (Ac.Mui.Localization.GetString("cShowDetailsFloatingMenu")),
            rowNumber: "2",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cShowDetailsFloatingMenu"),
                Ac.Mui.Localization.GetString("cShowDetailsFloatingMenuTooltip")),
            imagesFolder + "13.Add-Modify Details16x16.png", "16");

        yield return new TaskAction(x => cDetailConfiguration.Execute(x),
            (Ac.Mui.Localization.GetString("cDetailConfiguration")),
            rowNumber: "2",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cDetailConfiguration"),
                Ac.Mui.Localization.GetString("cDetailConfigurationTooltip")),
            imagesFolder + "14.Details Configuration16x16.png", "16");

        // Row "3" holds the add and delete pair for details on vertical faces.
        yield return new TaskAction(x => cAddDetailsOnVerticalFace.Execute(x),
            (Ac.Mui.Localization.GetString("cAddDetailsOnVerticalFace")),
            rowNumber: "3",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cAddDetailsOnVerticalFace"),
                Ac.Mui.Localization.GetString("cAddDetailsOnVerticalFaceTooltip")),
            imagesFolder + "15.Add Additional Details16x16.png", "16");

        yield return new TaskAction(x => cDeleteDetailsOnVerticalFace.Execute(x),
            (Ac.Mui.Localization.GetString("cDeleteDetailsOnVerticalFace")),
            rowNumber: "3",
            tooltip: new CustomTooltip(Ac.Mui.Localization.GetString("cDeleteDetailsOnVerticalFace"),
                Ac.Mui.Localization.GetString("cDeleteDetailsOnVerticalFaceTooltip")),
            imagesFolder + "16.Delete Additional Details16x16.png", "16");
    }
}
