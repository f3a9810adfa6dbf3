using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mirror.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups
{
    /// <summary>
    /// The links of a frames group: each copy names its original, the original lists its copies.
    /// </summary>
    public static partial class FrameGroupUtils
    {
        /// <summary>
        /// The original of the group the host is a copy in, when it is still in the model; else
        /// the host itself.
        /// </summary>
        public static WallAndFrames GetOriginal(WallAndFrames host)
        {
            Element original = GetOriginalHost(host.FrameHost.DirectFrameHost);
            return original == null ? host : WallAndFrames.Get(new FramingHost(original));
        }

        /// <summary>The original the host is a copy of, when it is still in the model.</summary>
        public static Element GetOriginalHost(Element host)
        {
            string uid = new MirroredFrameHostInfoProvider().Provide(host)?.OriginalHost;
            return string.IsNullOrEmpty(uid) ? null : host.Document.GetElement(uid);
        }

        /// <summary>The copies of the host that are still in the model, each once.</summary>
        public static List<Element> GetCopies(Element host)
        {
            return (new MirrorHostInfoProvider().Provide(host)?.MirroredFromThis ?? new List<string>())
                .Distinct().Select(x => host.Document.GetElement(x)).Where(x => x != null).ToList();
        }

        /// <summary>
        /// The host leaves its frames group and keeps its frames: a copy is unlinked from its
        /// original, an original from all its copies.
        /// </summary>
        public static void Leave(Element host)
        {
            Element original = GetOriginalHost(host);
            if (original != null)
            {
                var mirrors = new MirrorHostInfoProvider();
                var rest = (mirrors.Provide(original)?.MirroredFromThis ?? new List<string>()).Where(x => x != host.UniqueId).ToList();
                mirrors.ClearPersistedData(original);
                mirrors.SetValue(original, new MirrorHostInfo { MirroredFromThis = rest });
            }

            new MirroredFrameHostInfoProvider().ClearPersistedData(host);
            GetCopies(host).ForEach(x => new MirroredFrameHostInfoProvider().ClearPersistedData(x));
            new MirrorHostInfoProvider().ClearPersistedData(host);
        }
    }
}
