using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

/// <summary>
/// Selects framing members or framed hosts in the model that match picked members: the same kind
/// of member in the same frame, in all frames or in the frames on the same level, the same type,
/// the hosts on the same level, or the hosts framed with the same configuration.
/// </summary>
public static class SelectInProject
{
    /// <summary>
    /// The members of each picked member's frame that are of its kind (stud, plate, nogging...).
    /// </summary>
    public static void Select(UIDocument uiDoc, List<FamilyInstance> selectedBeams)
    {
        var doc = uiDoc.Document;
        var allHosts = new NumberingSetupFramesCache(doc).AllFramesByHost;
        var result = new List<Element>();
        foreach (var beam in selectedBeams ?? new List<FamilyInstance>())
        {
            var frame = FindFrame(allHosts, beam, out _);
            if (frame != null)
            {
                result.AddRange(GetBeamsOfKind(frame, frame.GetStudTypeOfElement(beam), doc));
            }
        }

        SelectDistinct(uiDoc, result);
    }

    /// <summary>
    /// The members of the picked member's frame that are of its type.
    /// </summary>
    public static void SelectSameElementTypeElements(UIDocument uiDoc, FamilyInstance selectedBeam)
    {
        if (selectedBeam == null)
        {
            return;
        }

        var doc = uiDoc.Document;
        var frame = FindFrame(new NumberingSetupFramesCache(doc).AllFramesByHost, selectedBeam, out _);
        if (frame != null)
        {
            SelectDistinct(uiDoc, frame.GetAllFrameBeams(doc).Where(x => x.GetTypeId() == selectedBeam.GetTypeId()));
        }
    }

    /// <summary>
    /// The members of the picked members' kinds in all frames of the model, or with onlySameLevel
    /// only in the frames whose host stands on the level of a picked member's host.
    /// </summary>
    public static void Select2(UIDocument uiDoc, List<FamilyInstance> selectedBeams, bool onlySameLevel)
    {
        var doc = uiDoc.Document;
        var allHosts = new NumberingSetupFramesCache(doc).AllFramesByHost;
        var kindsByLevel = new List<(StudType StudType, ElementId LevelId)>();
        foreach (var beam in selectedBeams ?? new List<FamilyInstance>())
        {
            var frame = FindFrame(allHosts, beam, out var host);
            if (frame != null)
            {
                kindsByLevel.Add((frame.GetStudTypeOfElement(beam), GetLevelId(host)));
            }
        }

        var result = new List<Element>();
        foreach (var host in allHosts)
        {
            var kinds = kindsByLevel.Where(x => !onlySameLevel || x.LevelId == GetLevelId(host)).Select(x => x.StudType).Distinct().ToList();
            foreach (var frame in host.Frames.Where(x => x != null))
            {
                kinds.ForEach(kind => result.AddRange(GetBeamsOfKind(frame, kind, doc)));
            }
        }

        SelectDistinct(uiDoc, result);
    }

    /// <summary>
    /// The framed hosts standing on the level of the picked member's host.
    /// </summary>
    public static void SelectFrameHostInSameLevelAsStuds(UIDocument uiDoc, FamilyInstance selectedBeam)
    {
        var allHosts = new NumberingSetupFramesCache(uiDoc.Document).AllFramesByHost;
        if (FindFrame(allHosts, selectedBeam, out var beamHost) == null)
        {
            return;
        }

        var levelId = GetLevelId(beamHost);
        SelectDistinct(uiDoc, allHosts.Where(x => GetLevelId(x) == levelId).Select(x => x.FrameHost.DirectFrameHost));
    }

    /// <summary>
    /// The framed hosts on the level of the picked member's host that have a frame of the same
    /// framing configuration as the picked member's frame.
    /// </summary>
    public static void SelectSameFramesByLevel(UIDocument uiDoc, FamilyInstance selectedBeam, WallAndFrames hostWithFrame)
    {
        var frame = hostWithFrame?.GetFrameOfElement(selectedBeam.UniqueId);
        if (frame == null)
        {
            return;
        }

        var configurationName = frame.CommonWallFrameInfo.InitialConfigurationName;
        var levelId = GetLevelId(hostWithFrame);
        SelectDistinct(uiDoc, new NumberingSetupFramesCache(uiDoc.Document).AllFramesByHost
            .Where(x => GetLevelId(x) == levelId
                        && x.Frames.Any(y => y?.CommonWallFrameInfo?.InitialConfigurationName == configurationName))
            .Select(x => x.FrameHost.DirectFrameHost));
    }

    /// <summary>
    /// Every member of every frame of the given hosts.
    /// </summary>
    public static void Select3(UIDocument uiDoc, List<WallAndFrames> hostsWithFrames)
    {
        SelectDistinct(uiDoc, (hostsWithFrames ?? new List<WallAndFrames>())
            .Where(x => x != null)
            .SelectMany(x => x.GetAllFrameBeams(uiDoc.Document)));
    }

    private static TotalFrame FindFrame(List<WallAndFrames> allHosts, Element beam, out WallAndFrames host)
    {
        host = null;
        if (beam == null)
        {
            return null;
        }

        foreach (var candidate in allHosts)
        {
            var frame = candidate.GetFrameOfElement(beam.UniqueId);
            if (frame != null)
            {
                host = candidate;
                return frame;
            }
        }

        return null;
    }

    private static IEnumerable<Element> GetBeamsOfKind(TotalFrame frame, StudType studType, Document doc)
    {
        return frame.GetAllFrameBeams(doc).Where(x => frame.GetStudTypeOfElement(x) == studType);
    }

    private static ElementId GetLevelId(WallAndFrames host)
    {
        return host?.FrameHost?.DirectFrameHost?.LevelId ?? ElementId.InvalidElementId;
    }

    private static void SelectDistinct(UIDocument uiDoc, IEnumerable<Element> elements)
    {
        var ids = elements.Where(x => x != null).Select(x => x.Id).Distinct().ToList();
        SelectionUtils.SelectElements(uiDoc, ids, false);
    }
}
