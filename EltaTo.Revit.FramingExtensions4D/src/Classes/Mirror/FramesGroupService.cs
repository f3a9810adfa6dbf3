using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mirror
{
    /// <summary>
    /// Entry points for the frames groups: hosts whose frames are copies of the frames of one
    /// original host, linked to it as the mirror links its mirrored copies. Each ends Cancelled,
    /// without a change, when no framed host (or member of one) is selected or picked.
    /// </summary>
    public static class FramesGroupService
    {
        /// <summary>
        /// The selected framed host leads the group (when it is a copy in a group already, the
        /// original of that group leads); the hosts picked next take copies of all its frames in
        /// place of their own and join its group.
        /// </summary>
        public static Result PromptToAddHostsToGroup(UIDocument uiDoc)
        {
            WallAndFrames selected = SelectedHosts(uiDoc).FirstOrDefault();
            if (selected == null)
            {
                return Result.Cancelled;
            }

            WallAndFrames original = FrameGroupUtils.GetOriginal(selected);
            uiDoc.ClearSelection();
            List<FramingHost> hosts = FramedHostObjectSelectionManager.GetSelectedFrameHostToFrameOrPrompt(uiDoc)
                .Where(x => x.UniqueId != original.FrameHost.UniqueId).ToList();
            if (hosts.Count == 0)
            {
                return Result.Cancelled;
            }

            new MirrorFramesManager(uiDoc.Document).CopyFramesToHosts(original, original.Frames, hosts);
            return Result.Succeeded;
        }

        /// <summary>
        /// The selected hosts leave their frames groups and keep their frames.
        /// </summary>
        public static Result PromptToRemoveFromGroup(UIDocument uiDoc)
        {
            List<WallAndFrames> hosts = SelectedHosts(uiDoc);
            hosts.ForEach(x => FrameGroupUtils.Leave(x.FrameHost.DirectFrameHost));
            return hosts.Count > 0 ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// The frames of the original of each selected host's group are copied anew onto all the
        /// copies in the group.
        /// </summary>
        public static Result PromptToUpdateGroup(UIDocument uiDoc)
        {
            List<WallAndFrames> originals = SelectedHosts(uiDoc).Select(FrameGroupUtils.GetOriginal)
                .GroupBy(x => x.FrameHost.UniqueId).Select(x => x.First()).ToList();
            var manager = new MirrorFramesManager(uiDoc.Document);
            originals.ForEach(x => manager.CopyFramesToHosts(x, x.Frames,
                FrameGroupUtils.GetCopies(x.FrameHost.DirectFrameHost).Select(copy => new FramingHost(copy)).ToList()));
            return originals.Count > 0 ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>Selects the copies of the selected hosts.</summary>
        public static Result PromptToSelectCopies(UIDocument uiDoc)
        {
            return SelectLinked(uiDoc, FrameGroupUtils.GetCopies);
        }

        /// <summary>Selects the originals the selected hosts are copies of.</summary>
        public static Result PromptToSelectOriginals(UIDocument uiDoc)
        {
            return SelectLinked(uiDoc, x => new[] { FrameGroupUtils.GetOriginalHost(x) }.Where(original => original != null));
        }

        private static Result SelectLinked(UIDocument uiDoc, Func<Element, IEnumerable<Element>> linked)
        {
            List<ElementId> ids = SelectedHosts(uiDoc).SelectMany(x => linked(x.FrameHost.DirectFrameHost)).Select(x => x.Id).Distinct().ToList();
            if (ids.Count == 0)
            {
                return Result.Cancelled;
            }

            SelectionUtils.SelectElements(uiDoc, ids, false);
            return Result.Succeeded;
        }

        private static List<WallAndFrames> SelectedHosts(UIDocument uiDoc)
        {
            return FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc);
        }
    }
}
