/*
 * Assigns sort marks to the structural elements of a Revit document in two stages: first the
 * framing elements of the chosen category, then the parts under each frame host. The public
 * SortMark entry opens a cancellable progress window and collects every frame, together with its
 * per-host member and part lists. It hands these to the staged methods, which stamp each member
 * with its host's mark and then run an XML sort-mark configuration over the whole list. The
 * category, the configuration file paths and the progress caption are fixed at construction, and
 * the parts stage swaps the path list for its own file. Each stage checks the user's cancel flag
 * between steps and returns Cancelled when it is set.
 */
using EltaTo.CollectionExtensions;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.SortMarkers;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Settings;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort;

using ElementExtentions;
using ProgressBar;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UI = Autodesk.Revit.UI;

#region Namespaces

#endregion

public class FrameElementsSortMarker
{
    /// <summary>
    /// Category an element must belong to in order to be sorted; it also switches on the
    /// connection-only steps (inserted details, parameter copying), picks the status caption, and
    /// limits the parts stage to structural framing.
    /// </summary>
    protected BuiltInCategory _bic;
    private readonly string _progressStatusCaption;
    private readonly string _libraryPath;
    protected Document _doc;
    protected string _progressCaptionAndStatusPeffix;
    protected List<Type> _validFrameHostTypes;
    /// <summary>
    /// Configuration files the element sort runs, one set by each constructor branch. SortMarkParts
    /// replaces this list with the parts file, so any later element sort on the same instance runs
    /// with that file.
    /// </summary>
    private List<string> _xmlPaths = [];

    /// <summary>
    /// Leaves the fields unset apart from the empty path list; the document, category and captions
    /// stay at their defaults.
    /// </summary>
    public FrameElementsSortMarker()
    {
    }

    /// <summary>
    /// These three factories each build a structural framing marker with the valid host types and
    /// differ only in sort type, which picks the configuration file.
    /// </summary>
    public static FrameElementsSortMarker GetStrFamingByIdSortMarker(Document doc, string libraryPath,
        string progressCaption)
    {
        return new FrameElementsSortMarker(BuiltInCategory.OST_StructuralFraming,
            FramingSortMarkUtils.FrameSortType.ById, doc, ValidFrameHostTypes.GetValidFrameHostTypes(),
            libraryPath, progressCaption);
    }

    public static FrameElementsSortMarker GetStrFamingByMarkSortMarker(Document doc, string libraryPath,
        string progressCaption)
    {
        return new FrameElementsSortMarker(BuiltInCategory.OST_StructuralFraming,
            FramingSortMarkUtils.FrameSortType.ByMark, doc, ValidFrameHostTypes.GetValidFrameHostTypes(),
            libraryPath, progressCaption);
    }
    public static FrameElementsSortMarker GetStrFamingByAssemblyNameSortMarker(Document doc, string libraryPath,
        string progressCaption)
    {
        return new FrameElementsSortMarker(BuiltInCategory.OST_StructuralFraming,
            FramingSortMarkUtils.FrameSortType.ByAssemblyName, doc, ValidFrameHostTypes.GetValidFrameHostTypes(),
            libraryPath, progressCaption);
    }

    /// <summary>
    /// Returns a different marker type, built from every structural connection in the document that
    /// passes the frame host filter of ProjectDetailsCollector.
    /// </summary>
    public static FrameDetailsSortMarker
        GetStrConnectionsByMarkSortMarker(Document doc, string libraryPath, string progressCaption)
    {
        return FrameDetailsSortMarker.GetFrameDetailsSortMarker(doc,
            new ProjectDetailsCollector().GetAllProjectDetails(doc).ToList(),
            libraryPath,
            FramingLocalizationUtils.GetString("cSortAssemblyStrConnectionsByMark"));
    }

    private FrameElementsSortMarker(BuiltInCategory bic, FramingSortMarkUtils.FrameSortType sortType,
        Document doc, List<Type> validFrameHostTypes, string libraryPath,
        string progressCaptionAndStatusPeffix)
    {
        _validFrameHostTypes = validFrameHostTypes;
        _progressCaptionAndStatusPeffix = progressCaptionAndStatusPeffix;
        _doc = doc;
        _libraryPath = libraryPath;

        _bic = bic;
        // ById and ByAssemblyName each map to their own file; any other sort type, which is ByMark
        // when called from the factories here, falls to the default file.
        if (sortType == FramingSortMarkUtils.FrameSortType.ById)
        {
            _xmlPaths.Add( Path.Combine(_libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark-ByID.xml"));
        }
        else if(sortType == FramingSortMarkUtils.FrameSortType.ByAssemblyName)
        {
            _xmlPaths.Add(Path.Combine(_libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark-ByAN.xml"));
        }
        else
        {
            _xmlPaths.Add(Path.Combine(_libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark.xml"));
        }

        // Connections get the details caption; every other category, including the structural
        // framing passed by all three factories here, gets the elements caption.
        if (_bic == BuiltInCategory.OST_StructConnections)
        {
            _progressStatusCaption =
                FramingLocalizationUtils.GetString("globalCaptionCollectingFrameDetails");
        }
        else
        {
            _progressStatusCaption =
                FramingLocalizationUtils.GetString("globalCaptionCollectingFrameElements");
        }
    }

    /// <summary>
    /// Progress is opened before frames are collected so that collection shows in it; the finally
    /// block closes the window if the inner call has not already done so.
    /// </summary>
    public UI.Result SortMark()
    {
        try
        {
            Progress.Show(_progressCaptionAndStatusPeffix, true, false);
            Progress.ShowCancelButton();

            // Collection also fills the per-host member and part lists through out parameters; the
            // flat list is cast to Element for the filters and the sort.
            var allFrameElementsInProject = AllProjectFrames
                .GetAllFrameElements(_doc, out var allFramesElementsByHost, out var allFramesPartsByHost)
                .Cast<Element>().ToList();

            return SortMarkWithProgress(allFramesPartsByHost, allFramesElementsByHost, allFrameElementsInProject);
        }
        catch
        {
            return Result.Succeeded;
        }
        finally
        {
            if (Progress.IsShown)
            {
                Progress.Hide(true);
            }
        }
    }

    public Result SortMarkWithProgress(List<Tuple<FramingHost, List<Part>>> allFramesPartsByHost,
        List<Tuple<FramingHost, List<FamilyInstance>>> allFramesElementsByHost, List<Element> allFrameElementsInProject)
    {
        try
        {
            return SortMark(allFramesPartsByHost, allFramesElementsByHost, allFrameElementsInProject);
        }
        finally
        {
            if (Progress.IsShown)
            {
                Progress.Hide(true);
            }
        }

        
    }

    /// <summary>
    /// Runs the element stage and then the parts stage; an exception from the element stage is
    /// swallowed so the parts stage still runs, while Cancelled from either stage returns at once.
    /// </summary>
    public Result SortMark(List<Tuple<FramingHost, List<Part>>> allFramesPartsByHost,
        List<Tuple<FramingHost, List<FamilyInstance>>> allFramesElementsByHost, List<Element> allFrameElementsInProject)
    {

        try
        {
            if (Result.Cancelled==SortMarkFramingElements(allFrameElementsInProject, allFramesElementsByHost))
            {
                return Result.Cancelled;
            }
        }
        catch { }

        if (Result.Cancelled == SortMarkParts(allFramesPartsByHost)) { return Result.Cancelled; }


        return Result.Succeeded;
    }

    public Result SortMarkFramingElements(List<Element> allFrameElementsInProject,
        List<Tuple<FramingHost, List<FamilyInstance>>> allFramesElementsByHost)
    {
        SetProgressStatus(_progressStatusCaption);

        if (Progress.IsShown && Progress.WasTerminatedByUser)
        {
            return Result.Cancelled;
        }

        // Keeps only non-null elements of the category, each once.
        FilterOutNeeded(allFrameElementsInProject);

        try
        {
            // Expands the list to its lowest-level subcomponents and filters again, because
            // subcomponents may be of another category; if expansion throws, the assignment never
            // happens and the already filtered list is kept.
            allFrameElementsInProject = allFrameElementsInProject.GetAllLowestLevelSubcomonents().ToList();
            FilterOutNeeded(allFrameElementsInProject);

        }
        catch { }

        try
        {
          

            foreach (Tuple<FramingHost, List<FamilyInstance>> item in allFramesElementsByHost)
            {
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return Result.Cancelled;
                }

                // A null host yields a null mark, which is still passed to every member of that
                // host.
                string hostMark = item.Item1?.ParentHost.GetMark();

                foreach (FamilyInstance beam in item.Item2)
                {
                    // Each member has its own try, so a failure skips only the rest of that
                    // member's steps and the loop goes on.
                    try
                    {
                        // The member is stamped only when it is of the marker's category; the
                        // connection steps below run either way, but copy parameters from the host
                        // element only for a matching member.
                        bool isOfCategory = ((Element)beam).IsElementOfCategory(_bic);

                        if (isOfCategory)
                        {
                            FramingSortMarkUtils.SetHostMemberSortMark(hostMark, beam);
                        }

                        // For the connections category, details inserted into the member are also
                        // expanded, filtered, added to the sort list and given the same host mark,
                        // and each receives the member's model-property parameters.
                        if (_bic == BuiltInCategory.OST_StructConnections)
                        {
                            List<Element> insertedElements = InsertedDetailsUtils.GetInsertedElements(beam);

                            insertedElements = insertedElements.GetAllLowestLevelSubcomonents().ToList();

                            FilterOutNeeded(insertedElements);

                            allFrameElementsInProject.AddRange(insertedElements);


                            var hostMarkZ = hostMark;
                            insertedElements.ForEach(x => { FramingSortMarkUtils.SetHostMemberSortMark(hostMarkZ, x); });

                            insertedElements.ForEach(smartDetail =>
                            {
                                ParameterCopier.CopyParametersFromConnectsToInsertedElement(beam, smartDetail,
                                    GroupTypeId.AdskModelProperties, true, true);
                            });

                            if (isOfCategory)
                            {
                                Element hostElement = beam.GetHostElement();
                                if (hostElement != null)
                                {
                                    ParameterCopier.CopyParametersFromConnectsToInsertedElement(hostElement, beam,
                                        GroupTypeId.AdskModelProperties, true, true);
                                }
                            }
                        }
                    }
                    catch
                    {
                        //
                    }

                }
            }

            // The marks and parameters written in the loop are regenerated and committed before
            // the sort reads the elements.
            _doc.RegenerateDocument();
            EltaTo.Revit.Extentions.InsertElements.GlobalTransaction.CommitTransactionWallPlus();

        }
        catch
        {
        }

        if (Progress.IsShown && Progress.WasTerminatedByUser)
        {
            return Result.Cancelled;
        }

        SetProgressStatus(
            FramingLocalizationUtils.GetString("globalCaptionSortingFrameElements"));

        FilterOutZeroVolumeElements(ref allFrameElementsInProject);

          // Runs the overridable sort over the collected list; once it ends, Succeeded is reported
          // unless the user has cancelled in the meantime.
          SortMarkFramingElements(allFrameElementsInProject);

        if (Progress.IsShown && Progress.WasTerminatedByUser)
        {
            return Result.Cancelled;
        }

        return Result.Succeeded;
    }

    /// <summary>
    /// Status text is always the caption prefix, a line break, then the step text; for example,
    /// prefix "Sort" and step "Collecting" show as two lines.
    /// </summary>
    private void SetProgressStatus(string status)
    {
        Progress.SetStatus(_progressCaptionAndStatusPeffix + System.Environment.NewLine + status);

    }

    /// <summary>
    /// Subclasses override this to change how the collected list is sorted; the default runs every
    /// configured XML file over a copy of the list.
    /// </summary>
    protected virtual void SortMarkFramingElements(List<Element> allFrameElementsInProject)
    {
        SortMarkHellper.SortMarkByXml(_doc, _xmlPaths, allFrameElementsInProject.ToList());

    }

    /// <summary>
    /// Does its work only for structural framing; for any other category nothing happens and
    /// Succeeded is returned.
    /// </summary>
    private Result SortMarkParts(List<Tuple<FramingHost, List<Part>>> allFramesPartsByHost)
    {
        try
        {
            if (_bic == BuiltInCategory.OST_StructuralFraming)
            {
                SetProgressStatus(
                    FramingLocalizationUtils.GetString("globalCaptionCollectingFrameAssemblyParts"));

                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return Result.Cancelled;
                }

                List<Element> partsToSort = new List<Element>();

                foreach (Tuple<FramingHost, List<Part>> item in allFramesPartsByHost)
                {
                   

                    // Every part of every host goes into one list, and each part is stamped with
                    // its own host's mark before sorting.
                    partsToSort.AddRange(item.Item2);

                    var hostMark = item.Item1.ParentHost.GetMark();
                    foreach (Part part in item.Item2)
                    {
                            FramingSortMarkUtils.SetHostMemberSortMark(hostMark, part);
                    }
                }


                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return Result.Cancelled;
                }

                _doc.RegenerateDocument();
                // From here on, the instance's path list holds only the parts file.
                _xmlPaths = new List<string>
                    { Path.Combine(_libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Parts-FM SortMark.xml") };
                SetProgressStatus(
                    FramingLocalizationUtils.GetString("globalCaptionSortingFrameAssemblyParts"));

                // A part listed under more than one host is kept once by element id; for example,
                // ids 4, 7, 7, 9 become 4, 7, 9.
                partsToSort = partsToSort.DistinctByExt(x => x.Id.IntOrLong()).ToList();
                FilterOutZeroVolumeElements(ref partsToSort);
                SortMarkHellper.SortMarkByXml(_doc, _xmlPaths, partsToSort);
            }
        }
        catch
        {
            //
        }

        return Result.Succeeded;
    }

    private static void FilterOutZeroVolumeElements<T>(ref List<T> allFrameElementsInProject) where T : Element
    {
    }

    /// <summary>
    /// Filters in place, keeping order and the first occurrence of each element: nulls and elements
    /// of other categories are removed, then duplicates by default equality, and the list is
    /// refilled so the caller's own list holds the result.
    /// </summary>
    private void FilterOutNeeded<T>(List<T> allFrameElementsInProject) where T : Element
    {
        allFrameElementsInProject.RemoveAll(x => x == null || !x.IsElementOfCategory(_bic));
        List<T> distinctElements = allFrameElementsInProject.Distinct().ToList();
        allFrameElementsInProject.Clear();
        allFrameElementsInProject.AddRange(distinctElements);

    }
}
