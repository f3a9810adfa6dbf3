/*
 * Runs the sort and numbering steps of a numbering setup over framing data taken from a shared
 * NumberingSetupFramesCache. The constructor may switch on default steps when no framing or
 * connection sorting is selected, changing the caller's configuration object in place.
 * ProccessAllFrames then executes every selected SortAndNumbering step in list order and refreshes
 * the active view after each. Afterwards it applies the selected sort-mark configurations for
 * structural framing, then for structural connections. A step reporting Cancelled stops all
 * remaining work, an exception yields Failed, and the progress window is hidden at the end
 * whenever it is shown.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.CollectionExtensions;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.ProgressBar;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using LocalizedString = EltaTo.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.SortMarkers;
using EltaTo.Utilities.Extensions;
using EltaTo.BimCore;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class SortFrameElementsBySortMarkConfig
    {
        private readonly Document _doc;
        private readonly string _libraryPath;
        private readonly NumberingSetupConfiguration _numberingSetupConfiguration;
        /// <summary>
        /// Every step reads its elements from this one cache instance; nothing here rebuilds it
        /// between steps.
        /// </summary>
        private readonly NumberingSetupFramesCache _framesCahce;
        private readonly string _progressCaption;

        public SortFrameElementsBySortMarkConfig(NumberingSetupConfiguration config, Document doc, string libraryPath, string progressCaption, NumberingSetupFramesCache framesCahce)
        {
            _progressCaption = progressCaption;
            _doc = doc;
            _libraryPath = libraryPath;
            _numberingSetupConfiguration = config;
            _framesCahce = framesCahce;
            // Runs before any processing so the defaults it selects are already in the setup when
            // ProccessAllFrames reads it; a null configuration is left as is.
            IfConfigEmptyNumberByDefault(_numberingSetupConfiguration);

        }


        public Result ProccessAllFrames()
        {
            // The window is shown only if not already open, yet hidden in finally whenever shown,
            // so a window opened by a caller is closed too.
            if (!Progress.IsShown)
            {
                Progress.Show(_progressCaption, true);
                Progress.ShowCancelButton();
            }

            try
            {
                // Steps run in the order of the setup's item list, not the order of the switch
                // cases; a null configuration throws here and the catch reports Failed.
                foreach (var allItems in _numberingSetupConfiguration.SortAndNumbering.Items.Where(x => x.IsSelected))
                {
                    switch (allItems.Item)
                    {
                        case SortAndNumberingType.WritePossitionForCncMark:
                            FramingCncMarking framingCncMarking = FramingCncMarking.GetCncMarker(new UIDocument(_doc));
                            if (framingCncMarking.WriteCncPositionsForMarking(_framesCahce.AllFramesByHost, false) == Result.Cancelled)
                            {
                                return Result.Cancelled;
                            }
                            break;
                        case SortAndNumberingType.SortStrConnectionsByMark:
                            if (FrameDetailsSortMarker.GetFrameDetailsSortMarker(_doc, _framesCahce.AllProjectDetails, _libraryPath, LocalizedString.GetString("cSortAssemblyStrConnectionsByMark")).SortMark() == Result.Cancelled)
                            {
                                return Result.Cancelled;
                            }
                            break;
                        // This case and the two after it differ only in the sorter factory and
                        // caption; each receives the same cache collections of parts by host,
                        // elements by host and all frame elements.
                        case SortAndNumberingType.SortStrFramingById:
                            if (FrameElementsSortMarker.GetStrFamingByIdSortMarker(_doc, _libraryPath, LocalizedString.GetString("labelSortStrFramingById")).SortMark(_framesCahce.AllFramesPartsByHost, _framesCahce.AllFramesElementsByHost, _framesCahce.AllFrameElementsInProject) == Result.Cancelled)
                            {
                                return Result.Cancelled;
                            }
                            break;
                        case SortAndNumberingType.SortStrFramingByWallMark:
                            if (FrameElementsSortMarker.GetStrFamingByMarkSortMarker(_doc, _libraryPath, LocalizedString.GetString("cSortAssemblyElementsByMark")).SortMark(_framesCahce.AllFramesPartsByHost, _framesCahce.AllFramesElementsByHost, _framesCahce.AllFrameElementsInProject) == Result.Cancelled)
                            {
                                return Result.Cancelled;
                            }
                            break;
                        case SortAndNumberingType.SortStrFramingByAssemblyName:
                            if (FrameElementsSortMarker.GetStrFamingByAssemblyNameSortMarker(_doc, _libraryPath, LocalizedString.GetString("cSortStructuralFramingByAssemblyName")).SortMark(_framesCahce.AllFramesPartsByHost, _framesCahce.AllFramesElementsByHost, _framesCahce.AllFrameElementsInProject) == Result.Cancelled)
                            {
                                return Result.Cancelled;
                            }
                            break;
                        // Numbers elements along each frame from start to end, across every frame
                        // in the project.
                        case SortAndNumberingType.SortStructuralFramingFromStartToEnd:
                            SortNumberElementsInFrameManager sortNumberElementsInFrameManager = new SortNumberElementsInFrameManager(_doc, LocalizedString.GetString("cNumberFrameElements"));
                            if (sortNumberElementsInFrameManager.SortNumberElementsFromStartToEnd(_framesCahce.AllFramesInProject) == Result.Cancelled)
                            {
                                return Result.Cancelled;
                            }
                            break;
                    }

                    // Reached for every selected item, including one whose type matches no case,
                    // which then only refreshes the view.
                    Refresh();

                }

                // Sort-mark configurations run after all numbering steps, framing before
                // connections, so their marks are written last.
                if (ApplySortMarkConfigurations(_numberingSetupConfiguration.SortStrFamings
                        , BuiltInCategory.OST_StructuralFraming, Ac.Mui.Localization.GetString("labelSortMarkStructuralFramingsOptions")) == Result.Cancelled)
                {
                    return Result.Cancelled;
                }

                if (ApplySortMarkConfigurations(_numberingSetupConfiguration.SortStrConnections
                        , BuiltInCategory.OST_StructConnections, Ac.Mui.Localization.GetString("labelSortMarkStructuralConnectionsOptions")) == Result.Cancelled)
                {
                    return Result.Cancelled;
                }

            }
            catch
            {
                return Result.Failed;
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
        /// Does nothing when no item is selected; that empty case is covered instead by the default
        /// steps the constructor switches on.
        /// </summary>
        private Result ApplySortMarkConfigurations(SortElementsBySortMarkConfiguration groupOfSortMarkConfigurations, BuiltInCategory bic, string statusPreffix)
        {
            if (groupOfSortMarkConfigurations.Items.Any((x => x.IsSelected)))
            {
                SMConfigRepository smLinkMemberConfigRepository = new SMConfigRepository(_numberingSetupConfiguration.LinkToSortMark.GetPath(), Category.GetCategory(_doc, bic));
                foreach (var activeConfiguration in groupOfSortMarkConfigurations.Items.Where(x => x.IsSelected))
                {

                    // GUID lookup first, then name; an item matching neither is skipped, with no
                    // sorting and no refresh.
                    var smConfig = smLinkMemberConfigRepository.Configurations.FirstOrDefault(x => x.Item.ConfigurationGUID == activeConfiguration.Item.Id);
                    if (smConfig == null)
                    {
                        smConfig = smLinkMemberConfigRepository.Configurations.FirstOrDefault(x => x.Item.ConfigurationName == activeConfiguration.Item.Name);
                    }

                    if (smConfig != null)
                    {
                        FrameElementsSortMarkerBySmConfig sortMarkerBySmConfig = new FrameElementsSortMarkerBySmConfig(smConfig.Item, bic, _doc, statusPreffix + ". " + string.Format("\"{0}\"", smConfig.Item.ConfigurationName));

                        // Connections are sorted from the cache's project details. This call
                        // returns no result, so cancellation is read from the progress window, and
                        // only while that window is shown.
                        if (bic == BuiltInCategory.OST_StructConnections)
                        {
                            Progress.SetStatus(statusPreffix + ". " + string.Format("\"{0}\"", smConfig.Item.ConfigurationName));

                            sortMarkerBySmConfig.SortMark(_framesCahce.AllProjectDetails.ToList());

                            if (Progress.IsShown && Progress.WasTerminatedByUser)
                            {
                                return Result.Cancelled;
                            }
                        }
                        else
                        {
                            // Framing elements are sorted from all project frame elements plus the
                            // per-host grouping, and the sorter's own result signals cancellation.
                            if (sortMarkerBySmConfig.SortMarkFramingElements(_framesCahce.AllFrameElementsInProject, _framesCahce.AllFramesElementsByHost) == Result.Cancelled)
                            {
                                return Result.Cancelled;
                            }
                        }

                        Refresh();

                    }
                }
            }

            return Result.Succeeded;
        }

        private void Refresh()
        {
            DocumentRefreshUtils.RefreshActiveView(_doc);
        }

        /// <summary>
        /// Both checks are computed from the selection before any change, so enabling the framing
        /// default cannot affect the connections check. For example, with no framing-related step
        /// and no framing sort-mark item selected, but one connection sort-mark item selected, only
        /// SortStrFramingById is switched on.
        /// </summary>
        private void IfConfigEmptyNumberByDefault(NumberingSetupConfiguration config)
        {
            if (config == null) return;

            var selectedConfigs = config.SortAndNumbering.Items.Where(x => x.IsSelected).ToList();

            bool isAnyStrFramingConfigChecked = selectedConfigs.Any(x => x.Item.IsStrFramingRelated()) ||
                                                config.SortStrFamings.Items.Any(x => x.IsSelected);
            bool isAnyStrConnectionConfigChecked = selectedConfigs.Any(x => x.Item.IsStrConnectionsRelated()) ||
                                                   config.SortStrConnections.Items.Any(x => x.IsSelected);

            //If user uncheck whole StrFraming enumeration or StrConnection enumeration
            //Than automatically we need to numbered by default (SortAndNumberingType.SortStrFramingById, SortAndNumberingType.SortStrConnectionsByMark) configuration options

            if (!isAnyStrFramingConfigChecked)
            {
                // Every item of that type is selected; if the list holds none, nothing changes.
                config.SortAndNumbering.Items.Where(x => x.Item == SortAndNumberingType.SortStrFramingById).ForEachExt(x =>
                {
                    x.IsSelected = true;
                });
            }

            if (!isAnyStrConnectionConfigChecked)
            {
                config.SortAndNumbering.Items.Where(x => x.Item == SortAndNumberingType.SortStrConnectionsByMark).ForEachExt(x =>
                {
                    x.IsSelected = true;
                });
            }

        }
    }
}
