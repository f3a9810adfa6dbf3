using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Stores frames on their host element and reads them back. Every framed layer of a host has
    /// its own frame; the frames are kept as XML in one string map of an extensible storage
    /// entity on the host, keyed by the layer they frame.
    /// </summary>
    public static partial class TotalFrameUtils
    {
        /// <summary>
        /// Stored frames are found by this GUID; changing it makes frames stored before
        /// unreadable.
        /// </summary>
        private static readonly Guid _schemaGuid = new Guid("3C0D7E52-9A61-4B8E-A4F3-6E2B19D85C40");
        private const string SchemaName = "t4r_FrameInfo";
        private const string FieldName = "Frames";
        private const string NoLayerKey = "Frame";

        private static Schema GetSchema(bool createIfMissing)
        {
            var schema = Schema.Lookup(_schemaGuid);
            if (schema != null || !createIfMissing)
            {
                return schema;
            }

            var schemaBuilder = new SchemaBuilder(_schemaGuid);
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
            schemaBuilder.SetSchemaName(SchemaName);
            schemaBuilder.SetDocumentation("Frames of the framed layers of a host");
            schemaBuilder.AddMapField(FieldName, typeof(string), typeof(string));
            return schemaBuilder.Finish();
        }

        /// <summary>
        /// Key of a frame in the host's map: the layer's material and position, so each framed
        /// layer keeps one frame.
        /// </summary>
        internal static string GetLayerKey(HostObjectLayerForConfig layerInfo, CompoundStructureLayerInfo layer)
        {
            var key = layer?.Layer != null ? HostObjectLayerForConfig.GetLayerGuid(layer, layer.Layer.MaterialId) : null;
            if (string.IsNullOrEmpty(key) && layerInfo?.PersistedMaterial != null)
            {
                key = layerInfo.PersistedMaterial.MaterialElementId.ToString() + layerInfo.IsExteriorFromCore + layerInfo.IsInCoreBoundary;
            }

            return string.IsNullOrEmpty(key) ? NoLayerKey : key;
        }

        private static IDictionary<string, string> GetStoredFrames(Element element)
        {
            var schema = GetSchema(false);
            if (element == null || schema == null)
            {
                return null;
            }

            var entity = element.GetEntity(schema);
            if (entity == null || !entity.IsValid())
            {
                return null;
            }

            return entity.Get<IDictionary<string, string>>(FieldName);
        }

        /// <summary>
        /// Writes the frame of the given layer on the element, keeping the frames of its other
        /// layers.
        /// </summary>
        internal static void Persist(Element element, TotalFrame frame, CompoundStructureLayerInfo layer)
        {
            var schema = GetSchema(true);
            var frames = GetStoredFrames(element) ?? new Dictionary<string, string>();
            frames[GetLayerKey(frame.LayerInfo, layer)] = Serializer.SerializeXml(frame);
            var entity = new Entity(schema);
            entity.Set(schema.GetField(FieldName), frames);
            element.SetEntity(entity);
        }

        /// <summary>
        /// Removes the frame of the given frame's layer from the element, keeping the others.
        /// </summary>
        internal static void Remove(Element element, TotalFrame frame)
        {
            var schema = GetSchema(false);
            var frames = GetStoredFrames(element);
            if (schema == null || frames == null || !frames.Remove(GetLayerKey(frame.LayerInfo, frame.LayerInfo?.MainLayer)))
            {
                return;
            }

            var entity = new Entity(schema);
            entity.Set(schema.GetField(FieldName), frames);
            element.SetEntity(entity);
        }

        /// <summary>
        /// Every frame stored on the host, with each frame's layer bound again to the matching
        /// layer of the host type. A frame that cannot be read is left out.
        /// </summary>
        public static List<TotalFrame> GetTotalFramesFromElement(this FramingHost frameHost)
        {
            var result = new List<TotalFrame>();
            var stored = GetStoredFrames(frameHost?.DirectFrameHost);
            if (stored == null)
            {
                return result;
            }

            var hostType = GetHostType(frameHost);
            var typeLayers = hostType == null ? null : HostObjectProfileUtilities.GetAllLayers(hostType);
            foreach (var xml in stored.Values)
            {
                TotalFrame frame;
                try
                {
                    frame = Serializer.DeserializeXml(xml, typeof(TotalFrame), true) as TotalFrame;
                }
                catch
                {
                    continue;
                }

                if (frame == null)
                {
                    continue;
                }

                if (frame.LayerInfo != null && typeLayers != null)
                {
                    frame.LayerInfo.MainLayer = typeLayers.FirstOrDefault(x => LayerComparer.IsEqual(frameHost.Document, frame.LayerInfo, x));
                }

                result.Add(frame);
            }

            return result;
        }

        public static List<TotalFrame> GetTotalFramesFromElement(this Element element)
        {
            return element == null ? new List<TotalFrame>() : GetTotalFramesFromElement(new FramingHost(element));
        }

        /// <summary>
        /// The stored frame of one layer of the host, or null when that layer is not framed.
        /// </summary>
        public static TotalFrame GetTotalFrameFromElement(FramingHost frameHost, CompoundStructureLayerInfo layer)
        {
            return GetTotalFramesFromElement(frameHost).FirstOrDefault(x => LayerComparer.IsEqual(frameHost.Document, x.LayerInfo, layer));
        }

        /// <summary>
        /// Removes every frame stored on the host (a mirrored or copied host carries the frames of
        /// the original).
        /// </summary>
        public static void DeleteEntity(FramingHost frameHost)
        {
            var schema = GetSchema(false);
            if (schema != null)
            {
                frameHost?.DirectFrameHost?.DeleteEntity(schema);
            }
        }

        public static bool HasFrameInfo(Element element)
        {
            return HasFrameInfo(element, out _);
        }

        /// <summary>
        /// True when a frame is stored on the element; uid is the id of the host that frame was
        /// made on, which differs from the element's own id on a copy of the host.
        /// </summary>
        public static bool HasFrameInfo(Element element, out string uid)
        {
            uid = null;
            if (element == null)
            {
                return false;
            }

            return HasFrameInfo(new FramingHost(element), out uid);
        }

        public static bool HasFrameInfo(FramingHost frameHost, out string uid)
        {
            uid = null;
            var stored = GetStoredFrames(frameHost?.DirectFrameHost);
            if (stored == null || stored.Count == 0)
            {
                return false;
            }

            var frame = GetTotalFramesFromElement(frameHost).FirstOrDefault();
            if (frame == null)
            {
                return false;
            }

            uid = frame.CommonWallFrameInfo?.WallUID;
            return true;
        }

        /// <summary>
        /// True for a part whose host (the wall, floor or roof it was divided from) has a frame.
        /// </summary>
        public static bool HasPartParentHasFrameInfo(Element element)
        {
            if (element is Part part)
            {
                var parentHost = new FramingHost(part).ParentHost;
                return parentHost != null && HasFrameInfo(parentHost);
            }

            return false;
        }

        /// <summary>
        /// Takes into the frame what it keeps of its host: id, directions and slope. Vectors given
        /// replace the host's own.
        /// </summary>
        public static void RefreshInfo(TotalFrame frame, FramingHost frameHost, FrameVectors frameVectors)
        {
            frame.CommonWallFrameInfo ??= new CommonFrameInfo();
            frame.CommonWallFrameInfo.SetFromHost(frameHost, frameVectors);
        }

        /// <summary>
        /// The frame that the other layers of a host are aligned with: the frame of a core layer,
        /// else the frame itself.
        /// </summary>
        public static TotalFrame GetMainFrameForAlignWithMainFrame(FramingHost frameHost, TotalFrame frame)
        {
            var frames = GetTotalFramesFromElement(frameHost);
            var main = frames.FirstOrDefault(x => x.LayerInfo?.IsInCoreBoundary == true);
            if (main == null || frame?.LayerInfo?.IsInCoreBoundary == true)
            {
                return frame;
            }

            return main;
        }

        private static HostObjAttributes GetHostType(FramingHost frameHost)
        {
            var host = frameHost?.GetParentHostOrMainElement();
            if (host == null)
            {
                return null;
            }

            return host.Document.GetElement(host.GetTypeId()) as HostObjAttributes;
        }
    }
}
