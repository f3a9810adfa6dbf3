/*
 * Cuts beams against other beams that meet their ends, in a loop that keeps asking the user for
 * more picks. For each picked beam it collects the beams in its bounding box and keeps those that
 * meet its ends. It then uncuts the existing cuts for the whole set, regenerates, and cuts again.
 * It hides the progress bar, commits the global transaction and refreshes the view before asking
 * for the next pick. The loop ends on an empty pick or a cancel, and the three providers wrap
 * static MultiHostCutBeamsService calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Common.ValueProviders.Implementations;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils;
using EltaTo.ProgressBar;
using EltaTo.Revit.Extentions.InsertElements;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Cut
{
    public class CutWithBeamEnds
    {
        /// <summary>
        /// Asks the user to pick the beams to cut with, and is called again after each pass.
        /// </summary>
        private readonly IProvider<IEnumerable<FamilyInstance>> _beamsToCutProvider;
        /// <summary>
        /// For one beam, returns the beams from its bounding-box search that meet its ends.
        /// </summary>
        private readonly IValueProvider<FamilyInstance, List<Element>> _intersectingElementsAtEndProvider;

        /// <summary>
        /// Removes the existing cuts for a set of beam and end-beam pairs, and returns Cancelled if
        /// the user stops.
        /// </summary>
        private readonly IValueProvider<List<Tuple<FamilyInstance, List<Element>>>, Result> _uncut;
        private readonly UIDocument _uiDoc;

        public CutWithBeamEnds(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;

            _beamsToCutProvider =
                new FuncProvider<IEnumerable<FamilyInstance>>(() =>
                    MultiHostCutBeamsService.GetBeams(uiDoc,
                        Localization.GetString("messageSelectBeamToCutWith")));

            _intersectingElementsAtEndProvider =
                new FucValueProvider<FamilyInstance, List<Element>>(el =>
                {
                    var allBeams = MultiHostCutBeamsService.GetBeamsInBBox(el);
                    return MultiHostCutBeamsService.GetBemsIntersectingEnds(uiDoc, el,
                        allBeams); // intersecting elements for single beam
                });

            _uncut = new FucValueProvider<List<Tuple<FamilyInstance, List<Element>>>, Result>(MultiHostCutBeamsService.Uncut);
        }

        public Result CutBeamEnds()
        {
            var result = Result.Succeeded;

            try
            {
                var fi = _beamsToCutProvider.Provide();
                // An empty pick ends the loop. If the very first pick is empty, the method returns
                // Succeeded without changing anything.
                while (fi.Any())
                {
                    Progress.Show(Localization.GetString("messageUnCuttingFrame"));
                    // The cancel button lets Uncut or Cut return Cancelled, and this loop ends on
                    // that result.
                    Progress.ShowCancelButton();
                    Progress.SetStatus(Localization.GetString("messageCollectingData"));

                    var tuples = new List<Tuple<FamilyInstance, List<Element>>>();

                    foreach (var f in fi)
                    {
                        var intersectedBeams = _intersectingElementsAtEndProvider.Provide(f); // for List
                        tuples.Add(new Tuple<FamilyInstance, List<Element>>(f, intersectedBeams));
                    }

                    if (tuples.Any())
                    {
                        // A cancel during uncutting leaves the loop before cutting or committing.
                        result = _uncut.Provide(tuples);
                        if (result == Result.Cancelled)
                            break;

                        // Regeneration runs between the uncut and the cut steps.
                        DocumentRefreshUtils.RegenerateDocument(_uiDoc.Document);
                    }

                    result = MultiHostCutBeamsService.Cut(tuples); //cut list of selected beams

                    // On cancel the pass is neither committed nor followed by a new pick, and the
                    // loop ends.
                    if (result == Result.Cancelled)
                        break;

                    if (result != Result.Cancelled)
                    {
                        if (Progress.IsShown)
                            Progress.Hide();

                        // Each pass commits on its own, so earlier passes stay committed if a
                        // later one is cancelled.
                        GlobalTransaction.CommitTransactionWallPlus();

                        DocumentRefreshUtils.RefreshActiveView(_uiDoc);

                        fi = _beamsToCutProvider.Provide();
                    }
                }

                // Returns the result of the last pass, or Succeeded if no beams were picked.
                return result;
            }
            catch (Exception e1)
            {
                // Any failure returns a failed result.
                return Result.Failed;
            }
            finally
            {
                // The progress bar is closed on every exit: an empty pick, a cancel, a return or
                // an exception.
                if (Progress.IsShown)
                    Progress.Hide();
            }
        }
    }
}
