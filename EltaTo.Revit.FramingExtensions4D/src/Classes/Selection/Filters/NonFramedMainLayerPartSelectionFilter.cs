/*
 * Accepts unsplit parts that come from one of the framing tool's categories and sit in a layer of
 * type Frame; excluded parts can be allowed or refused. Layer types are kept in a per-instance
 * cache keyed by part id. On a miss, all layers of the part's host are read with their parts and
 * every one of those parts is cached at once, so other parts of the same host are answered without
 * reading the host again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class NonFramedMainLayerPartSelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// Numeric category ids read once from GLOBAL_STATE in the constructor. Each part's
        /// original category id, converted with IntOrLong, is looked up in this list.
        /// </summary>
        private readonly List<long>
            _builtinCategoriesOfFramingTool;

        private bool _allowExcludedParts;

        private readonly Dictionary<ElementId, FrameLayerType> _partIdToFramingLayerCache =
            new Dictionary<ElementId, FrameLayerType>();

        public NonFramedMainLayerPartSelectionFilter(bool allowExcludedParts = true)
        {
            _allowExcludedParts = allowExcludedParts;
            _builtinCategoriesOfFramingTool = GLOBAL_STATE.GetBuiltinCategoriesOfToolInt(false);
        }

        public bool AllowElement(Element elem)
        {
            // When _allowExcludedParts is true, excluded parts pass. When it is false, only parts
            // that PartUtilities does not mark as excluded pass.
            if (elem is Part part && _builtinCategoriesOfFramingTool.Contains(part.OriginalCategoryId.IntOrLong()) &&
                !part.IsPartSplit() && (_allowExcludedParts || (!_allowExcludedParts && !PartUtilities.IsPartExcluded(part))))
            {
                return GetPartLayerFramingType(part) == FrameLayerType.Frame;
            }

            return false;
        }

        private FrameLayerType GetPartLayerFramingType(Part part)
        {
            if (_partIdToFramingLayerCache.ContainsKey(part.Id))
                return _partIdToFramingLayerCache[part.Id];

            List<LayerWithLayerLinkInfoAndParts> hostObjectLayers =
                new FramingHost(part.GetPartsHost()).GetAllPartsWithLinkInfo();

            AddToCache(hostObjectLayers);

            // A part that none of its host's layers lists is not cached. Each later check of that
            // part reads the host's layers again and returns INVALID.
            if (_partIdToFramingLayerCache.ContainsKey(part.Id))
                return _partIdToFramingLayerCache[part.Id];

            return FrameLayerType.INVALID;
        }

        private void AddToCache(List<LayerWithLayerLinkInfoAndParts> hostObjectLayers)
        {
            foreach (LayerWithLayerLinkInfoAndParts layer in hostObjectLayers)
            {
                // Only ids not yet cached are added. A part listed in more than one layer keeps
                // the first layer's type, and Dictionary.Add never meets a duplicate key.
                layer.Parts
                    .Where(part => !_partIdToFramingLayerCache.ContainsKey(part.Id)).ForEachExt(part =>
                    {
                        _partIdToFramingLayerCache.Add(part.Id,
                            layer.LayerWithLinkInfo.LayerWithLinkInfo.FramingLayerType);
                    });
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
