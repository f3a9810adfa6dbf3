using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// The frames of the whole project: the hosts that can be framed, the frames stored on them,
    /// the members of those frames and the parts of their hosts, as the numbering, marking and
    /// selection of all frames collect them.
    /// </summary>
    public static class AllProjectFrames
    {
        private static readonly BuiltInCategory[] HostCategories =
        {
            BuiltInCategory.OST_Walls,
            BuiltInCategory.OST_Floors,
            BuiltInCategory.OST_Roofs,
            BuiltInCategory.OST_Parts
        };

        /// <summary>
        /// Every host of the tool's category in the project, framed or not.
        /// </summary>
        public static List<Element> GetAllProjectFrameHostEvenNotFramedSingularCategory(Document doc)
        {
            return new FilteredElementCollector(doc)
                .OfCategory(GLOBAL_STATE.GetBuiltinCategoryOfTool())
                .WhereElementIsNotElementType()
                .ToList();
        }

        /// <summary>
        /// The framed hosts with their frames. allFrames gets every frame of them, allHosts every
        /// wall, floor, roof and part of the project, framed or not.
        /// </summary>
        public static List<WallAndFrames> GetAllProjectFramesGroupedByHost(Document doc, out List<TotalFrame> allFrames, out List<Element> allHosts)
        {
            allHosts = new FilteredElementCollector(doc)
                .WhereElementIsNotElementType()
                .Where(x => x.IsElementOfCategory(HostCategories))
                .ToList();

            var result = new List<WallAndFrames>();
            foreach (var host in allHosts)
            {
                var hostWithFrames = WallAndFrames.Get(new FramingHost(host));
                if (hostWithFrames.Frames.Any())
                {
                    result.Add(hostWithFrames);
                }
            }

            allFrames = result.SelectMany(x => x.Frames).ToList();
            return result;
        }

        public static List<TotalFrame> GetAllProjectFrames(Document doc)
        {
            GetAllProjectFramesGroupedByHost(doc, out var allFrames, out _);
            return allFrames;
        }

        /// <summary>
        /// The members of the frames, each once; elementsByHost gets them per host, in the order
        /// the hosts come first among the frames.
        /// </summary>
        public static List<FamilyInstance> GetAllElemets(List<TotalFrame> frames, Document doc, out List<Tuple<FramingHost, List<FamilyInstance>>> elementsByHost)
        {
            elementsByHost = new List<Tuple<FramingHost, List<FamilyInstance>>>();
            var byUid = new Dictionary<string, Tuple<FramingHost, List<FamilyInstance>>>();
            var result = new List<FamilyInstance>();
            var ids = new HashSet<ElementId>();
            foreach (var frame in frames ?? new List<TotalFrame>())
            {
                var host = frame?.CommonWallFrameInfo?.GetFrameHost(doc);
                if (host == null)
                {
                    continue;
                }

                if (!byUid.TryGetValue(host.UniqueId, out var hostElements))
                {
                    hostElements = Tuple.Create(host, new List<FamilyInstance>());
                    byUid.Add(host.UniqueId, hostElements);
                    elementsByHost.Add(hostElements);
                }

                foreach (var beam in frame.GetAllFrameBeams(doc))
                {
                    if (ids.Add(beam.Id))
                    {
                        hostElements.Item2.Add(beam);
                        result.Add(beam);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The parts made of each host; a host that is itself an undivided part stands for its own.
        /// </summary>
        public static List<Tuple<FramingHost, List<Part>>> GetFramePartsByHost(List<FramingHost> hosts, Document doc)
        {
            var result = new List<Tuple<FramingHost, List<Part>>>();
            foreach (var host in hosts ?? new List<FramingHost>())
            {
                var parts = host?.DirectFrameHost.GetAllParts() ?? new List<Part>();
                if (!parts.Any() && host?.DirectFrameHost is Part part)
                {
                    parts.Add(part);
                }

                result.Add(Tuple.Create(host, parts));
            }

            return result;
        }

        public static List<Element> GetAllFrameElements(Document doc)
        {
            return GetAllFrameElements(doc, out _, out _);
        }

        /// <summary>
        /// The members of every frame of the project, with the members and the parts per host.
        /// </summary>
        public static List<Element> GetAllFrameElements(Document doc, out List<Tuple<FramingHost, List<FamilyInstance>>> elementsByHost, out List<Tuple<FramingHost, List<Part>>> partsByHost)
        {
            var elements = GetAllElemets(GetAllProjectFrames(doc), doc, out elementsByHost);
            partsByHost = GetFramePartsByHost(elementsByHost.Select(x => x.Item1).ToList(), doc);
            return elements.Cast<Element>().ToList();
        }
    }
}
