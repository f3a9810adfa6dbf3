/*
 * Cuts the beams of additional vertical blocks against the rest of the frame, using double-cut
 * connections built from each block's settings. Cut and CutSupports fetch the frame's beams and
 * the opening elements to cut with voids once, store them in fields, and call the per-segment Cut
 * with initBeams false so those fields are reused. Calling the per-segment Cut alone with the
 * default true refreshes them first. Failures at every level are swallowed.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FrameCutters;

using Autodesk.Revit.DB;


namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    public class VerticalBlockDoubleCutCutter
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        /// <summary>
        /// Shared between the batch methods and the per-segment Cut. They must be filled before a
        /// per-segment Cut is called with initBeams false.
        /// </summary>
        private List<FamilyInstance> _toCutAgainst;
        private List<FamilyInstance> _openingElementsToCuttingWithVoid;

        public VerticalBlockDoubleCutCutter(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }



        public void Cut()
        {
            try
            {

                // A null manager, a null list or an empty list all mean there is nothing to cut.
                if (_frame.AdditionalElementsManager?.Vertical?.Any()==true)
                {
                    _toCutAgainst = GetBeamsToCutAgainst(_frame, _doc);
                    _openingElementsToCuttingWithVoid =
                        NoggingCutter.GetOpeningElementsToCutWithVoid(_frame, _doc);
                    foreach (var currentSegment in _frame.AdditionalElementsManager.Vertical)
                        Cut(currentSegment, false);
                }
            }
            catch 
            {
                
            }
        }

        /// <summary>
        /// Same flow as Cut, but over the support studs list.
        /// </summary>
        public void CutSupports()
        {
            try
            {
                if (_frame.AdditionalElementsManager?.VerticalSupportStuds?.Any() == true)
                {
                    _toCutAgainst = GetBeamsToCutAgainst( _frame,_doc);
                    _openingElementsToCuttingWithVoid =
                        NoggingCutter.GetOpeningElementsToCutWithVoid(_frame, _doc);
                    foreach (var currentSegment in _frame.AdditionalElementsManager.VerticalSupportStuds)
                        Cut(currentSegment ,false);
                }
            }
            catch 
            {
                
            }
        }


        public void Cut(AdditionalVerticalCreateData currentSegment, bool initBeams = true)
        {
            if(initBeams)
            {
                _toCutAgainst = GetBeamsToCutAgainst(_frame, _doc);
                _openingElementsToCuttingWithVoid =
                    NoggingCutter.GetOpeningElementsToCutWithVoid(_frame, _doc);
            }

            CutHorizontalAdditionalNoggings(currentSegment, _toCutAgainst);
        }

        /// <summary>
        /// Example: the frame has beams A, B and C, and this block has beams C and D. Except with
        /// ElementComparer leaves A and B, so a block never cuts against its own beams.
        /// </summary>
        private void CutHorizontalAdditionalNoggings(AdditionalVerticalCreateData currentSegment,
            List<FamilyInstance> allFrameBeamsToCutAgainstNoggings)
        {
            try
            {

                // A null segment or a segment without beams leads to no cut. A null CreatedSegment
                // throws, and the catch swallows the exception.
                var toCutWith = currentSegment?.CreatedSegment.GetAllBeams(_doc);
                if (toCutWith != null && toCutWith.Any())
                {
                    var toCutAgainsts =
                        allFrameBeamsToCutAgainstNoggings.Except(toCutWith, new ElementComparer<FamilyInstance>())
                            .ToList();
                    // Extensions are cleared on the cutting beams before the connection objects
                    // are built from the block settings.
                    NoggingCutter.NullifyExtensionsIfSteelTool(toCutWith);
                    var cuttingWithObjects = CustomConnectionCutterDoubleCutSettingsFactory.Create(
                        currentSegment.Settings.Block,
                        toCutWith, toCutAgainsts,
                        _openingElementsToCuttingWithVoid);
                    cuttingWithObjects.Cut();
                }
            }
            catch 
            {
                // ignored
            }
        }
        /// <summary>
        /// Returns null when the frame is null.
        /// </summary>
        private static List<FamilyInstance> GetBeamsToCutAgainst(TotalFrame frame, Document doc)
        {
            return frame?.GetAllFrameBeams(doc);
        }
    }
}
