using EltaTo.ElementUtils;
using EltaTo.Geometry.Extensions;
using EltaTo.GeometryAnalyzer.Utils;
using EltaTo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    /// <summary>
    /// Builder-style helper for collecting beams that should be considered "under a part".
    /// Example usage:
    ///
    ///     var lookup = UnderPartBeamsLookup
    ///         .ForPartInfo(partInfo)
    ///         .SetExtrusionData(extrusionDir, depth);
    ///
    ///     var beams = lookup.FindUnderPartBeams(allBeams);
    ///
    /// </summary>
    public class UnderPartBeamsLookup : ISetExtrusionData<UnderPartBeamsLookup>
    {
        /// <summary>
        /// Set once by ForPartInfo and never null there, because the factory rejects null before
        /// construction.
        /// </summary>
        private PartAnalysisInfo _partInfo;
        private XYZ _extrusionDirection;
        private double _extrusionDepth;

        /// <summary>
        /// Keyed by UniqueId, so a beam passed again in a later search on the same instance reuses
        /// its bounding planes instead of building them again. Beams whose planes failed or came
        /// back null have no entry.
        /// </summary>
        private readonly Dictionary<string, BoundingPlanes> _cachedBoundingPlanes
            = new Dictionary<string, BoundingPlanes>();

        /// <summary>
        /// Private so that callers must go through ForPartInfo and then SetExtrusionData. The
        /// ISetExtrusionData return type makes the extrusion step come before the search.
        /// </summary>
        private UnderPartBeamsLookup(PartAnalysisInfo partInfo)
        {
            _partInfo = partInfo;
        }

        /// <summary>
        /// Entry point for the builder.
        /// </summary>
        public static ISetExtrusionData<UnderPartBeamsLookup> ForPartInfo(PartAnalysisInfo partInfo)
        {
            // Fails fast here rather than when CreatePartSearchSolid reads ProfileModel later.
            if (partInfo == null) throw new ArgumentNullException(nameof(partInfo));

            return new UnderPartBeamsLookup(partInfo);
        }

        /// <summary>
        /// Sets the extrusion data. This returns the same builder instance (fluent style).
        /// </summary>
        public UnderPartBeamsLookup SetExtrusionData(XYZ extrusionDirection, double extrusionDepth)
        {
            // Stored as given with no check. CreatePartSearchSolid hands both values unchanged to
            // GetInflatedSolid.
            _extrusionDirection = extrusionDirection;
            _extrusionDepth = extrusionDepth;
            return this;
        }

        /// <summary>
        /// Does the actual search and returns all beams considered as "under part".
        /// </summary>
        public IEnumerable<FamilyInstance> FindUnderPartBeams(IEnumerable<FamilyInstance> allBeams)
        {
            // 1. Create the big inflated solid around the part
            var inflatedPartSolid = CreatePartSearchSolid();
            // With no search solid there is nothing to intersect, so an empty sequence is returned
            // and the beams are never touched.
            if (inflatedPartSolid == null)
            {
                return Enumerable.Empty<FamilyInstance>();
            }

            // 2. Pre-cache bounding planes for all beams
            CollectBoundingPlanesForBeams(allBeams);

            // 3. Use a Revit filter to pre-select beams that either intersect the big solid
            //    OR whose bounding-plane solids intersect it.
            var solidFilter = new ElementIntersectsSolidFilter(inflatedPartSolid);

            // The union of both tests. A beam passing the Revit filter, the bounding-plane
            // Boolean, or both appears once, because Distinct uses ElementComparer. allBeams is
            // enumerated here, once more inside SearchByBeamBoundarySolid, and earlier in
            // CollectBoundingPlanesForBeams. It should therefore be a re-enumerable collection.
            // ToList forces the lazy boundary search to run before returning.
            var result = allBeams
                .Where(x => solidFilter.PassesFilter(x))                // approximate candidates
                .Concat(SearchByBeamBoundarySolid(inflatedPartSolid, allBeams)) // exact Boolean check
                .Distinct(ElementComparer<FamilyInstance>.Instance)
                .ToList();

            return result;
        }

        // ------------------------------------------------------------------ Helpers

        private Solid CreatePartSearchSolid()
        {
            var profileModel = _partInfo.
                           ProfileModel;

            return profileModel.GetInflatedSolid(_extrusionDirection, _extrusionDepth);
        }

        /// <summary>
        /// Fills the cache for every beam not yet present. Any exception from one beam only skips
        /// that beam, so a single bad element cannot stop the search. Those beams can then be found
        /// only by the solid filter.
        /// </summary>
        private void CollectBoundingPlanesForBeams(IEnumerable<FamilyInstance> allBeams)
        {
            foreach (var beam in allBeams)
            {
                try
                {
                    if (!_cachedBoundingPlanes.ContainsKey(beam.UniqueId))
                    {
                        // A null transform and no orthogonality check mean planes are built for
                        // every beam orientation in its own placement.
                        var bp = BoundingPlanesUtils.CreateBoundingPlanes(
                            element: beam,
                            partPositionTransform: null,
                            checkIfOrthogonallyAligned: false);

                        if (bp != null)
                        {
                            _cachedBoundingPlanes.Add(beam.UniqueId, bp);
                        }
                    }
                }
                catch (Exception)
                {
                    // Keep it silent, just skip element on failure
                }
            }
        }

        /// <summary>
        /// Performs a more geometry-accurate check:
        /// for each beam, intersect its bounding-plane based solid
        /// with the big inflated part solid using a Boolean intersection.
        /// </summary>
        private IEnumerable<FamilyInstance> SearchByBeamBoundarySolid(
            Solid inflatedPartSolid,
            IEnumerable<FamilyInstance> allBeams)
        {
            foreach (var beam in allBeams)
            {
                // Beams without cached planes are left to the ElementIntersectsSolidFilter result
                // alone.
                if (!_cachedBoundingPlanes.ContainsKey(beam.UniqueId))
                {
                    continue; // no bounding-plane info calculated (skip)
                }

                var bp = _cachedBoundingPlanes[beam.UniqueId];

                var beamBoundarySolid =
                    bp.GetSolid();

                // Unlike the loop above, an exception from the Boolean operation is not caught
                // here. It surfaces from ToList in FindUnderPartBeams.
                var intersection = BooleanOperationsUtils.ExecuteBooleanOperation(
                    beamBoundarySolid,
                    inflatedPartSolid,
                    BooleanOperationsType.Intersect);

                // Only a non-empty overlap counts, so a beam that merely touches the part solid is
                // not returned by this path.
                if (intersection.IsNonEmpty())
                {
                    yield return beam;
                }
            }
        }
    }
}
