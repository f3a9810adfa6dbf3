using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate
{
    /// <summary>
    /// The assemblies of framed hosts: each made of the members of the frames of its hosts (and the
    /// host itself when it is a framed part), recorded with those hosts and the kinds of layer
    /// taken, and given its views by the default workshop configuration. Members already in an
    /// assembly stay in it.
    /// </summary>
    public static partial class FrameAssemblyService
    {
        /// <summary>
        /// One assembly for each kind of layer framed on each selected host (of the selected
        /// members' hosts).
        /// </summary>
        public static Result CreateByLayer(UIDocument uiDoc, Transaction tr)
        {
            var made = new List<AssemblyInstance>();
            foreach (WallAndFrames host in SelectedHosts(uiDoc))
            {
                foreach (FrameLayerType kind in LayerTypes(host))
                {
                    made.Add(Create(uiDoc.Document, Info(FrameAssemblyType.None, kind, host),
                        HostLabel(host) + " " + kind));
                }
            }

            return MakeViews(made, tr);
        }

        /// <summary>
        /// One assembly of every frame of all the selected hosts.
        /// </summary>
        public static Result CreateMultiHost(UIDocument uiDoc, Transaction tr)
        {
            var hosts = SelectedHosts(uiDoc);
            return MakeViews(new List<AssemblyInstance>
            {
                Create(uiDoc.Document, Info(FrameAssemblyType.None, null, hosts.ToArray()), string.Join(" + ", hosts.Select(HostLabel)))
            }, tr);
        }

        /// <summary>
        /// One assembly of each framed part (a part of a roof that carries frames of its own)
        /// selected, or else picked: the part and the members of its frames.
        /// </summary>
        public static Result CreatePartAssemblies(UIDocument uiDoc, Transaction tr)
        {
            var made = StudSelectionManager.GetSelectedOrPicked(uiDoc, new FramedPartSelectionFilter(),
                    FramingLocalizationUtils.GetString("messageSelectAnyFrameElement"), true, false)
                .Select(x => WallAndFrames.Get(new FramingHost(x)))
                .Select(x => Create(uiDoc.Document, Info(FrameAssemblyType.FramedPart, null, x), HostLabel(x)))
                .ToList();
            return MakeViews(made, tr);
        }

        /// <summary>
        /// One assembly of every frame of each selected host. Hosts framed alike (the same count of
        /// members, of the same types and lengths, wherever they lie) get assemblies of one type,
        /// named after the first of them, which is the main one and takes the views.
        /// </summary>
        public static Result CreateFromSimilarHosts(UIDocument uiDoc, Transaction tr)
        {
            var made = new List<AssemblyInstance>();
            foreach (var similar in SelectedHosts(uiDoc).GroupBy(x => MembersKey(uiDoc.Document, x)))
            {
                string name = HostLabel(similar.First());
                made.AddRange(similar.Select(x => Create(uiDoc.Document, Info(FrameAssemblyType.None, null, x), name)));
            }

            return MakeViews(made, tr);
        }

        /// <summary>
        /// The framed hosts selected, or of the members selected, or else those the user picks.
        /// </summary>
        private static List<WallAndFrames> SelectedHosts(UIDocument uiDoc)
        {
            return FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc,
                FramingLocalizationUtils.GetString("messageSelectAnyFrameElement"), true, false);
        }

        /// <summary>
        /// The kinds of layer the host's frames frame, as the frames' configurations name them.
        /// </summary>
        private static List<FrameLayerType> LayerTypes(WallAndFrames host)
        {
            return UpdateAssembly.GetLayerTypeToFramesBinding(host, false)?.Keys.ToList() ?? new List<FrameLayerType>();
        }

        /// <summary>
        /// The record of an assembly of the hosts' frames of the kind given, or of all their kinds.
        /// </summary>
        private static FrameAssemblyInfo Info(FrameAssemblyType type, FrameLayerType? kind, params WallAndFrames[] hosts)
        {
            return new FrameAssemblyInfo
            {
                FrameAssemblyType = type,
                HostUniqueIds = hosts.Select(x => x.FrameHost.UniqueId).ToList(),
                LayerTypes = kind.HasValue
                    ? new List<FrameLayerType> { kind.Value }
                    : hosts.SelectMany(LayerTypes).Distinct().ToList()
            };
        }

        /// <summary>
        /// The host's mark, or its category and id when it has none.
        /// </summary>
        private static string HostLabel(WallAndFrames host)
        {
            Element element = host.FrameHost.DirectFrameHost;
            string mark = element.get_Parameter(BuiltInParameter.ALL_MODEL_MARK)?.AsString();
            return string.IsNullOrWhiteSpace(mark) ? element.Category?.Name + " " + element.Id : mark;
        }

        /// <summary>
        /// The members of the host's frames by type and length, in order: equal for hosts framed alike.
        /// </summary>
        private static string MembersKey(Document doc, WallAndFrames host)
        {
            return string.Join(";", host.GetAllFrameBeams(doc)
                .Select(x => x.Symbol?.Family?.Name + ":" + x.Symbol?.Name + ":" +
                             Math.Round((x.Location as LocationCurve)?.Curve?.Length ?? 0, 6))
                .OrderBy(x => x));
        }

        /// <summary>
        /// The elements the recorded assembly is made of now: the members of the frames of its
        /// hosts of its kinds of layer, and a framed part itself.
        /// </summary>
        private static List<Element> Members(Document doc, FrameAssemblyInfo info)
        {
            var members = new List<Element>();
            foreach (Element host in info.HostUniqueIds.Select(doc.GetElement).Where(x => x != null))
            {
                if (info.FrameAssemblyType == FrameAssemblyType.FramedPart)
                {
                    members.Add(host);
                }

                var frames = UpdateAssembly.GetLayerTypeToFramesBinding(WallAndFrames.Get(new FramingHost(host)), false);
                members.AddRange((frames ?? new Dictionary<FrameLayerType, List<DataClasses.TotalFrame>>())
                    .Where(x => info.LayerTypes.Contains(x.Key))
                    .SelectMany(x => x.Value)
                    .SelectMany(x => x.GetAllFrameBeams(doc)));
            }

            return members.GroupBy(x => x.Id).Select(x => x.First()).ToList();
        }

        /// <summary>
        /// The assembly of the recorded elements that are in no assembly yet, named and recorded,
        /// with the default workshop configuration when there is one; null when all of them are
        /// in assemblies already.
        /// </summary>
        private static AssemblyInstance Create(Document doc, FrameAssemblyInfo info, string name)
        {
            var members = Members(doc, info).Where(x => x.AssemblyInstanceId == ElementId.InvalidElementId).ToList();
            if (!members.Any())
            {
                return null;
            }

            var assembly = AssemblyInstance.Create(doc, members.Select(x => x.Id).ToList(), members.First().Category.Id);
            assembly.AssemblyTypeName = name;
            assembly.Persist(info);
            var config = AssemblyViewConfigRepository.GetRepository(doc).GetDefaultConfig()?.Item;
            if (config != null)
            {
                new AssemblyInfo(DateTime.Now, config.GUID, config).Persist(assembly);
                AssemblyInfo.SetSharedParameterValues(members, config, DateTime.Now);
            }

            return assembly;
        }

        /// <summary>
        /// The free detail views of the main assembly of each type made and of the others of its
        /// type, as its workshop configuration asks for them. Cancelled when none was made.
        /// </summary>
        private static Result MakeViews(List<AssemblyInstance> made, Transaction tr)
        {
            made.RemoveAll(x => x == null);
            foreach (AssemblyInstance main in made.GroupBy(x => x.AssemblyTypeName).Select(x => x.First()))
            {
                var config = AssemblyInfo.GetAssemblyConfiguration(main);
                if (config != null)
                {
                    Document doc = main.Document;
                    new SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager(new UIDocument(doc), main, config,
                        SmartAssembliesAssemblyManager.GenerateCreateDimensionsCallBack(
                            SmartAssembliesCache.GetAllDimensioningConfigsFull(doc), tr, doc)).Create();
                }
            }

            return made.Any() ? Result.Succeeded : Result.Cancelled;
        }
    }
}
