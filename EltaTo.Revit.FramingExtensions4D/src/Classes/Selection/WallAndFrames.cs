using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// A framed host with its frames, one frame a framed layer, as the framing commands pick and
    /// update them together.
    /// </summary>
    public class WallAndFrames
    {
        public WallAndFrames(FramingHost frameHost)
        {
            FrameHost = frameHost;
        }

        public FramingHost FrameHost { get; set; }

        public List<TotalFrame> Frames { get; set; } = new List<TotalFrame>();

        /// <summary>
        /// The frames are all the host holds (the host was picked), not the frames of members
        /// picked on it.
        /// </summary>
        public bool IsAllFramesFromHost { get; set; }

        /// <summary>
        /// The host with the frames stored on it.
        /// </summary>
        public static WallAndFrames Get(FramingHost frameHost)
        {
            return new WallAndFrames(frameHost)
            {
                Frames = TotalFrameUtils.GetTotalFramesFromElement(frameHost),
                IsAllFramesFromHost = true
            };
        }

        /// <summary>
        /// The host with the one frame given, as it is being framed.
        /// </summary>
        public static WallAndFrames Get(FramingHost frameHost, TotalFrame frame)
        {
            var result = new WallAndFrames(frameHost);
            result.AddFrame(frame);
            return result;
        }

        public static WallAndFrames Get(WallFramingManager frameManager)
        {
            return Get(frameManager.FrameHost, frameManager.Frame);
        }

        /// <summary>
        /// Adds a frame unless it is already held.
        /// </summary>
        public void AddFrame(TotalFrame frame)
        {
            if (frame == null)
            {
                return;
            }

            Frames ??= new List<TotalFrame>();
            if (!Frames.Contains(frame))
            {
                Frames.Add(frame);
            }
        }

        /// <summary>
        /// The host runs along an arc: its parent host (or main element), or with false the
        /// element framed itself.
        /// </summary>
        public bool IsArc(bool fromParentHost = true)
        {
            return FrameHost?.IsArc(fromParentHost) == true;
        }

        /// <summary>
        /// Puts the frames of core layers first: the other layers are aligned with them, so they
        /// are framed and updated first.
        /// </summary>
        public void SortFrames()
        {
            Frames = (Frames ?? new List<TotalFrame>())
                .OrderByDescending(x => x?.LayerInfo?.IsInCoreBoundary == true)
                .ToList();
        }

        /// <summary>
        /// The frame held here that the element, by its unique id, is a member of.
        /// </summary>
        public TotalFrame GetFrameOfElement(string uniqueId)
        {
            return Frames?.FirstOrDefault(x => x != null && x.ContainsElement(uniqueId));
        }

        public List<FamilyInstance> GetAllFrameBeams(Document doc)
        {
            return (Frames ?? new List<TotalFrame>()).Where(x => x != null).SelectMany(x => x.GetAllFrameBeams(doc)).ToList();
        }
    }
}
