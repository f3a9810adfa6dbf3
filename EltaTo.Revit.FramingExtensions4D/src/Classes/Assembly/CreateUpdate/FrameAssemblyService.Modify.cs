using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.GeometryUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Dimensions;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using EltaTo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.SmartAssemblies;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.SplitExtentions.Persistance.Schemas;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate
{
    public static partial class FrameAssemblyService
    {
        /// <summary>
        /// Updates every assembly of the framed hosts of the kinds given in the project.
        /// </summary>
        public static Result UpdateAll(Document doc, Transaction tr, params FrameAssemblyType[] types)
        {
            return Update(doc, AllFrameAssemblies(doc).Where(x => types.Contains(x.Get().FrameAssemblyType)).ToList(), tr, true);
        }

        /// <summary>
        /// Updates the assemblies of the kinds given that are selected (or hold a selected
        /// element), or else that the user picks; Cancelled when there are none.
        /// </summary>
        public static Result UpdatePicked(UIDocument uiDoc, Transaction tr, params FrameAssemblyType[] types)
        {
            var assemblies = PickedAssemblies(uiDoc, x => x.Get() is FrameAssemblyInfo info && types.Contains(info.FrameAssemblyType));
            return assemblies.Any() ? Update(uiDoc.Document, assemblies, tr, false) : Result.Cancelled;
        }

        /// <summary>
        /// Takes apart the assemblies selected (or holding a selected element), or else picked:
        /// their members stay in the model on their own, with the assembly's shared parameter
        /// values cleared. Cancelled when there are none.
        /// </summary>
        public static Result PromptToDisassemble(UIDocument uiDoc)
        {
            var assemblies = PickedAssemblies(uiDoc, x => true);
            foreach (AssemblyInstance assembly in assemblies)
            {
                assembly.Disassemble().Select(uiDoc.Document.GetElement).Where(x => x != null).ToList()
                    .ForEach(AssemblyInfo.ResetSharedParameters);
            }

            return assemblies.Any() ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// Writes on each framing assembly selected (or holding a selected element), or else picked,
        /// how far its members spread along its first host's frame: the length along the frame and
        /// the height up it, as parts are measured. Cancelled when there are none.
        /// </summary>
        public static Result PromptToCalculateDimensions(UIDocument uiDoc)
        {
            Document doc = uiDoc.Document;
            var assemblies = PickedAssemblies(uiDoc, x => x.Get() != null);
            foreach (AssemblyInstance assembly in assemblies)
            {
                Element host = assembly.Get().HostUniqueIds.Select(doc.GetElement).FirstOrDefault(x => x != null);
                if (host != null)
                {
                    var members = assembly.GetMemberIds().Select(doc.GetElement).Where(x => x != null).ToList();
                    new PartGabaritSetter().SetDimensions(assembly, ElementGeometryBoundaryUtils.GetAllPointsInGeometry(members),
                        new FramingHost(host).Fv);
                }
            }

            return assemblies.Any() ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// Selects the framing assemblies of the same kinds of layer as those selected (or holding a
        /// selected element), or else picked: in the whole project, or only those on the same roof,
        /// the panels cut from one roof counting as that roof. Cancelled when none is picked.
        /// </summary>
        public static Result PromptToSelectByLayer(UIDocument uiDoc, bool sameRoofOnly)
        {
            Document doc = uiDoc.Document;
            var picked = PickedAssemblies(uiDoc, x => x.Get() != null);
            if (!picked.Any())
            {
                return Result.Cancelled;
            }

            var selected = AllFrameAssemblies(doc)
                .Where(x => picked.Any(p => new HashSet<FrameLayerType>(p.Get().LayerTypes).SetEquals(x.Get().LayerTypes)
                                            && (!sameRoofOnly || Roofs(p).Overlaps(Roofs(x)))))
                .Select(x => x.Id)
                .ToList();
            SelectionUtils.SelectElements(uiDoc, selected, false);
            return Result.Succeeded;
        }

        /// <summary>
        /// Deletes the free detail views whose host is no longer in the model.
        /// </summary>
        public static Result PurgeFreeDetailViews(Document doc)
        {
            DetailViewMakeshiftAssemblyUpdaterSA.GetFreeViewsOfMissingHosts(doc).DeleteElements(doc);
            return Result.Succeeded;
        }

        /// <summary>
        /// Brings the members of each assembly in step with the frames it records (members the
        /// frames no longer hold leave it, new ones join it), then rebuilds the views of the
        /// assemblies, as a whole project's or as a few picked.
        /// </summary>
        private static Result Update(Document doc, List<AssemblyInstance> assemblies, Transaction tr, bool allInProject)
        {
            foreach (AssemblyInstance assembly in assemblies)
            {
                var members = Members(doc, assembly.Get())
                    .Where(x => x.AssemblyInstanceId == ElementId.InvalidElementId || x.AssemblyInstanceId == assembly.Id)
                    .Select(x => x.Id)
                    .ToList();
                var added = members.Except(assembly.GetMemberIds()).ToList();
                if (added.Any())
                {
                    assembly.AddMemberIds(added);
                }

                var gone = assembly.GetMemberIds().Except(members).ToList();
                if (gone.Any())
                {
                    assembly.RemoveMemberIds(gone);
                }
            }

            return new DetailViewBatchUpdater(doc).CreateUpdateDetailViews(assemblies, tr, allInProject);
        }

        private static List<AssemblyInstance> AllFrameAssemblies(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>()
                .Where(x => x.Get() != null)
                .ToList();
        }

        /// <summary>
        /// The assemblies the filter allows that are selected or hold a selected element, or else
        /// that the user picks; none when the user cancels.
        /// </summary>
        private static List<AssemblyInstance> PickedAssemblies(UIDocument uiDoc, Func<AssemblyInstance, bool> allow)
        {
            Document doc = uiDoc.Document;
            AssemblyInstance AssemblyOf(Element x) => x as AssemblyInstance ?? doc.GetElement(x.AssemblyInstanceId) as AssemblyInstance;
            var filter = new StudSelectionManager.PredicateSelectionFilter(x => AssemblyOf(x) is AssemblyInstance assembly && allow(assembly));
            return StudSelectionManager.GetSelectedOrPicked(uiDoc, filter, FramingLocalizationUtils.GetString("messageSelectAnyFrameElement"), true, false)
                .Select(AssemblyOf)
                .GroupBy(x => x.Id)
                .Select(x => x.First())
                .ToList();
        }

        /// <summary>
        /// The unique ids of the roofs the assembly's hosts belong to: a part's host, and the roof a
        /// panel was cut from.
        /// </summary>
        private static HashSet<string> Roofs(AssemblyInstance assembly)
        {
            return new HashSet<string>(assembly.Get().HostUniqueIds
                .Select(assembly.Document.GetElement)
                .Where(x => x != null)
                .Select(x => new FramingHost(x).GetParentHostOrMainElement())
                .Select(x => CreatedPanelPersistanceSchema.GetInfoFromElement(x)?.HostGUID ?? x.UniqueId));
        }
    }
}
