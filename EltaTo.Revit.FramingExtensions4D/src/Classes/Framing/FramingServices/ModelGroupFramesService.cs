using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Mirror;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.FrameHost;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// The frames of hosts that stand in model groups. The instances of one group type hold the
    /// same hosts: the host of another instance that answers to a host is the host like it
    /// (SimilarHosts) that stands where it stands in its instance, measured from the lowest corner
    /// of the instance's hosts. Each job ends Cancelled, without a change, when no model group or
    /// element of one is selected or picked.
    /// </summary>
    public class ModelGroupFramesService
    {
        private readonly UIDocument _uiDoc;
        private readonly Document _doc;
        private readonly ValidFrameHostFramedOrUnframedFilter _hostFilter = new ValidFrameHostFramedOrUnframedFilter();

        public ModelGroupFramesService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
            _doc = uiDoc.Document;
        }

        /// <summary>Selects the hosts, framed or not, that stand in the selected model groups.</summary>
        public Result SelectHostsInGroups()
        {
            List<ElementId> ids = SelectedGroups().SelectMany(Hosts).Select(x => x.Id).ToList();
            SelectionUtils.SelectElements(_uiDoc, ids, false);
            return ids.Count > 0 ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// Copies all frames of the selected hosts that stand in model groups onto the hosts that
        /// answer to them in the other instances of their groups' types.
        /// </summary>
        public Result CopyFramesToGroups()
        {
            List<WallAndFrames> hosts = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_doc, _uiDoc)
                .Where(x => GroupOf(x.FrameHost.DirectFrameHost) != null).ToList();
            hosts.ForEach(x => CopyToOtherInstances(x, x.Frames));
            return hosts.Count > 0 ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// Copies the frame of the framing layer (or all frames) of every framed host in the
        /// selected model groups onto the hosts that answer to them in the other instances of the
        /// groups' types.
        /// </summary>
        public Result CopyGroups(bool allLayers)
        {
            List<Group> groups = SelectedGroups();
            foreach (WallAndFrames host in groups.SelectMany(Hosts).Select(x => WallAndFrames.Get(new FramingHost(x))))
            {
                List<TotalFrame> frames = MirrorFramesManager.FramesToCopy(host.Frames, allLayers);
                if (frames.Count > 0)
                {
                    CopyToOtherInstances(host, frames);
                }
            }

            return groups.Count > 0 ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// Deletes the frames of the hosts in every instance of the selected model groups' types,
        /// with their members.
        /// </summary>
        public Result DeleteFramesInGroups()
        {
            List<Group> groups = SelectedGroups();
            foreach (WallAndFrames host in groups.SelectMany(Instances).GroupBy(x => x.Id).Select(x => x.First())
                         .SelectMany(Hosts).Select(x => WallAndFrames.Get(new FramingHost(x))))
            {
                host.Frames.ForEach(x => x.DeleteFrameFrom(host.FrameHost));
            }

            return groups.Count > 0 ? Result.Succeeded : Result.Cancelled;
        }

        private void CopyToOtherInstances(WallAndFrames host, List<TotalFrame> frames)
        {
            Group group = GroupOf(host.FrameHost.DirectFrameHost);
            XYZ place = host.FrameHost.ParentHost.GetHostObjectOrigin() - Origin(group);
            List<FramingHost> like = SimilarHosts.Get(host.FrameHost);
            List<FramingHost> targets = Instances(group).Where(x => x.Id != group.Id)
                .SelectMany(other => like.Where(x => x.DirectFrameHost.GroupId == other.Id
                                                     && (x.ParentHost.GetHostObjectOrigin() - Origin(other)).IsAlmostEqualTo(place)))
                .ToList();
            new MirrorFramesManager(_doc).CopyFramesToHosts(host, frames, targets);
        }

        /// <summary>The model groups selected, or of the elements selected; else those the user picks.</summary>
        private List<Group> SelectedGroups()
        {
            var filter = new WallStudSelectionManager.PredicateSelectionFilter(x => GroupOf(x) != null);
            return WallStudSelectionManager.GetSelectedOrPicked(_uiDoc, filter, string.Empty, true, false)
                .Select(GroupOf).GroupBy(x => x.Id).Select(x => x.First()).ToList();
        }

        private Group GroupOf(Element element)
        {
            return element as Group ?? _doc.GetElement(element.GroupId) as Group;
        }

        private List<Element> Hosts(Group group)
        {
            return group.GetMemberIds().Select(x => _doc.GetElement(x)).Where(x => _hostFilter.AllowElement(x)).ToList();
        }

        private List<Group> Instances(Group group)
        {
            return new FilteredElementCollector(_doc).OfClass(typeof(Group)).Cast<Group>().Where(x => x.GetTypeId() == group.GetTypeId()).ToList();
        }

        /// <summary>The lowest corner of the origins of the group's hosts.</summary>
        private XYZ Origin(Group group)
        {
            List<XYZ> origins = Hosts(group).OfType<HostObject>().Select(x => x.GetHostObjectOrigin()).ToList();
            return new XYZ(origins.Min(x => x.X), origins.Min(x => x.Y), origins.Min(x => x.Z));
        }
    }
}
