using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Mirror;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Copy;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// The jobs on the selected hosts and the hosts like them (SimilarHosts). Each ends Cancelled,
    /// without a change, when no host (or member of one) is selected or picked.
    /// </summary>
    public class SimilarHostsService
    {
        private readonly UIDocument _uiDoc;
        private readonly Document _doc;

        public SimilarHostsService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
            _doc = uiDoc.Document;
        }

        /// <summary>Selects the selected hosts and the hosts like them, framed or not.</summary>
        public Result SelectSimilar()
        {
            List<WallAndFrames> hosts = SimilarHosts.GetSelectedAndSimilar(_uiDoc, true);
            SelectionUtils.SelectElements(_uiDoc, hosts.Select(x => x.FrameHost.DirectFrameHost.Id).ToList(), false);
            return Done(hosts);
        }

        /// <summary>
        /// Frames the layers of these kinds of the selected hosts and of the hosts like them, as the
        /// framing commands frame the selected hosts.
        /// </summary>
        public Result FrameSimilar(params FrameLayerType[] frameLayerTypes)
        {
            List<WallAndFrames> hosts = SimilarHosts.GetSelectedAndSimilar(_uiDoc, true);
            return hosts.Count == 0
                ? Result.Cancelled
                : new MultiHostFramingService(_uiDoc).FrameHostObjects(hosts.Select(x => x.FrameHost).ToList(), frameLayerTypes);
        }

        /// <summary>
        /// Copies the frame of the selected host's framing layer (or all its frames) onto the hosts
        /// like it, in place of their frames of the same layers; those hosts join its frames group.
        /// </summary>
        public Result CopyFramesToSimilar(bool allLayers)
        {
            WallAndFrames source = SelectedHosts(false).FirstOrDefault();
            List<TotalFrame> frames = source == null ? null : MirrorFramesManager.FramesToCopy(source.Frames, allLayers);
            if (frames == null || frames.Count == 0)
            {
                return Result.Cancelled;
            }

            new MirrorFramesManager(_doc).CopyFramesToHosts(source, frames, SimilarHosts.Get(source.FrameHost));
            return Result.Succeeded;
        }

        /// <summary>Copies the part splits of the selected host onto the hosts like it.</summary>
        public Result CopyPartsToSimilar()
        {
            WallAndFrames source = SelectedHosts(true).FirstOrDefault();
            if (source == null)
            {
                return Result.Cancelled;
            }

            SimilarHosts.Get(source.FrameHost).Where(x => x.UniqueId != source.FrameHost.UniqueId).ToList()
                .ForEach(x => new CopyParts(source.FrameHost, x).Copy());
            return Result.Succeeded;
        }

        /// <summary>Updates the frames of the selected hosts and of the hosts like them.</summary>
        public Result UpdateSimilar()
        {
            List<WallAndFrames> hosts = SimilarHosts.GetSelectedAndSimilar(_uiDoc, false);
            return hosts.Count == 0 ? Result.Cancelled : new MultiHostFrameUpdater(_uiDoc).UpdateFrame(hosts);
        }

        /// <summary>Deletes the frames of the selected hosts and of the hosts like them, with their members.</summary>
        public Result DeleteSimilarFrames()
        {
            List<WallAndFrames> hosts = SimilarHosts.GetSelectedAndSimilar(_uiDoc, false);
            hosts.ForEach(x => x.Frames.ForEach(frame => frame.DeleteFrameFrom(x.FrameHost)));
            return Done(hosts);
        }

        /// <summary>
        /// Takes apart the assemblies that hold the selected hosts or the hosts like them, or
        /// members of their frames; the elements stay.
        /// </summary>
        public Result DisassembleSimilar()
        {
            List<WallAndFrames> hosts = SimilarHosts.GetSelectedAndSimilar(_uiDoc, true);
            List<AssemblyInstance> assemblies = hosts
                .SelectMany(x => x.GetAllFrameBeams(_doc).Cast<Element>().Append(x.FrameHost.DirectFrameHost))
                .Select(x => _doc.GetElement(x.AssemblyInstanceId)).OfType<AssemblyInstance>()
                .GroupBy(x => x.Id).Select(x => x.First()).ToList();
            assemblies.ForEach(x => x.Disassemble());
            return assemblies.Count > 0 ? Result.Succeeded : Result.Cancelled;
        }

        private List<WallAndFrames> SelectedHosts(bool includeUnframedHosts)
        {
            return FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_doc, _uiDoc, includeUnframedHosts: includeUnframedHosts);
        }

        private static Result Done(List<WallAndFrames> hosts)
        {
            return hosts.Count > 0 ? Result.Succeeded : Result.Cancelled;
        }
    }
}
