/*
 * Maps side codes and opening sides to FrameSide values, and keeps a list of framed layer
 * configurations for a host type. LayerFrames treats configurations as one entry when
 * LayerComparer finds them equal: AddUpdate returns the entry already kept rather than adding a
 * second one, and Remove drops every match. RefreshLayers relinks each kept configuration to the
 * host type's current layers and carries over its frame layer type. Both adding and relinking end
 * by reapplying the prefix of the layer's dictionary names. All LayerFrames methods swallow
 * exceptions, so a failure leaves the list partly updated rather than throwing.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using System.Linq;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using System;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.Revit.MenuBuilder;

namespace EltaTo.Revit.FramingExtensions4D.Frame
{
    public static class FrameSideUtilities
    {
        /// <summary>
        /// Only Left and Right swap; every other side, including Center and LeftAndRight, gives
        /// Undefined.
        /// </summary>
        public static FrameSide GetOppositeFrameSide(this FrameSide frameSide)
        {
            switch (frameSide)
            {
                case FrameSide.Left:
                    return FrameSide.Right;
                case FrameSide.Right:
                    return FrameSide.Left;
                default:
                    return FrameSide.Undefined;
            }
        }

        public static FrameSide GetSide(string sideCode)
        {
            // Upper-casing first makes "ea" and "EA" both give ExternalAutomatic; a null code
            // throws here rather than reaching the default.
            sideCode = sideCode.ToUpper();
            switch (sideCode)
            {
                case "R":
                    return FrameSide.Right;
                case "L":
                    return FrameSide.Left;
                case "C":
                    return FrameSide.Center;
                case "S":
                    return FrameSide.Sided;
                case "A":
                    return FrameSide.Automatic;
                case "EA":
                    return FrameSide.ExternalAutomatic;
                case "D":
                    return FrameSide.Distance;
                case "AHEC":
                    return FrameSide.AutomaticSideAndExternalHorizontalCenter;
                default:
                    return FrameSide.Undefined;
            }
        }

        internal static bool IsValidOpeningSide(FrameSide enu)
        {
            return enu == FrameSide.Left || enu == FrameSide.Right || enu == FrameSide.LeftAndRight;
        }

        /// <summary>
        /// Sides outside Left, Right and LeftAndRight get the fixed fallback text instead of a
        /// localized caption.
        /// </summary>
        internal static string GetOpeningSideCaption(FrameSide enu)
        {
            if (enu == FrameSide.Left)
            {
                return FramingLocalizationUtils.GetString("globalCaptionHoleOffsetLeft", "");
            }
            else if (enu == FrameSide.Right)
            {
                return FramingLocalizationUtils.GetString("globalCaptionHoleOffsetRight", "");
            }
            else if (enu == FrameSide.LeftAndRight)
            {
                return FramingLocalizationUtils.GetString("globalCaptionHoleOffsetLeftAndRight", "");
            }
            return "--No Translation--";
        }

        public static bool IsOpeningSideAllowed(FrameSide requiredOpeningSide, FrameSide openingSide)
        {
            // A required LeftAndRight accepts Left, Right or LeftAndRight; any other requirement
            // needs an exact match. For example, required LeftAndRight with opening Left gives
            // true, but required Left with opening LeftAndRight gives false.
            return (requiredOpeningSide == openingSide) || (requiredOpeningSide == FrameSide.LeftAndRight && IsValidOpeningSide(openingSide));
        }


    }

    public class LayerFrames
    {
        private List<HostObjectLayerForConfig> _framedLayers = new List<HostObjectLayerForConfig>();

        public List<HostObjectLayerForConfig> FramedLayers
        {
            get { return _framedLayers; }
            set { _framedLayers = value; }
        }

        public LayerFrames()
        {

        }

        /// <summary>
        /// Callers should use the returned object: for a duplicate it is the instance already in
        /// the list, not the one passed in. A null argument is returned unchanged.
        /// </summary>
        public HostObjectLayerForConfig AddUpdate(HostObjectLayerForConfig layerConfig)
        {
            try
            {
                if (layerConfig != null)
                {
                    var existing = FramedLayers.Find(x => LayerComparer.IsEqual(x, layerConfig));
                    if (existing == null)
                    {
                        FramedLayers.Add(layerConfig);
                        // Without forcing, the prefix is applied only when the new configuration
                        // already has a MainLayer.
                        RefreshLayerDicNames(layerConfig);
                    }
                    else
                    {
                        // Forced, so the prefix is reapplied even when the kept entry has lost its
                        // MainLayer.
                        RefreshLayerDicNames(existing, true);
                        return existing;
                    }
                }
            }
            catch
            {
            }
            return layerConfig;
        }

        public void RefreshLayers(HostObjAttributes frameHostType)
        {
            try
            {
                var allLayers = frameHostType.GetAllLayers();
                // If the host type has no layers, the kept links are left as they were rather than
                // cleared.
                if (allLayers != null && allLayers.Count > 0)
                {
                    foreach (var layer in FramedLayers)
                    {
                        if (layer != null)
                        {
                            // The type is read from the old MainLayer before that layer is
                            // replaced. When the old layer had no type, the empty string is
                            // written onto the matched layer.
                            var frameLayerType = "";
                            try
                            {
                                if (layer.MainLayer?.FrameLayerType != null)
                                {
                                    frameLayerType = layer.MainLayer.FrameLayerType;
                                }
                            }
                            catch { }

                            // A configuration with no matching layer ends with a null MainLayer,
                            // and its saved type is dropped.
                            layer.MainLayer = allLayers.FirstOrDefault(x => LayerComparer.IsEqual(frameHostType.Document, layer, x));

                            try
                            {
                                if (layer.MainLayer != null)
                                {
                                    layer.MainLayer.FrameLayerType = frameLayerType;
                                }
                            }
                            catch
                            { }

                            RefreshLayerDicNames(layer);
                        }

                    }

                }
            }
            catch
            {
            }
        }

        static void RefreshLayerDicNames(HostObjectLayerForConfig layer, bool forceUpdate = false)
        {
            try
            {
                if (layer.MainLayer != null || forceUpdate)
                {
                    // Stripping the constant part recovers the current prefix, and AddPreffix
                    // rebuilds the name from the constant. So "Layer2SideSegments" gives "Layer2"
                    // and is rebuilt unchanged. Repeating this does nothing.
                    var layerSideSegmentsName = layer.DicNames.SideSegments.Replace("SideSegments", string.Empty);
                    // A name without a prefix gives an empty string and is skipped.
                    if (!string.IsNullOrWhiteSpace(layerSideSegmentsName))
                    {
                        layer.DicNames.AddPreffix(layerSideSegmentsName);
                    }
                }
            }
            catch
            {
            }
        }

        public void Remove(HostObjectLayerForConfig layerConfig)
        {
            try
            {
                if (layerConfig != null)
                {
                    // Every equal entry is removed, so any duplicates go as well.
                    FramedLayers.RemoveAll(x => LayerComparer.IsEqual(x, layerConfig));
                }
            }
            catch
            {
            }
        }
    }
}
