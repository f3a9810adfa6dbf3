/*
 * Regenerates the details of every frame on the given hosts with a progress display. For each
 * frame it gets an updater, deletes all existing details, runs the update, writes the framing mark
 * and persists the changes. A true result from UpdateDetails or any exception ends the run with
 * Cancelled. Frames already processed keep their changes, and the progress bar is hidden in every
 * case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Common.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ProgressBar;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public class UpdateDetailsInFrame
    {
        private Document _doc;
        private readonly List<WallAndFrames> _frames;
        public UpdateDetailsInFrame(Document doc, List<WallAndFrames> frames)
        {
            _doc = doc;
            _frames = frames;
        }

        public Result UpdateDetails()
        {
            try
            {
                FramingUpdater.StartProgress(true, Localization.GetString("globalMessageUpdatingDetails"), true);
                // Hosts with null Frames are left out of the total and skipped by the loop below.
                var total = _frames.Where(x => x.Frames != null).Sum(x => x.Frames.Count);
                var current = 0;
                foreach (var wallAndFrame in _frames)
                {
                    if (wallAndFrame.Frames == null) continue;
                    foreach (var frame in wallAndFrame.Frames)
                    {
                        // The counter is incremented before formatting, so the status runs
                        // 1..total.
                        Progress.SetStatus(string.Format(Localization.GetString("globalMessageUpdatingDetailsMulti"), ++current, total));
                        var updater = FramingUpdater.GetUpdaterForFrame(wallAndFrame.FrameHost, frame);
                        // Old details are deleted before the update, so a frame whose update
                        // cancels is left with its details removed.
                        FramingUpdater.DeleteAllDetails(frame, _doc);
                        // A true result stops the whole run immediately, and later frames are not
                        // touched.
                        if (updater.UpdateDetails(false))
                        {
                            return Result.Cancelled;
                        }
                        updater.GetFrameMarker().WriteFramingMarkForDetails(updater._frameManager.Frame);
                        updater.PersistChanges();
                    }
                }

                return Result.Succeeded;
            }
            catch
            {
                //ignored
            }
            finally
            {
                // The finally block also runs on both return paths, so the progress bar is hidden
                // after success, cancellation or error.
                if (EltaTo.ProgressBar.Progress.IsShown)
                {
                    EltaTo.ProgressBar.Progress.Hide(true);
                }
            }        
            
            return Result.Cancelled;
        }
    }
}
