/*
 * Adds frame supports automatically: horizontal frame elements are picked in rounds, and for each
 * one the crossing vertical elements are found and a centred brace is added for every crossing
 * pair. Settings come from a dialog when the first non-null element is reached and are reused for
 * the rest of the call. A cancelled dialog leaves them null, so the dialog opens again at the next
 * element. Each element gets its own panel, built from its frame host and holding only that frame.
 * Rounds continue until the picker returns an empty list.
 */
using System;
using System.Linq;
using Ac.Products;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.Controller;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.View;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Common.ValueProviders.Implementations;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils;
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport
{
    public class AutoFrameSupportAdder
    {
        readonly IValueProvider<Document, System.Collections.Generic.List<FrameAndOneFrameElement>>
            _horizontalFrameElementPicker;

        /// <summary>
        /// Each tuple is passed to Add with the supported element and its point first, then the
        /// stud or plate and its point, matching the argument order the interactive service uses.
        /// </summary>
        IValueProvider<FrameAndOneFrameElement, AutoPlaceFrameSupportSettings,
            System.Collections.Generic.List<Tuple<FamilyInstanceAndPointOnInstance, FamilyInstanceAndPointOnInstance>>>
            _intersectingVerticalFrameElementsProvider;

        ISingularRepositoryWithMaybe<AutoPlaceFrameSupportSettings> _autoPlaceSupportSettingsRepository;
        readonly IProvider<AutoPlaceFrameSupportSettings> _settingsProvider;
        readonly Autodesk.Revit.DB.Document _doc;

        public AutoFrameSupportAdder(Document doc)
        {
            _doc = doc;
            _horizontalFrameElementPicker = new HorizontalFramesElementPicker();
            // Each Provide call opens the settings dialog through Pick and returns null if the
            // dialog is not confirmed.
            _settingsProvider =
                new FuncProvider<AutoPlaceFrameSupportSettings>(
                    new FrameSupportConfigutationPicker(new AutoPlaceFrameSupportSettingsRepository()).Pick);
            _intersectingVerticalFrameElementsProvider = new IntersectingVerticalElementsProvider();
        }

        public Result PickPlateToAutoSupport()
        {
            var selectedElements = _horizontalFrameElementPicker.Provide(_doc);
            AutoPlaceFrameSupportSettings settings = null;
            while (selectedElements.Any())
            {
                foreach (var selectedElement in selectedElements)
                {
                    if (selectedElement != null)
                    {
                        if (settings == null)
                        {
                            settings = _settingsProvider.Provide();
                        }

                        if (settings != null)
                        {
                            var provision =
                                _intersectingVerticalFrameElementsProvider.Provide(selectedElement, settings);
                            
                            var panel =
                                new WallAndFrames(selectedElement.Frame.CommonWallFrameInfo.GetFrameHost(_doc));
                            // The panel holds just this one frame.
                            panel.AddFrame(selectedElement.Frame);
                            
                            // Must run before CornerBracingSettings is read in the loop below.
                            panel.Frames[0].InitBracingManagerIfEmpty(panel.Frames[0].GetDefaultFrameInfo());
                            var frameSupportBraceCreator =
                                new FrameSupportBraceCreator(new UIDocument(_doc));
                            
                            foreach (var supportPair in provision)
                            {
                                // Each pair has its own try, so a failing pair is skipped and the
                                // remaining pairs are still tried; Add's result is not checked.
                                try
                                {
                                    frameSupportBraceCreator.Add(panel, supportPair.Item1.Instance, supportPair.Item1.Point,
                                        supportPair.Item2.Instance, supportPair.Item2.Point, BraceAddPossiton.ToCenter,
                                        selectedElement.Frame.BracingManager.CornerBracingSettings, true);
                                }
                                catch { }
                            }
                        }
                    }
                }

                // The selection is cleared before the next round's pick.
                SelectionUtils.ClearSelection(new UIDocument(_doc));
                selectedElements = _horizontalFrameElementPicker.Provide(_doc);
            }

            // Always Succeeded, including when the first pick returns an empty list.
            return Result.Succeeded;
        }
    }
}
