/*
 * Assigns sort marks to framing elements and their assembly parts in a Revit document in two
 * passes, each driven by XML sort-mark configuration files found in the given library folder.
 * SortMarkFramingAndPart collects every frame element grouped by its host, stamps each element
 * with the host's mark through SetHostMemberSortMark, and sorts the elements with the
 * configuration chosen by FrameSortType. When connections are not being processed, it then stamps
 * and sorts the parts of each host with a separate parts configuration. A progress window stays
 * open throughout; user cancellation is checked between steps and returns Cancelled, and a finally
 * block hides the window on every exit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.CollectionExtensions;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.ProgressBar;
using EltaTo.Revit.Extentions.InsertElements;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.SortMarkers;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using EltaTo.Utilities.Extensions;
using AcMessageBox = Ac.Gui.AcMessageBox;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public static class FramingSortMarkUtils
    {
        /// <summary>
        /// Chooses which framing configuration file the first pass sorts with; any value other than
        /// ById and ByAssemblyName falls back to the mark-based file.
        /// </summary>
        public enum FrameSortType
        {
            ById,
            ByMark,
            ByAssemblyName
        }

        /// <summary>
        /// Writes the host mark into the element's parameter and then has FrameMarker refresh the
        /// element's cut and volume sort data; SetFMHostMemberSortMark writes only the parameter.
        /// </summary>
        public static void SetHostMemberSortMark(string mark, Element beam)
        {
            SetFMHostMemberSortMark(mark, beam);
            Framing.FramingServices.Mark.FrameMarker.SetSortMarkCutAndVolumeForFrameElement(beam);
        }

        public static void SetFMHostMemberSortMark(string mark, Element beam)
        {
            beam.SetParameterValue("FM HostMemberSortMark", mark);
        }

        /// <summary>
        /// Returns Succeeded, Failed or Cancelled. When strConnections is true, the run handles
        /// connection details instead of structural framing: only the first pass runs, and it also
        /// collects the details inserted into each framing instance. caption titles the progress
        /// window.
        /// </summary>
        public static Result SortMarkFramingAndPart(Document doc, string libraryPath, FrameSortType sortType, bool strConnections, string caption, List<Type> validFrameHostTypes)
        {
            var failed = false;
            try
            {
                // Holds the configuration paths passed to SortMarkByXml; the first pass adds
                // exactly one path.
                var xmlPaths = new List<string>();
                Progress.Show(caption);
                Progress.ShowCancelButton();
                // Declared outside the first try so that the part pass can read the host and part
                // pairs that GetAllFrameElements fills in.
                List<Tuple<FramingHost, List<Part>>> allFramesPartsByHost = new List<Tuple<FramingHost, List<Part>>>();
                
                try
                {
                    if (sortType == FrameSortType.ById)
                        xmlPaths.Add(Path.Combine(libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark-ByID.xml"));
                    else if (sortType == FrameSortType.ByAssemblyName)
                        xmlPaths.Add(Path.Combine(libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark-ByAN.xml"));
                    else
                        xmlPaths.Add(Path.Combine(libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark.xml"));
                    
                    if (!strConnections)
                        Progress.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrameElements"));
                    else
                        Progress.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrameDetails"));

                    List<Tuple<FramingHost, List<FamilyInstance>>> allFramesElementsByHost;
                    // One call fills both out lists: frame instances grouped by host for the first
                    // pass, and parts grouped by host for the second.
                    var allFrameElementsInProject =
                        AllProjectFrames.GetAllFrameElements(doc, out allFramesElementsByHost, out allFramesPartsByHost)
                                        .Cast<Element>()
                                        .ToList();

                    // Cancelling here returns straight away, so the assembly-part pass below never
                    // runs. Any other failure in this block is recorded, and the part pass still
                    // runs on whatever allFramesPartsByHost already holds, which may be the empty
                    // list it started as.
                    var str = SortMarkFramingElements(doc, strConnections, allFrameElementsInProject, allFramesElementsByHost, xmlPaths);
                    if (str ==Result.Cancelled)
                        return Result.Cancelled;
                }
                catch
                {
                    failed = true;
                }

                try
                {
                    // The part pass runs only for framing, never in connection mode.
                    if (!strConnections)
                    {
                        Progress.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrameAssemblyParts"));
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                            return Result.Cancelled;
                        var allFrameElementsInProject =new List<Element>();
                        // Every part of a host is stamped with that host's mark, and the parts of
                        // all hosts are gathered into one list for a single sort.
                        foreach (var tp in allFramesPartsByHost)
                        {
                            allFrameElementsInProject.AddRange(tp.Item2);
                            var hostMark = tp.Item1.ParentHost.GetMark();
                            foreach (Element element in tp.Item2)
                            {
                                SetHostMemberSortMark(hostMark, element);
                            }
                        }

                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                            return Result.Cancelled;
                        
                        // Regenerates after all part parameters are written and before the parts
                        // are sorted.
                        doc.RegenerateDocument();

                        // Replaces the framing configuration with the parts configuration, so the
                        // second sort uses that file alone.
                        xmlPaths = new List<string>();
                        xmlPaths.Add(Path.Combine(libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Parts-FM SortMark.xml"));
                        
                        Progress.SetStatus(FramingLocalizationUtils.GetString("globalCaptionSortingFrameAssemblyParts"));
                        // A part listed under several hosts is stamped once per host, and the last
                        // write stays; duplicates by element id are dropped so SortMarkByXml sees
                        // each part only once.
                        allFrameElementsInProject = allFrameElementsInProject.DistinctByExt(x=>x.Id.IntOrLong()).ToList();
                        // Zero-volume parts are left out of sorting, but the host mark written
                        // above stays on them.
                        FilterOutZeroVolumeElements(ref allFrameElementsInProject);
                        SortMarkHellper.SortMarkByXml(doc,xmlPaths,allFrameElementsInProject);
                    }
                   
                }
                catch
                {
                    failed = true;
                }
            }
            finally
            {
                // Runs on every exit, including the early Cancelled returns and swallowed
                // failures, and hides the window only if it is still shown.
                if (Progress.IsShown)
                    Progress.Hide();
            }

            // This returns Failed when either pass threw, because both catch blocks record
            // their exceptions.
            return failed ? Result.Failed : Result.Succeeded;
        }

        /// <summary>
        /// First pass: keeps only elements of the current mode's category, expands assemblies into
        /// their lowest-level subcomponents, stamps host marks, then sorts with the given
        /// configurations. Failures while expanding or stamping are swallowed, so sorting still
        /// runs on whatever was gathered. Returns Cancelled at any cancellation check, otherwise
        /// Succeeded.
        /// </summary>
        private static Result SortMarkFramingElements(Document doc, bool strConnections,
            List<Element> allFrameElementsInProject,
            List<Tuple<FramingHost, List<FamilyInstance>>> allFramesElementsByHost, List<string> xmlPaths)
        {
            if (Progress.IsShown && Progress.WasTerminatedByUser)
                return Result.Cancelled;
            
            FilterOutNeeded(strConnections, allFrameElementsInProject);
            
            try
            {
                // If the expansion throws, the list keeps its contents from the first filter,
                // because the assignment happens only after ToList completes.
                allFrameElementsInProject =
                    allFrameElementsInProject.GetAllLowestLevelSubcomonents()
                                             .ToList();
                // Subcomponents can belong to other categories, so the category filter runs again
                // on the expanded list.
                FilterOutNeeded(strConnections, allFrameElementsInProject);
            }
            catch
            {
                // ignored
            }

            try
            {
                foreach (var tp in allFramesElementsByHost)
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return Result.Cancelled;
                    
                    // Every instance of one host gets the same mark; when the tuple's host is
                    // null, hostMark is null and is passed on as it is.
                    var hostMark = tp.Item1?.ParentHost.GetMark();
                    foreach (FamilyInstance fi in tp.Item2)
                    {
                        try
                        {
                            // && binds tighter than ||, so an instance is stamped when it is a
                            // connection in connection mode or structural framing in framing mode.
                            if (strConnections && fi.IsElementOfCategory(BuiltInCategory.OST_StructConnections)
                                || !strConnections && fi.IsElementOfCategory(BuiltInCategory.OST_StructuralFraming))
                            {
                                SetHostMemberSortMark(hostMark, fi);
                            }
                            
                            // In connection mode, the details inserted into this instance are
                            // expanded, filtered to the connection category, queued for sorting
                            // and stamped with the same host mark; an exception for one instance
                            // is swallowed and the loop moves on.
                            if (strConnections)
                            {
                                var insertedFrameDetails = InsertedDetailsUtils.GetInsertedElements(fi);
                                insertedFrameDetails = insertedFrameDetails.GetAllLowestLevelSubcomonents().ToList();
                                FilterOutNeeded(strConnections, insertedFrameDetails);
                                allFrameElementsInProject.AddRange(insertedFrameDetails);
                                insertedFrameDetails.ForEach(x => SetHostMemberSortMark(hostMark, x));
                            }
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                }
                
                // Regenerates and commits through GlobalTransaction after all stamps are written;
                // both steps are skipped if anything in the loop outside the per-instance try
                // throws.
                doc.RegenerateDocument();
                GlobalTransaction.CommitTransactionWallPlus();
            }
            catch
            {
                // ignored
            }

            if (Progress.IsShown && Progress.WasTerminatedByUser)
                return Result.Cancelled;
            
            Progress.SetStatus(FramingLocalizationUtils.GetString("globalCaptionSortingFrameElements"));
            // Drops zero-volume elements, except connections, which stay even when they have no
            // volume.
            FilterOutZeroVolumeElements(ref allFrameElementsInProject);
            SortMarkHellper.SortMarkByXml(doc, xmlPaths, allFrameElementsInProject.ToList());
            if (Progress.IsShown && Progress.WasTerminatedByUser)
                return Result.Cancelled;
            return Result.Succeeded;
        }

        /// <summary>
        /// Replaces the caller's list through ref. For example, a zero-volume framing member is
        /// removed, while a zero-volume connection is kept.
        /// </summary>
        private static void FilterOutZeroVolumeElements(ref List<Element> allFrameElementsInProject)
        {
            allFrameElementsInProject = allFrameElementsInProject
                .Where(x => x.IsNonZeroVolume() || x.IsElementOfCategory(BuiltInCategory.OST_StructConnections)).ToList();
        }

        /// <summary>
        /// Removes nulls, then removes in place every element whose category id differs from the
        /// fixed id for the mode. An element with a null Category makes the predicate throw; in
        /// connection mode that exception is swallowed, but in framing mode it reaches the caller.
        /// </summary>
        private static void FilterOutNeeded(bool strConnections, List<Element> allFrameElementsInProject)
        {
            allFrameElementsInProject
                .RemoveAll(x => x == null);

            if (strConnections)
            {
                try
                {
                    allFrameElementsInProject
                        .RemoveAll(x => x.Category.Id.IntOrLong() != -2009030);
                }
                catch
                {
                    // ignored
                }
            }
            else
            {
                allFrameElementsInProject
                    .RemoveAll(x => x.Category.Id.IntOrLong() != -2001320);
            }

            allFrameElementsInProject = allFrameElementsInProject.Distinct().ToList();
        }
    }
}
