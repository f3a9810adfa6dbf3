using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.GeometryUtils;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.ElementUtils.SelectionFilter;
using EltaTo.GeometryAnalyzer.Analyzers;
using EltaTo.Repository.Configuration;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify
{
    /// <summary>
    /// The split of a part modified: a part of a framed host is selected or picked (for its
    /// openings, then an opening of its host), the configuration linked to its layer (a sheathing
    /// configuration for a sheathing layer, else a part configuration) is shown in the
    /// configuration window narrowed to that layer (or to the opening's kind and width), and on OK
    /// the part's layer is split anew with it. A roof has no wall joins at its ends.
    /// </summary>
    public static class PartSplitModifyService
    {
        public static Result PromptToModifyPartSplit(UIDocument uiDoc)
        {
            return PromptToModify(uiDoc, false);
        }

        public static Result PromptToModifyOpenings(UIDocument uiDoc)
        {
            return PromptToModify(uiDoc, true);
        }

        /// <summary>
        /// What the window's OK hands on: the layer of the part split anew with the configuration
        /// as modified; Cancelled for a part of no linked layer.
        /// </summary>
        public static Result ReSplit(Part part, PartOrSheathingConfiguration configuration)
        {
            var layer = GetLayer(part, out var host);
            if (layer == null)
            {
                return Result.Cancelled;
            }

            new SheathingApplier(host).Lay(layer, configuration);
            return Result.Succeeded;
        }

        /// <summary>
        /// Cancelled when no part of a linked layer, no opening of its host or no configuration
        /// of the layer is found, or the window is not left with OK.
        /// </summary>
        private static Result PromptToModify(UIDocument uiDoc, bool openings)
        {
            var part = StudSelectionManager.GetSelectedOrPickedSingle(uiDoc, new FramedPartSelectionFilter(true),
                FramingLocalizationUtils.GetString("messageSelectPart", "Select a part"), false, out _) as Part;
            if (part == null)
            {
                return Result.Cancelled;
            }

            var layer = GetLayer(part, out var host);
            if (layer == null)
            {
                return Result.Cancelled;
            }

            var layerType = layer.LayerWithLinkInfo.LayerWithLinkInfo.FramingLayerType;
            var metadata = new PartLayerMetadata(layer.Layer.IsExteriorFromCore, layerType != FrameLayerType.Sheeting2, WallJoinType.None, WallJoinType.None);
            if (openings)
            {
                uiDoc.ClearSelection();
                var inserts = BaseProfileManager.GetHostObjectInserts(host.FrameHost.ParentHost as HostObject, false);
                var opening = uiDoc.PromptUserToSelectInModel(ObjectType.Element, new PredicatesSelectionFilter(x => inserts.Contains(x.Id)),
                    FramingLocalizationUtils.GetString("messageSelectOpening", "Select an opening"));
                if (opening == null)
                {
                    return Result.Cancelled;
                }

                metadata = new ModifyOpeningPartLayerMetadata(metadata.IsExterior, metadata.IsFirstLayer, WallJoinType.None, WallJoinType.None,
                    SheathingAdditionalOpeningOffset.MapCategoryToSheathingOpeningType((BuiltInCategory)(opening.Category?.Id.IntegerValue ?? 0)),
                    opening.GetAllPointsInGeometry().GetDimensionInVector(host.FrameHost.Fv.LeftToRight));
            }

            var guid = layer.LayerWithLinkInfo.LayerWithLinkInfo.SheathingConfigurationGUID;
            return layerType.IsSheathing()
                ? Modify<SheathingConfigurationVM>(uiDoc, part, guid, metadata, openings, x => new PartOrSheathingConfiguration(x, null, layerType))
                : Modify<PartConfigurationVM>(uiDoc, part, guid, metadata, openings, x => new PartOrSheathingConfiguration(null, x, layerType));
        }

        /// <summary>
        /// The window opens on the stored configuration of the GUID; its OK re-splits the part's
        /// layer with that configuration as edited.
        /// </summary>
        private static Result Modify<T>(UIDocument uiDoc, Part part, string guid, PartLayerMetadata metadata, bool openings,
            Func<T, PartOrSheathingConfiguration> toConfiguration)
            where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
        {
            var repository = PartOrSheathingConfigurationVmRepository<T>.GetRepository();
            var configuration = repository.GetConfigBaseInfo(false).Find(x => x.GUID == guid);
            if (configuration == null)
            {
                return Result.Cancelled;
            }

            repository.DefaultConfigInfo.ConfigurationName = configuration.ConfigurationName;
            bool? ok = openings
                ? TMainWindow2PartOrSheathingConfigurationShower.ShowFormForOpeningsModification(uiDoc.Application, repository, metadata)
                : TMainWindow2PartOrSheathingConfigurationShower.ShowFormForModification(uiDoc.Application, repository, metadata);
            return ok == true ? ReSplit(part, toConfiguration(configuration)) : Result.Cancelled;
        }

        /// <summary>
        /// The linked layer of the part's host that holds the part, with the host and its frames.
        /// </summary>
        private static LayerWithLayerLinkInfoAndParts GetLayer(Part part, out WallAndFrames host)
        {
            host = WallAndFrames.Get(new FramingHost(part.GetPartsHost()));
            return host.FrameHost.GetAllPartsWithLinkInfo().Find(x => x.Parts.Any(p => p.Id == part.Id));
        }
    }
}
