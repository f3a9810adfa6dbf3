/*
 * Mirrors walls together with their frame beams as copies across an axis the user picks, then
 * repairs the framing data on the copies. MirrorFrames gathers every frame beam of each wall plus
 * the wall's parent host, mirrors them in one call and passes the new elements to FixFrames.
 * FixFrames finds the frame hosts among the copies and remaps their frames. It links each copy and
 * its original both ways through extensible storage, marks the copied frames again and pins every
 * copied structural framing element. Any exception during the fix-up is swallowed.
 */
using EltaTo.CollectionExtensions;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Mirror.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;


namespace EltaTo.Revit.FramingExtensions4D.Classes.Mirror
{
    public partial class MirrorFramesManager
    {
        private Document _doc;

        public MirrorFramesManager(Document doc)
        {
            _doc = doc;
        }

        public void MirrorFrames(List<WallAndFrames> hostAndFrames)
        {
            // Walls whose beams are gathered here have their hosts added below, so each host is
            // mirrored in the same call as its framing.
            var allElements = new List<Element>(hostAndFrames.SelectMany(x => x.GetAllFrameBeams(_doc)));
            hostAndFrames.ForEach(h =>
            {
                allElements.Add(h.FrameHost.ParentHost);
            });

            // Provide returns null when no axis element is selected, and nothing is mirrored then.
            var mirrorPlane = new MirrorPlaneProvider(new Autodesk.Revit.UI.UIDocument(_doc)).Provide();
            if (mirrorPlane != null)
            {
                // Because copies are requested, the originals stay in place and the returned ids
                // belong only to the new elements.
                var mirroredElementsIds = ElementTransformUtils
                                                .MirrorElements(_doc, allElements.Select(x => x.Id).ToList(), mirrorPlane, mirrorCopies: true);

                // Ids that no longer resolve to an element are dropped before the fix-up.
                var mirrored = mirroredElementsIds.Select(id => _doc.GetElement(id)).Where(x => x != null).ToList();
                FixFrames(mirrored, hostAndFrames);
            }
        }

        /// <summary>
        /// Builds a plane through the model origin whose normal is the host's Fv normal.
        /// </summary>
        private Plane GetMirrorPlane(WallAndFrames hostAndFrames)
        {
            return Plane.CreateByNormalAndOrigin(hostAndFrames.FrameHost.Fv.Normal, XYZ.Zero);
        }

        private void FixFrames(List<Element> mirrored, List<WallAndFrames> originals)
        {
            try
            {
                var framesHosts = GLOBAL_STATE.GetFrameHostFromElements(GLOBAL_STATE.GetFrameHostFromElements(mirrored));
                // A frame host among the copies means joists were copied with their host.
                var wasJoistCopied = framesHosts.Any();
                // Category ids are compared as integers against the structural framing built-in
                // category.
                var wasFramesCopied = mirrored.Any(x => x != null && x.Category != null && x.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming);

                if (wasJoistCopied)
                {
                    if (wasFramesCopied)
                    {
                        foreach (HostObject frameHost in framesHosts)
                        {
                            // Remaps the copied frames onto the copied host and reports, through
                            // the out value, the UniqueId of the original wall they came from.
                            var framesCopiedFrom = FrameCopyMapper.FixFramesInSelectedFrameHost(new FramingHost(frameHost), mirrored, out string originalWallUidFromMirrored);
                            var originalWall = GetOriginal(frameHost, originalWallUidFromMirrored, originals);
                            // The original host gets the copy's UniqueId appended to its list, and
                            // the copy below gets the original's UniqueId. Together they give a
                            // link in both directions.
                            new MirrorHostInfoProvider().SetValue(originalWall.FrameHost.DirectFrameHost, new MirrorHostInfo(frameHost.UniqueId));
                            new MirroredFrameHostInfoProvider().SetValue(frameHost, new MirroredFrameHostInfo(originalWall.FrameHost.UniqueId));
                            framesCopiedFrom.ForEachExt(frame =>
                            {
                                // The copies are marked anew instead of keeping
                                // the values copied from the originals.
                                FrameMarker.GetFrameMarker(frame, new FramingHost(frameHost))?.SetFramingMark(frame);
                            });
                        }
                    }
                    else
                    {
                        // When a host was copied without any framing, its framing entity is
                        // deleted so the copy carries no frame data.
                        foreach (HostObject elem in framesHosts)
                        {
                            TotalFrameUtils.DeleteEntity(new FramingHost(elem));
                        }
                    }
                }
                // Pinning runs even when no frame host was found, so every copied framing element
                // ends up pinned.
                mirrored
                    .Where(x => x.IsElementOfCategory(BuiltInCategory.OST_StructuralFraming))
                    .ForEachExt(x => x.Pinned = true);
            }
            catch { }
        }

        /// <summary>
        /// Matches the original by frame host UniqueId; returns null when no original matches.
        /// </summary>
        private WallAndFrames GetOriginal(HostObject frameHost, string originalWallUidFromMirrored, List<WallAndFrames> originals)
        {
            return originals.FirstOrDefault(x => x.FrameHost.UniqueId == originalWallUidFromMirrored);
        }

        /// <summary>
        /// Single-original form: every frame host found among the copies is linked to the same
        /// original, and the source wall UniqueId is not read back.
        /// </summary>
        private void FixFrames(List<Element> mirrored, WallAndFrames original)
        {
            try
            {
                var framesHosts = GLOBAL_STATE.GetFrameHostFromElements(GLOBAL_STATE.GetFrameHostFromElements(mirrored));
                var wasJoistCopied = framesHosts.Any();
                var wasFramesCopied = mirrored.Any(x => x != null && x.Category != null && x.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming);

                if (wasJoistCopied)
                {
                    if (wasFramesCopied)
                    {
                        foreach (HostObject frameHost in framesHosts)
                        {
                            var framesCopiedFrom = FrameCopyMapper.FixFramesInSelectedFrameHost(new FramingHost(frameHost), mirrored);
                            new MirrorHostInfoProvider().SetValue(original.FrameHost.DirectFrameHost, new MirrorHostInfo(frameHost.UniqueId));
                            new MirroredFrameHostInfoProvider().SetValue(frameHost, new MirroredFrameHostInfo(original.FrameHost.UniqueId));
                            framesCopiedFrom.ForEachExt(frame =>
                            {
                                FrameMarker.GetFrameMarker(frame, new FramingHost(frameHost))?.SetFramingMark(frame);
                            });
                        }
                    }
                    else
                    {
                        foreach (HostObject elem in framesHosts)
                        {
                            TotalFrameUtils.DeleteEntity(new FramingHost(elem));
                        }
                    }
                }
                mirrored
                    .Where(x => x.IsElementOfCategory(BuiltInCategory.OST_StructuralFraming))
                    .ForEachExt(x => x.Pinned = true);
            }
            catch { }
        }
    }
}
