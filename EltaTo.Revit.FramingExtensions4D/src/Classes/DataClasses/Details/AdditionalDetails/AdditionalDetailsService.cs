/*
 * Shows a modeless details-on-vertical-face window and runs the picking loops that insert or
 * delete details. PromptToAddDetails registers a new form in SingletonInstance under a static key,
 * unregisters it when the form closes, and wires an ExternalEvent built around the form. If that
 * form is already open, it brings the form back instead. SelectAndInsert creates details on each
 * picked stud or plate until picking returns null. PromptToDeleteDetails deletes details on
 * preselected studs or face-based elements; if nothing is preselected, it works on each element
 * picked until picking returns null.
 */
using System;
using System.Collections.Generic;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Common.UI;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.SelectionFilter;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Windows;
using EltaTo.CommonControls.UI.ItemsSelection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public class AdditionalDetailsService
    {
        /// <summary>
        /// Static and generated once per type load, so every service instance shares one key and at
        /// most one form is tracked at a time.
        /// </summary>
        private static string GUID = Guid.NewGuid().ToString();
        public static Dictionary<string, Window> SingletonInstance = new Dictionary<string, Window>();

        /// <summary>
        /// Indexes without checking, so it throws KeyNotFoundException for a key that was never
        /// registered.
        /// </summary>
        public static void ActivateExistingWindow(string guid)
        {
            SingletonInstance[guid].WindowState = WindowState.Normal;
            SingletonInstance[guid].Activate();
        }

        private void InitalizeForm(string guid, Window window)
        {
            SingletonInstance[guid] = window;
            SingletonInstance[guid].Closed += form_Closed;
        }

        /// <summary>
        /// Removes the entry by the static key rather than by sender, which is correct while only
        /// that one key is used.
        /// </summary>
        private void form_Closed(object sender, EventArgs e)
        {
            if (SingletonInstance != null && SingletonInstance.ContainsKey(GUID))
            {
                SingletonInstance.Remove(GUID);
            }
        }

        public Result PromptToAddDetails(UIDocument uiDoc, string formCaption)
        {
            // A key mapped to null also counts as no open form.
            if (!SingletonInstance.ContainsKey(GUID) || SingletonInstance[GUID] is null)
            {
                uiDoc.ClearSelection();
                var form = new DetailsOnVerticalFace(uiDoc);
                InitalizeForm(GUID, form);
                // Revit API calls made from a modeless window must run through an ExternalEvent,
                // which Revit raises in its own API context.
                var selectAndInsertEvent =
                    ExternalEvent.Create(new AdditionalDetailsServiceSelectAndInsertEventHandler(form));

                form.SetEventParams(selectAndInsertEvent);
                // Makes the Revit main window the form's owner.
                RevitOwnerWindowHandler.SetOwner(form);
                form.Title = formCaption;
                form.Show();
            }
            else
            {
                ActivateExistingWindow(GUID);
            }


            return Result.Succeeded;
        }

        public static void SelectAndInsert(DetailsOnVerticalFace form)
        {
            try
            {
                var shpInstances = new List<FamilyInstance>();
                FamilyInstance host = SelectStudOrPlate(out var placedPoint, form.uiDoc);
                // Copies the form's current side and origin selections into the model defaults
                // before creation, so the creator uses what the user chose.
                new DetailOnVerticalConfigVm(form.C).UpdateDefaultStudsSides();
                while (host != null)
                {
                    // The list is rebuilt for each pick, so every Create call handles only the one
                    // host just picked.
                    shpInstances = new List<FamilyInstance>();
                    shpInstances.Add(host);
                    new AdditionalDetailsCreatorSimple(form.uiDoc.Document, form.C).Create(shpInstances);
                    host = SelectStudOrPlate(out placedPoint, form.uiDoc);
                }
            }
            catch
            {
            }
            finally
            {
                // The form is made visible again even when picking or creation throws.
                form.Visibility = Visibility.Visible;
            }
        }

        private static FamilyInstance SelectStudOrPlate(out XYZ pickedPoint, UIDocument uiDoc)
        {
            return StudSelectionManager.GetSingleStud(uiDoc, out pickedPoint);
        }

       
        public static Result PromptToDeleteDetails(UIDocument uiDoc)
        {
            try
            {
                // FIST SELECT STUDS
                var faceBasedstructuralFilter = new FaceBasedstructuralFilter();

                var studSelectionFilter = new StudSelectionFilter();
                // An element is accepted if it passes either the face-based structural filter or
                // the stud filter.
                var comboSelectionFilter =
                    new LogicalOrSelectionFilter(faceBasedstructuralFilter, studSelectionFilter);

                var selElements = uiDoc.GetElementsFromSelection(comboSelectionFilter);
                // The pick loop runs only when no matching element was preselected. In that case
                // selElements is empty and the foreach below does nothing.
                if (selElements.Count == 0)
                {
                    var element = WallStudSelectionManager.GetSingleStudOrInstance(uiDoc, out var pickedPoint, Ac.Mui.Localization.GetString("messageSelectStudOrPlate"), comboSelectionFilter);

                    while (element != null)
                    {
                        AdditionalDetailsDeleter.DeleteOnVertical(uiDoc, element as FamilyInstance);
                        element = WallStudSelectionManager.GetSingleStudOrInstance(uiDoc, out pickedPoint, Ac.Mui.Localization.GetString("messageSelectStudOrPlate") ,comboSelectionFilter);
                    }
                }

                foreach (FamilyInstance selElement in selElements)
                {
                    AdditionalDetailsDeleter.DeleteOnVertical(uiDoc, selElement);
                }

            }
            catch
            {
            }

            // Succeeded is returned even when an exception was swallowed.
            return Result.Succeeded;
        }
    }
}
