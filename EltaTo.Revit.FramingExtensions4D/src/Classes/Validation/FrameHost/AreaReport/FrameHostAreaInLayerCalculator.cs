/*
 * Builds an area report line for a framing host's parent element by measuring the parts of one
 * layer: the core layer for interior wall types, otherwise the first non-virtual layer. The area
 * with openings is measured first; then, inside a sub-transaction, every insert of the host is
 * deleted, the document is regenerated and the gross area is measured again from part profiles.
 * The sub-transaction is rolled back in a finally block, so the deletions do not persist. Openings
 * area is gross minus area with openings, and exceptions are swallowed, leaving defaults or zero.
 */
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Analysis.Area;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using System;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.GeometryAnalyzer.Analyzers;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.Extentions.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.AreaReport
{
    public class FrameHostAreaInLayerCalculator
    {
        /// <summary>
        /// Set by Get and read by GetPartsArea for the frame's Fv, so GetPartsArea relies on Get
        /// having stored the current host first.
        /// </summary>
        FramingHost _frameHost;
      
        public AreaReportLine Get(FramingHost frameHost)
        {
            _frameHost = frameHost;

            var areaReportLine = new AreaReportLine()
            {
                Element = frameHost.ParentHost,
                ElementId = frameHost.ParentHost.Id.ToString()
            };

            // Decides which layer GetLayerArea binds to parts: true selects the core layer, false
            // the first non-virtual layer.
            var takeCore = false ;

            if (HostObjectUtilities.IsInteriorWallType(HostObjectUtilities.GetHostObjectType(frameHost.ParentHost)))
            {
                areaReportLine.HostFunction = "Interior";
                takeCore = true;
            }
            else
            {
                areaReportLine.HostFunction = "Exterior";
            }

            // Measured while openings still exist, so it reflects the parts as cut by them.
            areaReportLine.AreaWithOpenings = GetLayerArea(frameHost, ProfileAreaCalculationType.WithInnerLoops, takeCore);

            try
            {
                using (SubTransaction subTransaction = new SubTransaction(frameHost.DirectFrameHost.Document))
                {
                    subTransaction.Start();

                    try
                    {
                        // The four true flags ask for every kind of insert the host reports, so
                        // the gross measurement sees the host with none of them.
                        var placedOpenings = frameHost.ParentHost.FindInserts(true, true, true, true);

                        if (placedOpenings.Any())
                        {
                            DocumentUtils.DeleteElements(placedOpenings.ToList(), frameHost.Document);

                            // Regeneration is needed so the parts reflect the deleted inserts
                            // before their profiles are read.
                            DocumentRefreshUtils.RegenerateDocument(frameHost.Document);
                        }

                        areaReportLine.GrossArea = GetLayerArea(frameHost, ProfileAreaCalculationType.WithoutInnerLoops, takeCore);
                        // Example: gross 12.0 and with-openings 10.5 give 1.5. If anything above
                        // throws, GrossArea and OpeningsArea keep their default values.
                        areaReportLine.OpeningsArea = areaReportLine.GrossArea - areaReportLine.AreaWithOpenings;
                    }
                    catch
                    {
                        // ignored
                    }
                    finally
                    {
                        // Runs on success or failure, restoring the deleted inserts so measuring
                        // leaves the model unchanged.
                        SubTransactionUtilities.RollBack(subTransaction);
                    }
                }
            }
            catch
            {
                // ignored
            }

            return areaReportLine;
        }

        /// <summary>
        /// Returns the area of the parts bound to the chosen layer, or 0 when no binding exists or
        /// any step throws.
        /// </summary>
        private double GetLayerArea(FramingHost frameHost, ProfileAreaCalculationType calculationType, bool takeCore)
        {
            try
            {
                var allParts = PartUtilities.GetAllParts(frameHost.ParentHost);

                List<Tuple<CompoundStructureLayerInfo, List<Part>>> layerWithPartsTuples;

                if (takeCore)
                {
                    layerWithPartsTuples = GetCoreLayerWithPartsBinding(frameHost, allParts);
                }
                else
                {
                    layerWithPartsTuples = GetExternalLayerWithPartsBinding(frameHost, allParts);
                }

                if (layerWithPartsTuples.Any())
                {
                    // Only the first binding's parts are measured.
                    var layerFirstParts = layerWithPartsTuples.FirstOrDefault()?.Item2;

                    return GetPartsArea(layerFirstParts, calculationType);
                }
            }
            catch
            {
                // ignored
            }

            return 0;
        }

        /// <summary>
        /// WithoutInnerLoops sums the polygon area of each part's profile taken in the frame's Fv;
        /// the other mode sums PartUtilities.GetPartArea per part. If the loop throws part way, the
        /// sum so far is returned, while a throw in the profile branch returns 0.
        /// </summary>
        private double GetPartsArea(List<Part> externalParts, ProfileAreaCalculationType calculationType)
        {
            double area = 0;

            try
            {
                if (calculationType == ProfileAreaCalculationType.WithoutInnerLoops)
                {
                    area = externalParts
                        .Select(p => PartAnalyzer.GetPartProfile(p, _frameHost.Fv))
                        .Sum(profile => new PolygonAreaCalculator(profile).Calculate());
                }
                else
                {
                    area = 0;

                    var areaList = externalParts
                        .Select(PartUtilities.GetPartArea);

                    foreach (var item in areaList)
                    {
                        area += item;
                    }
                }
            }
            catch
            {
                // ignored
            }

            return area;
        }

        static List<Tuple<CompoundStructureLayerInfo, List<Part>>> GetExternalLayerWithPartsBinding(FramingHost frameHost, List<Part> allParts)
        {
            // If every layer is virtual, null is passed on to the binding.
            var layer = HostObjectProfileUtilities.GetAllLayers(frameHost.ParentHost)
                .FirstOrDefault(x => !x.IsVirtualLayer());
            return GetLayerWithPartsBinding(frameHost, allParts, layer);
        }

        static List<Tuple<CompoundStructureLayerInfo, List<Part>>> GetCoreLayerWithPartsBinding(FramingHost frameHost, List<Part> allParts)
        {
            var layer = HostObjectProfileUtilities.GetCoreLayer(frameHost.ParentHost, true, true);
            return GetLayerWithPartsBinding(frameHost, allParts, layer);
        }

        static List<Tuple<CompoundStructureLayerInfo, List<Part>>> GetLayerWithPartsBinding(FramingHost frameHost, List<Part> allParts, CompoundStructureLayerInfo layer)
        {
            // Wraps the single layer in a list, and the frame's BottomToTop ordering is handed to
            // the binding.
            return HostObjectProfileUtilities.BindLayersWithParts(new List<CompoundStructureLayerInfo>() { layer }, allParts, frameHost.Fv.BottomToTop);
        }
    }
}
