/*
 * Gives sort marks to detail elements hosted on framing. Each detail whose host passes IsValidHost
 * gets host parameters through ParameterCopier and the host's FM HostMemberSortMark value through
 * FramingSortMarkUtils. Details without a valid host are removed from the list passed in. The
 * document is then regenerated and the global transaction committed, and finally the kept details
 * are sort-marked from the XML configuration. A progress window shows status, and user
 * cancellation is checked after each detail and after each stage. Exceptions are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.ProgressBar;
using EltaTo.Revit.Extentions.InsertElements;

using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.SortMarkers
{
    public class FrameDetailsSortMarker
    {
        private readonly string _progressStatusCaption;

        private readonly Document _doc;
        private readonly string _progressCaptionAndStatusPeffix;
        private readonly List<Element> _allDetailsInProject;
        /// <summary>
        /// Filled with a single configuration path by the private constructor.
        /// </summary>
        private readonly List<string> _xmlPaths = new List<string>();
        private readonly List<BuiltInCategory> _frameHostValidCategories = GLOBAL_STATE.GetBuiltinCategoriesOfTool(true);
        /// <summary>
        /// Host UniqueId to mark, so each host's parameter is read once even when many details
        /// share that host.
        /// </summary>
        private readonly Dictionary<string, string> _frameHostUidToFrameHostMarkCache = new Dictionary<string, string>();

        /// <summary>
        /// Sets no document, details or progress fields; only the factory fills them.
        /// </summary>
        public FrameDetailsSortMarker()
        {
        }

        public static FrameDetailsSortMarker GetFrameDetailsSortMarker(Document doc, List<Element> details, string libraryPath, string progressCaption)
        {
            return new FrameDetailsSortMarker(details, doc,  libraryPath, progressCaption);
        }


        private FrameDetailsSortMarker(List<Element> details, Document doc, string libraryPath, string  progressCaptionAndStatusPeffix)
        {
            // This is the caller's list itself, so the removals made while collecting show in it.
            _allDetailsInProject = details;
            _doc = doc;
            _progressCaptionAndStatusPeffix = progressCaptionAndStatusPeffix;
            _progressStatusCaption = FramingLocalizationUtils.GetString("globalCaptionCollectingFrameDetails");
            _xmlPaths.Add(Path.Combine(libraryPath, @"PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark.xml"));
        }

        /// <summary>
        /// Wraps SortMark in a cancellable progress window and hides the window on every exit. An
        /// exception from SortMark is swallowed and reported as Succeeded.
        /// </summary>
        public Result SortMarkWithProgress()
        {
            try
            {
                Progress.Show(_progressCaptionAndStatusPeffix, true);
                Progress.ShowCancelButton();
                return SortMark();
            }
            catch
            {
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }

            return Result.Succeeded;
        }
        /// <summary>
        /// Gives Cancelled only when the user stopped the collection or sorting; any exception ends
        /// as Succeeded.
        /// </summary>
        public Result SortMark()
        {
            try
            {
                if (SortMarkFramingElements() == Result.Cancelled)
                {
                    return Result.Cancelled;
                }

            }
            catch
            {
                
            }

            return Result.Succeeded;
        }

        public Result SortMarkFramingElements()
        {
            SetProgressStatus(_progressStatusCaption);

            var allValidElementsInProject = new List<Element>();

            try
            {
                // Walks backwards so that RemoveAt(i) only shifts entries already visited.
                for (int i = _allDetailsInProject.Count - 1; i >= 0; i--)
                {
                    Element detailInstance = _allDetailsInProject[i];
                    Element detailHost = detailInstance.GetHostElement();
                    if (IsValidHost(detailHost))
                    {
                        ParameterCopier.CopyParametersFromConnectsToInsertedElement(detailHost, detailInstance, GroupTypeId.AdskModelProperties);
                        var detailHostMark = GetFrameHostMarkFromDetailHost(detailHost);
                        FramingSortMarkUtils.SetHostMemberSortMark(detailHostMark, detailInstance);
                        allValidElementsInProject.Add(detailInstance);
                    }
                    else
                    {
                        _allDetailsInProject.RemoveAt(i);
                    }

                    if (Progress.IsShown && Progress.WasTerminatedByUser)  // progress was terminated by user
                    {
                        return Result.Cancelled;
                    }

                }

                // Regenerates the document before committing, so the sort step reads parameter
                // values updated by the loop.
                _doc.RegenerateDocument();
                GlobalTransaction.CommitTransactionWallPlus();

                if (Progress.IsShown && Progress.WasTerminatedByUser)  // progress was terminated by user
                {
                    return Result.Cancelled;
                }
            }
            catch
            {
            }

            // Sorting also runs when the collection step threw, using only the details added
            // before the failure.
            SetProgressStatus(FramingLocalizationUtils.GetString("globalCaptionSortingFrameDetails"));
            SortMarkFramingElements(allValidElementsInProject);

            if (Progress.IsShown && Progress.WasTerminatedByUser)  // progress was terminated by user
            {
                return Result.Cancelled;
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// A null host is rejected. Framing and structural connections are accepted directly, and
        /// any other host must match one of the tool's categories from GLOBAL_STATE.
        /// </summary>
        private bool IsValidHost(Element detailHost)
        {
            if (detailHost == null)
            {
                return false;
            }

            if (detailHost.IsElementOfCategory(BuiltInCategory.OST_StructuralFraming) ||
                detailHost.IsElementOfCategory(BuiltInCategory.OST_StructConnections)
                )
            {
                return true;
            }

            return _frameHostValidCategories.Any(validFrameHostCategory =>
                detailHost.IsElementOfCategory(validFrameHostCategory));
        }

        /// <summary>
        /// Returns string.Empty for a null host. Otherwise the first read for a host is cached and
        /// later details on the same host reuse it.
        /// </summary>
        private string GetFrameHostMarkFromDetailHost(Element detailHost)
        {
            if (detailHost != null)
            {
                if (_frameHostUidToFrameHostMarkCache.ContainsKey(detailHost.UniqueId))
                {
                    return _frameHostUidToFrameHostMarkCache[detailHost.UniqueId];
                }
                
                var frameHostMarkFromDetailHost = FramingParameterUtils.GetParameterValueAsString(detailHost, "FM HostMemberSortMark");
                _frameHostUidToFrameHostMarkCache.Add(detailHost.UniqueId, frameHostMarkFromDetailHost);
                return frameHostMarkFromDetailHost;
            }

            return string.Empty;
        }

        private void SetProgressStatus(string status)
        {
            // The fixed caption prefix goes on the first line and the current step on the next.
            Progress.SetStatus(_progressCaptionAndStatusPeffix + Environment.NewLine + status);
        }

        /// <summary>
        /// Virtual so subclasses can replace the sorting step. ToList hands the helper a new list
        /// rather than the collected one.
        /// </summary>
        protected virtual void SortMarkFramingElements(List<Element> allFrameElementsInProject)
        {
            SortMarkHellper.SortMarkByXml(_doc, _xmlPaths, allFrameElementsInProject.ToList());
        }
    }
}
