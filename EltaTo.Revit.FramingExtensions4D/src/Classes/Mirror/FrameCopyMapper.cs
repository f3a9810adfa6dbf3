using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mirror
{
    /// <summary>
    /// Binds the frames a copied (or mirrored) host brought along to the framing members copied
    /// with it: a copied member still carries the id of the member it was copied from, so the
    /// frame's beam slots, the member's own record and the frame's host id are moved onto the
    /// copies.
    /// </summary>
    public static class FrameCopyMapper
    {
        public static List<TotalFrame> FixFramesInSelectedFrameHost(FramingHost copiedHost, List<Element> copiedElements)
        {
            return FixFramesInSelectedFrameHost(copiedHost, copiedElements, out _);
        }

        /// <summary>
        /// The frames of the copied host, bound to the copied members and stored on it again;
        /// originalHostUid is the id of the host the frames were copied from (null when they are
        /// bound to the host already).
        /// </summary>
        public static List<TotalFrame> FixFramesInSelectedFrameHost(FramingHost copiedHost, List<Element> copiedElements, out string originalHostUid)
        {
            List<TotalFrame> frames = copiedHost.GetTotalFramesFromElement() ?? new List<TotalFrame>();
            originalHostUid = frames.Select(x => x.CommonWallFrameInfo?.WallUID)
                .FirstOrDefault(x => !string.IsNullOrEmpty(x) && x != copiedHost.UniqueId);
            if (originalHostUid == null)
            {
                return frames;
            }

            foreach (Element copy in copiedElements ?? new List<Element>())
            {
                StudInfo info = StudInfo.GetStudInfoFromElement(copy);
                if (info == null || info.FrameHostUid != originalHostUid)
                {
                    continue;
                }

                foreach (TotalFrame frame in frames)
                {
                    foreach (var segment in frame.GetSegmentsWithStudType().Select(x => x.Key))
                    {
                        ReplaceBeamUid(segment.ProfileCurve?.FramingBeamsMngr?.Find(info.StudUid), info.StudUid, copy.UniqueId);
                    }
                }

                info.FrameHostUid = copiedHost.UniqueId;
                info.StudUid = copy.UniqueId;
                info.PersistOn(copy);
            }

            foreach (TotalFrame frame in frames)
            {
                frame.CommonWallFrameInfo.WallUID = copiedHost.UniqueId;
                frame.PersistOn(copiedHost, frame.LayerInfo?.MainLayer);
            }

            return frames;
        }

        /// <summary>
        /// Puts the new id in place of the old one in the slot, whole beam or split piece.
        /// </summary>
        private static void ReplaceBeamUid(FramingBeam slot, string oldUid, string newUid)
        {
            if (slot == null)
            {
                return;
            }

            if (slot.BeamUID == oldUid)
            {
                slot.BeamUID = newUid;
            }

            foreach (FramingBeam piece in (slot.SplittedBeams ?? new List<FramingBeam>()).Where(x => x?.BeamUID == oldUid))
            {
                piece.BeamUID = newUid;
            }
        }
    }
}
