/*
 * Places and deletes hip, valley and ridge framing on Revit roofs. Each insertion command gets
 * roof analyzers, either from the current selection or a prompt, or from connected roof faces. It
 * then asks the user for an insertion config drawn from the hip/valley config repository and
 * purges stored records whose host uid is no longer valid. After that it runs one
 * HipValleyInserter per analyzer, passing a predicate that limits which beam types are placed.
 * Deletion commands prompt for structural framing filtered by the type's "Usage" parameter and
 * match the picked elements against HipValleyInsertedData records in data storages. Insertion
 * returns Cancelled when no roof, analyzer or config is obtained.
 */
using EltaTo.BimCore.Models;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.SelectionFilter;
using EltaTo.GeometryAnalyzer.Analyzers;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Geometry;
using EltaTo.Geometry.Models;
using EltaTo.Repository;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.UnitUtilities;
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Selection.RoofsProviders;
using EltaTo.SplitExtentions.Utilities;
using EltaTo.Utilities;
using Ac.Products.ProductType;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;
using EltaTo.CommonControls.UI.MessageBoxEx;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    /// <summary>
    /// Entry point for the hip/valley/ridge commands; every public method works on the document
    /// that was active when the instance was built.
    /// </summary>
    public class HipValleyInserterForMultiRoofs
    {
        private readonly Autodesk.Revit.UI.UIApplication _uiApp;
        /// <summary>
        /// Captured once in the constructor, so a later change of active document is not seen by
        /// this instance.
        /// </summary>
        private readonly Document _doc;

        public HipValleyInserterForMultiRoofs(UIApplication uiApp)
        {
            _uiApp = uiApp;
            _doc = uiApp.ActiveUIDocument.Document;
      }


        /// <summary>
        /// Returns Succeeded as soon as the config is chosen and the inserters have run; it does
        /// not look at what the inserters produced.
        /// </summary>
        public Result InsertHipValley(
            FrameLayerType allowedFrameLayerType, string formCaption)
        {
            var roofAnalyzers = HostSplitMUtils.GetRoofAnalyzerOrPromptToSelectIncludindLinked(_uiApp, true);
            if (!CollectionUtils.IsNullOrEmptyIList(roofAnalyzers))
            {
                // The repository depends on the allowed frame layer type and is handed both to the
                // config dialog and to every inserter, so they draw on the same configs.
                var hipValleyConfigRepository = HipValleyConfigRepository.GetRepository(_doc, allowedFrameLayerType);
                var insertionConfig =
                            new RafterInsertionConfigBySelectionProvider(new DocumentContainer(_uiApp, false, true), formCaption, hipValleyConfigRepository)
                                .Provide();
                if (insertionConfig != null)
                {
                    // Clears records whose host uid is invalid before inserting, so they are not
                    // carried into the new insertion.
                    HipValleyInsertedData.DeleteWithInvalidHostUid(_doc);
                    // Face analysis runs on every analyzer before any inserter is built, so each
                    // inserter starts from analyzed faces.
                    roofAnalyzers.ForEach(x => x.AnalyzeLayerFacesForBeamTypes());
                    var roofBeamTypeAllowFilter = GetRoofBeamTypeAllowFilterHipValley();

                    // One inserter per roof, all sharing the same config, repository and
                    // Hip/Valley type filter.
                    roofAnalyzers.ForEach(x =>
                                                new HipValleyInserter(_doc, insertionConfig, x,hipValleyConfigRepository, roofBeamTypeAllowFilter,
                                                                                                                                allowedFrameLayerType, formCaption)
                                                                       .InsertRoofBeams(true));
                    return Result.Succeeded;
                }
            }
            return Result.Cancelled;

        }


        /// <summary>
        /// Handles hips and valleys where two roofs meet. One DocumentContainer is shared by the
        /// face provider, the analyzer provider, the config dialog and the final regeneration.
        /// </summary>
        public Result InsertHipValleyBetweenTwoRoofs(
            FrameLayerType allowedFrameLayerType, string formCaption)
        {
            var _documentContainer = new DocumentContainer(_uiApp, false, true);
            var connectedRoofsHostModels = new ConnectedRoofsFacesProvider(_documentContainer, formCaption).Provide();
            if (!CollectionUtils.IsNullOrEmptyIList(connectedRoofsHostModels))
            {
                var roofAnalyzerProvider = new ConnectedRoofsAnalyzerProvider(_documentContainer);
                var roofAnalyzers = new List<RoofAnalyzer>();
                foreach (var item in connectedRoofsHostModels)
                {
                    var roofAnalyzer = roofAnalyzerProvider.Provide(item);
                    // Host models for which no analyzer is produced are skipped; if none yields
                    // one, the method returns Cancelled without opening the config dialog.
                    if (roofAnalyzer != null)
                    {
                        roofAnalyzers.Add(roofAnalyzer);
                    }
                }
                if (!CollectionUtils.IsNullOrEmptyIList(roofAnalyzers))
                {
                    var hipValleyConfigRepository = HipValleyConfigRepository.GetRepository(_doc, allowedFrameLayerType);
                    var insertionConfig = new RafterInsertionConfigBySelectionProvider(_documentContainer, formCaption, hipValleyConfigRepository)
                                    .Provide();
                    if (insertionConfig != null)
                    {
                        HipValleyInsertedData.DeleteWithInvalidHostUid(_doc);
                        var roofBeamTypeAllowFilter = GetRoofBeamTypeAllowFilterHipValley();
                    
                        // Beams from all roofs are gathered so the parameter pass below runs once,
                        // after a single regeneration.
                        var beamsResult = new List<RoofBeamMInserted>();
                        foreach (var roofAnalyzer in roofAnalyzers)
                        {
                            var result= new HipValleyInserter(_doc, insertionConfig, roofAnalyzer, hipValleyConfigRepository, roofBeamTypeAllowFilter, allowedFrameLayerType, formCaption)
                                    .InsertRoofBeams(false);
                            if (!CollectionUtils.IsNullOrEmptyIList(result))
                            {
                                beamsResult.AddRange(result);
                            }
                             
                        }
                        // Regenerates once, after every roof has been processed and before the
                        // parameter pass over the collected beams.
                        _documentContainer.RegenerateDocument();
                        if (!CollectionUtils.IsNullOrEmptyIList(beamsResult))
                        {
                            foreach (var item in beamsResult)
                            {
                                // Only hip beams whose connection type is touches get Delta_Z set
                                // to 1; valleys and hips with other connection types are left
                                // unchanged.
                                if (item.BeamInfo.RoofbeamType == RoofBeamType.Hip&&
                                    item.BeamInfo.ConnectionType == CurvesConnectionType.touches)
                                {
                                    FramingParameterUtils.SetParameterValue(item.Beam, "Delta_Z", 1);
                                }
                                   
                            }
                        }
                        return Result.Succeeded;
                    }
                }
               
            }
                return Result.Cancelled;
        }


        private static Predicate<RoofBeamType> GetRoofBeamTypeAllowFilterHipValley()
        {
            // Allows exactly Valley and Hip; ridges are excluded from these insertions.
            return x => x == RoofBeamType.Valley || x == RoofBeamType.Hip;
        }

        public Result InsertAllRidges(FrameLayerType allowedFrameLayerType, string formCaption)
        {
            return InsertSingleOrAllRidges(allowedFrameLayerType, formCaption, false);
        }

        public Result InsertRidge(FrameLayerType allowedFrameLayerType, string formCaption)
        {
            return InsertSingleOrAllRidges(allowedFrameLayerType, formCaption,true);
        }


        /// <summary>
        /// single=true restricts placement to ridges that lie on an edge of a face the user
        /// selected (see AllowRidge); single=false replaces that check with one that accepts every
        /// ridge the type filter allows.
        /// </summary>
        private Result InsertSingleOrAllRidges(FrameLayerType allowedFrameLayerType, string formCaption,bool single)
        {
            var roofAnalyzers =
                    HostSplitMUtils.GetRoofAnalyzerOrPromptToSelectIncludindLinked(_uiApp, false);
            if (!CollectionUtils.IsNullOrEmptyIList(roofAnalyzers))
            {
                // Unlike InsertHipValley, the stale-record purge runs here before the config
                // dialog, so it also happens when the user then cancels.
                HipValleyInsertedData.DeleteWithInvalidHostUid(_doc);
                var hipValleyConfigRepository = HipValleyConfigRepository.GetRepository(_doc, allowedFrameLayerType);
                var insertionConfig =
                    new RafterInsertionConfigBySelectionProvider(new DocumentContainer(_uiApp, false, true), formCaption, hipValleyConfigRepository)
                        .Provide();
                if (insertionConfig != null)
                {
                    roofAnalyzers.ForEach(x => x.AnalyzeLayerFacesForBeamTypes());
                    var roofBeamTypeAllowFilter = RoofBeamTypeAllowFilterRidges();
                    Func<RoofBeamM, RoofAnalyzer, bool> allowToPlaceRidge = AllowRidge;

                    // Ignores both arguments, so "all ridges" places every ridge found by the
                    // analyzers.
                    if (!single) { allowToPlaceRidge = (RoofBeamM x, RoofAnalyzer y) => { return true; }; }

                    roofAnalyzers.ForEach(x =>
                                                new HipValleyInserter(_doc, insertionConfig, x, hipValleyConfigRepository, roofBeamTypeAllowFilter,allowToPlaceRidge,
                                                                                                                                allowedFrameLayerType, formCaption)
                                                                       .InsertRoofBeams(true));
                    return Result.Succeeded;
                }
            }
            return Result.Cancelled;
        }


        private static Predicate<RoofBeamType> RoofBeamTypeAllowFilterRidges()
        {
            return x => x == RoofBeamType.Ridge;
        }
        

        /// <summary>
        /// Accepts a ridge only if its line matches an edge of a face belonging to a host the user
        /// picked. The checks run in a fixed order: all faces of hosts without a selected face
        /// against LC, then against LCTransformed, then the selected face of hosts that have one
        /// against LC, then against LCTransformed. Returns false when there is no selection info,
        /// when the list is empty, or when anything throws; that includes Cast&lt;HostSplitM&gt;,
        /// which fails if any item is not a HostSplitM.
        /// </summary>
        public bool AllowRidge(RoofBeamM beam, RoofAnalyzer roofAnalyzer)
        {
            try
            {
                if (roofAnalyzer.SelectedHostInUiWhichLeadedToFormingThisObject != null)
                {
                    var selectedHostSplits
                        = roofAnalyzer.SelectedHostInUiWhichLeadedToFormingThisObject.Cast<HostSplitM>().ToList();
                    if (selectedHostSplits.Any())
                    {
                        // When the host has no selected face, every face is searched for an edge
                        // that matches the beam's line.
                        var found = selectedHostSplits.Any(originalHost =>
                                                               originalHost.HostModel.SelectedFace == null &&
                                                               originalHost.HostModel.HostAllFaces.Any(x =>
                                                                                                       x.FaceI.FindEdgeCurve(beam.LC) !=
                                                                                                       null));
                        if (!found)
                        {
                            // The second pass uses the transformed line, which lets a beam match
                            // host faces in a different coordinate space.
                            found =
                                selectedHostSplits.Any(originalHost =>
                                                           originalHost.HostModel.SelectedFace == null &&
                                                           originalHost.HostModel.HostAllFaces.Any(x =>
                                                                                                   x.FaceI.FindEdgeCurve(
                                                                                                       beam.LCTransformed) != null));
                        }
                        if (!found)
                        {
                            // Hosts with a selected face are checked only against that face, so
                            // edges of their other faces cannot qualify the ridge.
                            found = selectedHostSplits.Any(originalHost =>
                                                               originalHost.HostModel.SelectedFace != null &&
                                                               originalHost.HostModel.SelectedFace.FaceI
                                                                           .FindEdgeCurve(beam.LC) != null);
                        }
                        if (!found)
                        {
                            found = selectedHostSplits.Any(originalHost =>
                                                               originalHost.HostModel.SelectedFace != null &&
                                                               originalHost.HostModel.SelectedFace.FaceI
                                                                           .FindEdgeCurve(beam.LCTransformed) != null);
                        }
                        return found;
                    }
                }
            }
            catch{}
            return false;
        }


        /// <summary>
        /// Only framing whose type has "Usage" set to "Valley Rafter" or "Hip Rafter" can be
        /// picked. Picking one deletes every hip and valley in the same stored record.
        /// </summary>
        public Result PromptToDeleteAllHipValleys()
        {
            return PromptToDeleteHipValleyRidge(GetRoofBeamTypeAllowFilterHipValley(),
                                                x => ParameterUtilsAc.GetParameterValueString(x.GetObjectTypeAsElement(null), "Usage") == "Valley Rafter" ||
                                                                                                ParameterUtilsAc.GetParameterValueString(x.GetObjectTypeAsElement(null), "Usage") == "Hip Rafter",
                                    Ac.Mui.Localization.GetString("messageSelectHipValleyToDelete"));
        }


        public Result PromptToDeleteAllRidges()
        {
            // Same flow as above for types whose "Usage" is "Ridge Joist"; every ridge in the
            // matched record is deleted.
            return PromptToDeleteHipValleyRidge(RoofBeamTypeAllowFilterRidges(),
                                                x => ParameterUtilsAc.GetParameterValueString(x.GetObjectTypeAsElement(null), "Usage") == "Ridge Joist",
                                                Ac.Mui.Localization.GetString("messageSelectRidgeToDelete"));
        }


        /// <summary>
        /// Deletes only the picked ridges. For each one, it finds the matching beam entry in the
        /// stored records, deletes that element, removes the entry and saves the record back to its
        /// DataStorage. Errors are swallowed, and Succeeded is returned even when nothing was
        /// selected or matched.
        /// </summary>
        public Result PromptToDeleteSingleRidge()
        {
            try
            {
                var structuralFilter =
                    new EltaTo.ElementUtils.SelectionFilter.ElementCategoryFilter(BuiltInCategory.OST_StructuralFraming, (ISelectionFilter)null, false);

                var filterHip = new PredicatesSelectionFilter(
                    x => structuralFilter.AllowElement(x) &&
                         ParameterUtilsAc.GetParameterValueString(x.GetObjectTypeAsElement(null),
                             "Usage") == "Ridge Joist");

                var selectedFraming = SelectionUtils.GetSelectedFamilyInstancesOrPrompt(_uiApp.ActiveUIDocument, filterHip, Ac.Mui.Localization.GetString("messageSelectRidgeToDelete"));
                if (selectedFraming.Any())
                {
                    // Records are loaded once, before the loop, and edited in place, so later
                    // picked beams see earlier removals.
                    var dataStorageAndEntityAndValues = HipValleyPeristance.GetAllDataStoragesWithEntities<HipValleyInsertedData>(_doc);
                foreach (var item in selectedFraming)
                    {
                        bool found = false;
                        foreach (var record in dataStorageAndEntityAndValues)
                        {
                            // Scans from the end. The first match removes one entry and exits both
                            // loops, so each picked element affects at most one entry in one
                            // record.
                            for (int i = record.Value.InsertedHipValleyBeams.Count - 1; i >= 0; i--)
                            {
                                if (record.Value.InsertedHipValleyBeams[i].BeamUid == item.UniqueId)
                                {
                                    // The element is deleted before its entry is removed and the
                                    // record is persisted; a failure in between is swallowed by
                                    // the outer catch, leaving the record unchanged.
                                    DocumentUtils.DeleteElement(_doc, record.Value.InsertedHipValleyBeams[i].BeamUid);
                                    record.Value.InsertedHipValleyBeams.RemoveAt(i);
                                    record.Value.Persist(_doc, record.StorageAndEntity.DataStorage);
                                    found = true;
                                    break;
                                }
                            }
                            if (found) break;
                        }
                    }
                }
            }
            catch{}
            return Result.Succeeded;
        }


        /// <summary>
        /// Picking any beam of a stored record deletes all beams in that record whose type passes
        /// roofBeamTypeFilter. For example, picking one hip deletes every hip and valley of that
        /// record. additionnalPredicate only narrows which framing elements can be picked, and
        /// errors are swallowed so the result is always Succeeded.
        /// </summary>
        public Result PromptToDeleteHipValleyRidge(Predicate<RoofBeamType> roofBeamTypeFilter, 
            Predicate<Element> additionnalPredicate, string promotCaption)
        {
            try
            {
                var structuralFilter =
                    new EltaTo.ElementUtils.SelectionFilter.ElementCategoryFilter(BuiltInCategory.OST_StructuralFraming, (ISelectionFilter)null, false);

                var filterHip = new PredicatesSelectionFilter(
                    x => structuralFilter.AllowElement(x) &&
                         additionnalPredicate.Invoke(x));

                var selectedFraming = SelectionUtils.GetSelectedFamilyInstancesOrPrompt(_uiApp.ActiveUIDocument, filterHip, promotCaption);
                if (selectedFraming.Any())
                {
                    var dataStorageAndEntityAndValues = HipValleyPeristance.GetAllDataStoragesWithEntities<HipValleyInsertedData>(_doc);
                    foreach (var item in selectedFraming)
                    {
                        bool found = false;
                        foreach (var record in dataStorageAndEntityAndValues)
                        {
                            for (int i = record.Value.InsertedHipValleyBeams.Count - 1; i >= 0; i--)
                            {
                                if (record.Value.InsertedHipValleyBeams[i].BeamUid == item.UniqueId)
                                {
                                    // Deletion covers the whole record rather than only the picked
                                    // beam; the record is then persisted to the DataStorage it was
                                    // read from.
                                    record.Value.DeleteAllBeams(_doc, roofBeamTypeFilter);
                                    record.Value.Persist(_doc, record.StorageAndEntity.DataStorage);
                                    found = true;
                                    break;
                                }
                            }
                            // Once a picked element has been matched, the remaining records are
                            // not scanned for it.
                            if (found) break;
                        }
                    }
                }
            }
            catch { }
            return Result.Succeeded;
        }

        /// <summary>
        /// Opens the hip/valley configuration form and always returns Succeeded.
        /// </summary>
        public Result PromptToConfigureHipValley()
        {
            TMainWindow2ipValleyVmShower.ShowForm(_uiApp);
            return Result.Succeeded;


        }

        }
    }
