/*
 * Opens the host link dialog for one frame category, first preselecting the host type of the
 * current selection when it matches that category. The configuration comes from the caller's
 * callback, and frameCode decides which element kinds count as a match. A single selected element
 * of another kind gets a message instead. The dialog opens in every case, and afterwards the
 * framing check form is refreshed for the document.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;

using EltaTo.Common.UI;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.FramingExtensions4D.Forms.HostLink
{
    /// <summary>
    /// class shows dialog which allows to artificially assign the wall layer configuraiton to the wall type.
    /// </summary>
    public static class LinkHostObjectLayers
    {
        #region Methods

        /// <summary>
        /// Show the dialog to link objects
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <param name="windowTitle"></param>
        /// <param name="getLinkInfoCallback"></param>
        /// <returns></returns>
        public static Result ShowWallLinkWindow(UIDocument uiDoc, string windowTitle, Func<Document, FrameHostTypesMegaConfig> getLinkInfoCallback,
            string frameCode)
        {
            // Stays Failed unless a mismatch message is shown or the dialog returns true. For
            // example, a wall selected with frameCode Floor shows the message and sets Succeeded,
            // and a later Cancel leaves it Succeeded.
            var result = Result.Failed;
            // The callback must return a configuration, since it is dereferenced below and passed
            // to the window.
            var linkConfig = getLinkInfoCallback(uiDoc.Document);

            // Preselection happens only for exactly one selected element; an empty or multiple
            // selection leaves SelectedFrameHostType as the callback set it.
            var elements = SelectionUtils.GetElementsFromSelection(uiDoc);

            // frameCode is compared case-sensitively; any value other than Floor, Wall or Roof
            // skips preselection and messages.
            if (frameCode == "Floor")
            {
                if (elements.Count == 1 && elements[0] is Wall)
                {
                    MessageBoxUtilities.ShowMessageWithText($"Wall is selected in project. Select floor or run command without selecton.");
                    result = Result.Succeeded;
                }
                else if (elements.Count == 1 && elements[0] is RoofBase)
                {
                    MessageBoxUtilities.ShowMessageWithText($"Roof is selected in project. Select floor or run command without selecton.");
                    result = Result.Succeeded;
                }
                else if (elements.Count == 1 && elements[0] is CeilingAndFloor)
                {
                    // The element's type comes from HostObjectUtilities and is looked up in the
                    // configuration to become the dialog's initial selection.
                    linkConfig.SelectedFrameHostType =
                        linkConfig.FindInConfig(HostObjectUtilities.GetHostObjectType(elements[0] as HostObject));
                }
            }
            else if (frameCode == "Wall")
            {
                if (elements.Count == 1 && elements[0] is Wall)
                {
                    linkConfig.SelectedFrameHostType = linkConfig.FindInConfig((elements[0] as Wall).WallType);
                }
                else if (elements.Count == 1 && elements[0] is Floor)
                {
                    MessageBoxUtilities.ShowMessageWithText($"Floor is selected in project. Select wall or run command without selecton.");
                    result = Result.Succeeded;
                }
                else if (elements.Count == 1 && elements[0] is RoofBase)
                {
                    MessageBoxUtilities.ShowMessageWithText($"Roof is selected in project. Select wall or run command without selecton.");
                    result = Result.Succeeded;
                }
            }
            else if (frameCode == "Roof")
            {
                if (elements.Count == 1 && elements[0] is RoofBase)
                {
                    linkConfig.SelectedFrameHostType = linkConfig.FindInConfig((elements[0] as RoofBase).RoofType);
                }
                else if (elements.Count == 1 && elements[0] is Floor)
                {
                    MessageBoxUtilities.ShowMessageWithText($"Floor is selected in project. Select roof or run command without selecton.");
                    result = Result.Succeeded;
                }
                else if (elements.Count == 1 && elements[0] is Wall)
                {
                    MessageBoxUtilities.ShowMessageWithText($"Wall is selected in project. Select roof or run command without selecton.");
                    result = Result.Succeeded;
                }
            }

            // The window opens even after a mismatch message, in that case with no preselection.
            var linkWindow = new HostLinkWindow(uiDoc.Document, linkConfig);

            linkWindow.SetTitle(windowTitle);

            // Called before ShowDialog so the settings binding is in place when the window opens.
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(linkWindow, @"HostLinkWindowSettings.xml",
                                                      true, true);

            var dialogResult = linkWindow.ShowDialog();
            // ShowDialog returns false for Cancel or for closing the window; only true sets
            // Succeeded, and anything else leaves result as it was.
            if (dialogResult.HasValue && dialogResult.Value)
            {
                result = Result.Succeeded;
            }

            // Runs whether the dialog was accepted or cancelled.
            MultiHostFramingService.RefreshCheckFreamingsForm(uiDoc.Document);

            return result;
        }

        #endregion //Methods
    }
}
