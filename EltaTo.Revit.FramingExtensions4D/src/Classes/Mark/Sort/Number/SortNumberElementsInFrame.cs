/*
 * Assigns sort numbers to the beams of wall frames. SortNumberElementsInFrame numbers the left
 * bottom plate, left end beam and left top plate of one frame first, then hands the remaining
 * beams to a numbering strategy. SortNumberElementsInFrameManager collects every project frame
 * behind a cancelable progress window. It writes each frame's numbers, produced by
 * OrcaFrameAssemblySequenceNumbering, to the FM SortMark parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.ElementUtils;
using EltaTo.ProgressBar;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number
{
    public class SortNumberElementsInFrame
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly INumberingStrategy _numberingStartegy;

        public SortNumberElementsInFrame(TotalFrame frame, Document doc, INumberingStrategy numberingStartegy)
        {
            _numberingStartegy = numberingStartegy;
            _doc = doc;
            _frame = frame;
        }
        /// <summary>
        /// Fixed numbers go, in order, to the bottom plate, the left end beam and the top plate,
        /// each only if found, and the counter advances only for those present. For example, with
        /// no top plate the plate is 1, the end beam 2 and the strategy starts at 3.
        /// </summary>
        public IEnumerable<ElementAndNumber> SortNumber()
        {
            var bottomBeams = _frame.GetBottomProfileBeamsInRows(_doc);
            var topBeams = _frame.GetTopProfileBeamsInRows(_doc);
            var frameLeft = _frame.GetLeftEndFrameSegment().GetAllBeams(_doc);
            FamilyInstance leftMostBottomPlate = null;
            FamilyInstance leftTopPlate = null;
            FamilyInstance leftSideBeam = null;

            // The plate is the first beam of the first row, taken only when that row holds at
            // least one beam.
            if (bottomBeams.Any() && bottomBeams[0].Item2.Any(x => x.Any()))
                leftMostBottomPlate = bottomBeams[0].Item2.SelectMany(x => x).FirstOrDefault();
            if (topBeams.Any() && topBeams[0].Item2.Any(x => x.Any()))
                leftTopPlate = topBeams[0].Item2.SelectMany(x => x).FirstOrDefault();

            leftSideBeam = frameLeft.FirstOrDefault();

            var numbered = new List<ElementAndNumber>();
            var allBeams   = _frame.GetAllFrameBeams(_doc, createAllFamilyInstances:true);

            var index = 1;
            if (leftMostBottomPlate != null)
            {
                // Each fixed element is removed from the full beam list by Id so the strategy does
                // not number it again.
                allBeams.RemoveAll(x=>x.Id == leftMostBottomPlate.Id);
                numbered.Add(new ElementAndNumber(leftMostBottomPlate, index++));
            }

                
            if (leftSideBeam != null)
            {
                allBeams.RemoveAll(x => x.Id == leftSideBeam.Id);
                numbered.Add(new ElementAndNumber(leftSideBeam, index++));
            }

            if (leftTopPlate != null)
            {
                allBeams.RemoveAll(x => x.Id == leftTopPlate.Id);
                numbered.Add(new ElementAndNumber(leftTopPlate, index++));
            }

            // Only beams with non-zero volume reach the strategy, and its results follow the fixed
            // numbers.
            return numbered.Concat(_numberingStartegy.NumberElements(allBeams.Where(x => x.IsNonZeroVolume()).ToList(), index));
        }
    }

    public class SortNumberElementsInFrameManager
    {
        private readonly Document _doc;

        private readonly string _caption;
        public SortNumberElementsInFrameManager(Document doc, string caption)
        {
            _caption = caption;
            _doc = doc;

        }
        /// <summary>
        /// Returns Cancelled if the user stops collection, if any exception occurs, or if numbering
        /// reports it. The progress window is hidden in every case.
        /// </summary>
        public Result PromptToNumberFrames()
        {
            try
            {
                Progress.Show(_caption, true, false);
                Progress.ShowCancelButton();
                ProgressUtilities.SetStatus(EltaTo.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionCollectingFrames"));
                var frames = AllProjectFrames.GetAllProjectFrames(_doc);
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                    return Result.Cancelled;

                return SortNumberElementsFromStartToEnd(frames);
            }
            catch
            {

            }
            finally
            {
                if (Progress.IsShown)
                    Progress.Hide();
            }

            return Result.Cancelled;
        }

        public Result SortNumberElementsFromStartToEnd(List<TotalFrame> allProjectFrames)
        {
            try
            {
                var currentFrameIndex = 1;

                foreach (var frame in allProjectFrames)
                {

                    // The counter is read before it increments, so the first frame shows as 1 of
                    // N.
                    Progress.SetStatus(_caption + Environment.NewLine +
                                       string.Format(Ac.Mui.Localization.GetString("messageSortingFramesOneOfMany"),
                                           currentFrameIndex++, allProjectFrames.Count));

                    // A failure in one frame is swallowed and the loop moves on to the next; the
                    // method returns Succeeded unless cancelled.
                    try
                    {
                        // The frame's LeftToRight and BottomToTop flags are passed to the
                        // numbering.
                        var pss = new OrcaFrameAssemblySequenceNumbering(frame, _doc,
                            frame.CommonWallFrameInfo.FrameV.LeftToRight,
                            frame.CommonWallFrameInfo.FrameV.BottomToTop);
                        foreach (var ean  in pss.SortNumber())
                        {
                            FramingParameterUtils.SetParameterValue(ean.Element, "FM SortMark", ean.Number);
                        }

                        // Cancellation is checked only after a frame's numbers are written.
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                            return Result.Cancelled;
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {
                /*ignore*/
            }

            return Result.Succeeded;

        }
    }
}
