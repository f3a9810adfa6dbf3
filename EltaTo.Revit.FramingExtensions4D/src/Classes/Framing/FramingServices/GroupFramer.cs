using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ProgressBar;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

/// <summary>
/// Frames a host that stands in a model group. The members of a group take no new elements, so
/// the group is taken apart before the host is framed and made again afterwards from its former
/// members and the members of the new frame.
/// </summary>
public class GroupFramer
{
    private readonly WallFramingManager _framingManager;
    private readonly string _progressStatus;
    private ICollection<ElementId> _groupMembers;

    public GroupFramer(WallFramingManager framingManager, string progressStatus)
    {
        _framingManager = framingManager;
        _progressStatus = progressStatus;
    }

    /// <summary>
    /// Shows the status and takes apart the group the host stands in. True when that group
    /// cannot be taken apart: the host is then not framed.
    /// </summary>
    public bool BeforeFrame()
    {
        if (Progress.IsShown)
        {
            Progress.SetStatus(_progressStatus);
        }

        Element host = _framingManager.FrameHost.DirectFrameHost;
        if (host.GroupId == null || host.GroupId == ElementId.InvalidElementId)
        {
            return false;
        }

        try
        {
            var group = (Group)host.Document.GetElement(host.GroupId);
            _groupMembers = group.UngroupMembers();
            return false;
        }
        catch
        {
            return true;
        }
    }

    /// <summary>
    /// Makes the group again, when one was taken apart, with the members of the new frame in it.
    /// </summary>
    public void AfterFrame()
    {
        if (_groupMembers == null)
        {
            return;
        }

        Document doc = _framingManager.FrameHost.Document;
        var members = _groupMembers.Where(x => doc.GetElement(x) != null).ToList();
        if (_framingManager.Frame != null)
        {
            members.AddRange(_framingManager.Frame.GetAllFrameBeams(doc).Select(x => x.Id).Except(members));
        }

        doc.Create.NewGroup(members);
        _groupMembers = null;
    }
}
