using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mirror
{
    /// <summary>
    /// Copies of frames, made as the mirror makes its mirrored copies: the copied hosts are linked
    /// to the host they were copied from, which makes them a frames group.
    /// </summary>
    public partial class MirrorFramesManager
    {
        /// <summary>
        /// Copies the hosts with the members of their frames, moved by the translation; each copied
        /// host's frames are bound to the copied members and the copy is linked to its original.
        /// </summary>
        public void CopyFrames(List<WallAndFrames> hostAndFrames, XYZ translation)
        {
            var ids = hostAndFrames.SelectMany(x => x.GetAllFrameBeams(_doc)).Select(x => x.Id)
                .Concat(hostAndFrames.Select(x => x.FrameHost.ParentHost.Id)).ToList();
            FixFrames(CopyElements(ids, translation), hostAndFrames);
        }

        /// <summary>
        /// Copies the given frames of the original onto each of the hosts, in place of their frames
        /// of the same layers, moved by the offset between the hosts' origins; each host leaves the
        /// frames group it was in and joins the original's.
        /// </summary>
        public void CopyFramesToHosts(WallAndFrames original, List<TotalFrame> frames, List<FramingHost> hosts)
        {
            var ids = frames.SelectMany(x => x.GetAllFrameBeams(_doc)).Select(x => x.Id).ToList();
            foreach (FramingHost host in hosts.Where(x => x.UniqueId != original.FrameHost.UniqueId))
            {
                FrameGroupUtils.Leave(host.DirectFrameHost);
                WallAndFrames.Get(host).Frames
                    .Where(x => frames.Any(frame => frame.LayerInfo?.MainLayer?.EqualsTo(x.LayerInfo?.MainLayer) == true))
                    .ToList().ForEach(x => x.DeleteFrameFrom(host));
                var copies = CopyElements(ids, host.ParentHost.GetHostObjectOrigin() - original.FrameHost.ParentHost.GetHostObjectOrigin());
                frames.ForEach(x => x.PersistOn(host, x.LayerInfo?.MainLayer));
                copies.Add(host.DirectFrameHost);
                FixFrames(copies, original);
            }
        }

        /// <summary>The frames to copy: all of them, or the frame of the framing layer alone.</summary>
        public static List<TotalFrame> FramesToCopy(List<TotalFrame> frames, bool allLayers)
        {
            return frames.Where(x => allLayers || x.GetConfigurationType().MapTo() == FrameLayerType.Frame).ToList();
        }

        private List<Element> CopyElements(List<ElementId> ids, XYZ translation)
        {
            return ElementTransformUtils.CopyElements(_doc, ids, translation).Select(x => _doc.GetElement(x)).Where(x => x != null).ToList();
        }
    }
}
