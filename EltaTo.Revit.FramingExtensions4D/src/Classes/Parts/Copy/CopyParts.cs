/*
 * Rebuilds the part layout of a source framing host on a target framing host. Copy first
 * duplicates the source host together with its openings, doors and windows, then moves and rotates
 * that duplicate onto the target origin and orientation. Next it recreates the target's parts and
 * pairs each target layer with the matching layer of the duplicate. For each pair, SplitPart
 * recursively divides the target part with the source's splitting curves and copies division
 * settings, parameter values and face offsets, matching child parts by nearest single-solid
 * centroid; ApplySplitInfoEntity then copies the split info. The temporary duplicate is removed at
 * the end whether or not the rebuild succeeds.
 */
#region Namespaces

using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Geometry;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using EltaTo.Repository.GeometryRepository;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
#endregion

#nullable enable

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.Copy
{
    public class CopyParts
    {
        private FramingHost _sourceFramingHost;
        private FramingHost _targetFramingHost;
        private XYZ _sourceFramingHostOrigin;
        private XYZ _targetFramingHostOrigin;
        /// <summary>
        /// Target origin minus source origin; moving the duplicate by this vector puts the source
        /// origin onto the target origin.
        /// </summary>
        private XYZ _displacementBetweenOrigins;
        private Document _doc;
        /// <summary>
        /// Lies in the plane through the target origin with the target's Fv.Normal; every
        /// DivideParts call uses it as the sketch plane for the splitting curves.
        /// </summary>
        private SketchPlane _sketchPlane;
        private PartSplitInfoProvider _partSplitInfoProvider;

        public CopyParts(FramingHost sourceFramingHost, FramingHost targetFramingHost)
        {
            // A failure here leaves the later fields null, and Copy then returns without doing
            // anything. SketchPlane.Create adds an element to the document, so construction itself
            // must run inside an open Revit transaction.
            try
            {
                _sourceFramingHost = sourceFramingHost;
                _targetFramingHost = targetFramingHost;
                _sourceFramingHostOrigin = sourceFramingHost.ParentHost.GetHostObjectOrigin();
                _targetFramingHostOrigin = targetFramingHost.ParentHost.GetHostObjectOrigin();
                _displacementBetweenOrigins = _targetFramingHostOrigin-_sourceFramingHostOrigin;
                _doc = sourceFramingHost.Document;
                Plane plane = PlaneUtils.NewPlane(targetFramingHost.Fv.Normal, _targetFramingHostOrigin);
                _sketchPlane = SketchPlane.Create(_doc, plane);
                _partSplitInfoProvider = new PartSplitInfoProvider();
            }
            catch
            {
            }
        }

        public void Copy()
        {
            if (_sourceFramingHost == null || _targetFramingHost == null || _doc == null || _sketchPlane == null)
            {
                return;
            }

            Group? elementGroup = null;
            try
            {
                // The duplicate sits at the target position and orientation, so its parts lie
                // where the target's new parts will be; the centroid-distance matching inside
                // SplitPart depends on this.
                elementGroup = MakeCopyAtTargetLocation();
                // Only the first HostObject member of the group is used; the copied doors, windows
                // and openings play no further part here.
                var hostObject = elementGroup
                                .GetMemberIds().Select(x => CollectorUtils.GetElement(_doc, x))
                                .FirstOrDefault(x => x is HostObject) as HostObject;
                if (hostObject != null)
                {
                    var layersInOwnCoordinates = HostObjectProfileUtilities.GetAllLayers(hostObject);
                    var allParts = hostObject.GetAllParts();
                    // The duplicate's layers are paired against the target's BottomToTop
                    // direction, the same direction used for the target pairing below.
                    var bindedLayersWithParts = HostObjectProfileUtilities.BindLayersWithParts(layersInOwnCoordinates, allParts,
                        _targetFramingHost.Fv.BottomToTop);
                    // The target's parts are rebuilt through ResetPartsToOriginal and CreateParts
                    // before pairing, and only the parts returned by CreateParts are matched to
                    // target layers.
                    _targetFramingHost.ParentHost.ResetPartsToOriginal();
                    var allNewParts = _targetFramingHost.ParentHost.CreateParts();
                    PartResetManager.HideParts(_targetFramingHost);
                    var targetHostObjectLayers = HostObjectProfileUtilities.GetAllLayers(_targetFramingHost.ParentHost);

                    var bindedTargetLayersWithPart = HostObjectProfileUtilities.BindLayersWithParts(targetHostObjectLayers, allNewParts,
                        _targetFramingHost.Fv.BottomToTop);
                    foreach (var (targetLayer, parts) in bindedTargetLayersWithPart)
                    {
                        // Find returns a default tuple when no layer matches, so the list may be
                        // null.
                        var (fittedId, elementIds) = bindedLayersWithParts.Find(x => LayerComparer.IsEqual(_doc, x.Item1, targetLayer));
                        if (elementIds == null || elementIds.Count == 0)
                        {
                            continue;
                        }
                        // Only the first part bound to each matched layer is used on either side;
                        // a target layer with no parts yields a null target, which SplitPart and
                        // ApplySplitInfoEntity both ignore.
                        var sourcePart = elementIds[0].GetPartsMostParentPart();
                        var targetPart = parts.FirstOrDefault();
                        SplitPart(sourcePart, targetPart);
                        ApplySplitInfoEntity(sourcePart, targetPart);
                    }
                }
            }
            catch
            {
                // The command reports the error and rolls back the half rebuilt target.
                throw;
            }
            finally
            {
                // Runs on success and on failure; deleting the duplicate's group type removes the
                // temporary copy from the document.
                DocumentUtils.DeleteElement(_doc, elementGroup?.GroupType);
            }
        }

        /// <summary>
        /// Builds the temporary duplicate in two steps. The source elements are first copied in
        /// place and grouped, and that group is then copied by the origin displacement and rotated
        /// about an axis through the target origin. The move has to come first because the rotation
        /// axis passes through the target origin. The method returns null when the group copy does
        /// not yield exactly one element.
        /// </summary>
        private Group? MakeCopyAtTargetLocation()
        {
            Group? finalGroup = null;
            Group? innerGroup = null;
            try
            {
                var (targetAxis, angleDegRad) = GetRotationAxisAndAngle(_targetFramingHostOrigin);
                var allElements = new List<ElementId>() { _sourceFramingHost.ParentHost.Id };
                // Openings, doors and windows are gathered through the source host's bounding-box
                // collector so that they are copied together with the host.
                var openings = _sourceFramingHost.ParentHost.GetFilteredElementCollectorByBoundingBoxXYZ()
                                             .OfClass(typeof(Opening)).ToElementIds();
                allElements.AddRange(openings);
                var doors = _sourceFramingHost.ParentHost.GetFilteredElementCollectorByBoundingBoxXYZ()
                                              .OfCategory(BuiltInCategory.OST_Doors).ToElementIds();
                allElements.AddRange(doors);
                var windows = _sourceFramingHost.ParentHost.GetFilteredElementCollectorByBoundingBoxXYZ()
                                              .OfCategory(BuiltInCategory.OST_Windows).ToElementIds();
                allElements.AddRange(windows);
                // XYZ.Zero makes an in-place duplicate, so the later move and rotation never touch
                // the source elements.
                var elementCopy = ElementTransformUtils.CopyElements(_doc, allElements, XYZ.Zero);
                innerGroup = _doc.Create.NewGroup(elementCopy);
                // Copying a group instance yields a second instance of the same group type, which
                // is why Copy deletes the type at the end.
                var copy = ElementTransformUtils.CopyElement(_doc, innerGroup?.Id, _displacementBetweenOrigins);
                if (copy != null && copy.Count == 1)
                {
                    ElementTransformUtils.RotateElements(_doc, copy, targetAxis, angleDegRad);
                    finalGroup = copy.Select(x => CollectorUtils.GetElement(_doc, x)).FirstOrDefault() as Group;
                }
            }
            finally
            {
                // The in-place group is ungrouped and its members deleted, so only the moved and
                // rotated instance remains. Regeneration follows so that the copy's geometry is
                // current for the layer and part queries in Copy.
                DocumentUtils.DeleteElements(innerGroup?.UngroupMembers(), _doc);
                _doc.RegenerateDocument();
            }
            return finalGroup;
        }

        /// <summary>
        /// The angle is XYZ.AngleTo between the source and target LeftToRight directions, which
        /// lies between 0 and pi. The axis is their cross product, so rotating by that angle about
        /// that axis turns the source direction onto the target direction.
        /// </summary>
        private (Line targetAxis, double angleDegRad) GetRotationAxisAndAngle(XYZ targetHostOrigin)
        {
            var sourceElementOrientation = _sourceFramingHost.Fv.LeftToRight;
            var targetElementOrientation = _targetFramingHost.Fv.LeftToRight;
            var angleDegRad = sourceElementOrientation.AngleTo(targetElementOrientation);
            var elementEulerAxes = sourceElementOrientation.CrossProduct(targetElementOrientation);
            // Here the angle is 0 or pi. The replacement axis is perpendicular to the source
            // direction: for a direction (1, 2, 2) it is (2, 2, -3), and their dot product is 2 +
            // 4 - 6 = 0.
            if (elementEulerAxes.IsZeroLength())
            {
                // Source and target directions are parallel: use an axis perpendicular to the source direction
                elementEulerAxes = new XYZ(
                    CopySign(sourceElementOrientation.Z, sourceElementOrientation.X),
                    CopySign(sourceElementOrientation.Z, sourceElementOrientation.Y),
                    -CopySign(sourceElementOrientation.X, sourceElementOrientation.Z)
                    -CopySign(sourceElementOrientation.Y, sourceElementOrientation.Z)
                    );
            }
            // The axis passes through the target origin, which is where the duplicate has been
            // moved before the rotation is applied.
            Line targetAxis = Line.CreateUnbound(targetHostOrigin, elementEulerAxes);

            return (targetAxis, angleDegRad);
        }

        /// <summary>
        /// Returns the magnitude of x with the sign of y; for example, CopySign(3, -2) is -3 and
        /// CopySign(-3, 2) is 3.
        /// </summary>
        private static double CopySign(double x, double y)
        {
            double result = 0;
            if (y.IsMoreOrEqual(0))
            {
                result = Math.Abs(x);
            }
            else
            {
                result = -Math.Abs(x);
            }
            return result;
        }

        /// <summary>
        /// Reproduces one level of a source part's division on a target part and then descends.
        /// Values and face offsets are always copied, division happens only when the source is
        /// split, and each split child of the source is paired with its nearest target child and
        /// handled the same way.
        /// </summary>
        private void SplitPart(
            Part? sourceParentPart,
            Part? targetParentPart)
        {
            if (sourceParentPart == null || targetParentPart == null)
            {
                return;
            }
            // 1. Copy element parameters
            CopyParamValuesAndOffset(sourceParentPart, targetParentPart);

            // An unsplit source ends the recursion once its values and offsets have been copied.
            if (!sourceParentPart.IsPartSplit())
            {
                return;
            }
            
            // 2. Split parts
            foreach (var partId in PartUtils.GetAssociatedParts(_doc,
                         sourceParentPart.Id, true, false))
            {
                if (CollectorUtils.GetElement(_doc, partId) is Part part)
                {
                    // The target is divided only while it is not yet split; after the first pass
                    // has divided it, later children go straight to step 5.
                    if (!targetParentPart.IsPartSplit())
                    {
                        var curves = PartUtils.GetSplittingCurves(_doc, part.Id);
                        // DivideParts gets no intersecting references, only the curves read from
                        // this source child, drawn on the plane through the target origin.
                        var partMaker = PartUtils.DivideParts(_doc, new[] { targetParentPart.Id },
                            Array.Empty<ElementId>(), curves, _sketchPlane.Id);
                        // 3. copy Strategy
                        CopyPartMakerStrategy(sourceParentPart, partMaker);
                        // Regeneration makes the new child parts and their geometry available
                        // before their offsets and centroids are read in step 4.
                        _doc.RegenerateDocument();
                        // 4. copy children offsets
                        CopyAndOffsetOfChildrenParts(sourceParentPart, targetParentPart);
                        _doc.RegenerateDocument();
                    }

                    // 5. split Source Part
                    if (part.IsPartSplit())
                    {
                        // Pairing picks the nearest centroid among the target parent's direct
                        // parts; with no single-solid candidate, this branch is left undivided.
                        var closestPartToSourcePart = FindClosestPart(part, targetParentPart);
                        if (closestPartToSourcePart != null)
                        {
                            SplitPart(part, closestPartToSourcePart);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the target parameters that have no value, then the parameter chosen by the
        /// numeric BuiltInParameter on both parts, then the face offsets.
        /// </summary>
        private void CopyParamValuesAndOffset(Part sourcePart, Part targetPart)
        {
            if (sourcePart == null || targetPart == null)
            {
                return;
            }

            // 1. Copy all values
            try
            {
                var notFilledParameters = (targetPart.GetOrderedParameters().Where(x => !x.HasValue)).ToList();
                foreach (var param in notFilledParameters)
                { 
                    // LookupParameter returns null when the source has no parameter of that name;
                    // the exception that follows ends the value copying through the catch below,
                    // but OffsetPart still runs.
                    sourcePart.LookupParameter(param.Definition.Name).SetParameterValue(param);
                }
                // The same numeric BuiltInParameter is read on both parts and passed through the
                // same two-argument call as above.
                var commentSource = sourcePart.GetParameter((BuiltInParameter)(-1152344));
                var commentTarget = targetPart.GetParameter((BuiltInParameter)(-1152344));
                commentSource.SetParameterValue(commentTarget);
            }
            catch { }

            OffsetPart(sourcePart, targetPart);
        }

        /// <summary>
        /// Transfers face offsets between planar faces that are paired by equal normal and nearest
        /// origin.
        /// </summary>
        private void OffsetPart(Part sourcePart, Part partToOffset)
        {
            if (sourcePart == null || partToOffset == null)
            {
                return;
            }
            var allSourceFaces = FaceUtils.GetFacesAll(sourcePart).OfType<PlanarFace>().ToList();
            if (allSourceFaces.Count == 0)
            {
                return;
            }

            foreach (var partToOffsetFace in FaceUtils.GetFacesAll(partToOffset).OfType<PlanarFace>().ToList())
            {
                // Faces the target cannot offset are skipped before any matching is done.
                if (!partToOffset.CanOffsetFace(partToOffsetFace))
                {
                    continue;
                }
                // Among the source faces with the same normal, the one whose origin is nearest the
                // target face's origin is taken; if no face shares the normal, the target face
                // keeps its offset.
                var face = allSourceFaces.Where(x => x.FaceNormal.IsVectorsEqual(partToOffsetFace.FaceNormal))
                                         .OrderBy(x => x.Origin.DistanceTo(partToOffsetFace.Origin))
                                         .FirstOrDefault();
                if (face == null)
                {
                    continue;
                }
                var sourceFaceOffset = sourcePart.GetFaceOffset(face);
                var offsetToOffsetPart = partToOffset.GetFaceOffset(partToOffsetFace);
                // Only target faces with an offset of exactly 0 are written, so an offset already
                // set on the target is kept: a source offset of 0.1 reaches a target face at 0,
                // while a target face at 0.05 stays at 0.05.
                if (offsetToOffsetPart == 0)
                {
                    partToOffset.SetFaceOffset(partToOffsetFace, sourceFaceOffset);
                }
            }
        }

        /// <summary>
        /// Copies the division settings (gap, pattern mirror, rotation, division rule, profile
        /// type, match, offset and both flips) from the part maker behind the source part onto the
        /// new target part maker.
        /// </summary>
        private void CopyPartMakerStrategy(Part sourcePart, PartMaker targetPartMaker)
        {
            if (sourcePart == null || targetPartMaker == null)
            {
                return;
            }
            var sourcePartMakerMethodToDivide =
                PartUtils.GetPartMakerMethodToDivideVolumeFW(
                    PartUtils.GetAssociatedPartMaker(_doc, sourcePart.Id));
            var targetPartMakerMethodToDivide = PartUtils.GetPartMakerMethodToDivideVolumeFW(targetPartMaker);

            targetPartMakerMethodToDivide.DivisionGap = sourcePartMakerMethodToDivide.DivisionGap;
            targetPartMakerMethodToDivide.DivisionPatternMirror = sourcePartMakerMethodToDivide.DivisionPatternMirror;
            targetPartMakerMethodToDivide.DivisionRotationAngle = sourcePartMakerMethodToDivide.DivisionRotationAngle;
            targetPartMakerMethodToDivide.DivisionRuleId = sourcePartMakerMethodToDivide.DivisionRuleId;
            targetPartMakerMethodToDivide.ProfileType = sourcePartMakerMethodToDivide.ProfileType;
            targetPartMakerMethodToDivide.ProfileMatch = sourcePartMakerMethodToDivide.ProfileMatch;
            targetPartMakerMethodToDivide.ProfileOffset = sourcePartMakerMethodToDivide.ProfileOffset;
            targetPartMakerMethodToDivide.ProfileFlipAcross = sourcePartMakerMethodToDivide.ProfileFlipAcross;
            targetPartMakerMethodToDivide.ProfileFlipAlong = sourcePartMakerMethodToDivide.ProfileFlipAlong;
        }

        /// <summary>
        /// Pairs each target child with its nearest source child and copies values and offsets for
        /// every pair that has a match.
        /// </summary>
        private void CopyAndOffsetOfChildrenParts(Part sourceParentPart, Part targetParentPart)
        {
            if (sourceParentPart == null || targetParentPart == null)
            {
                return;
            }
            var sourceParts = GetChildrenParts(sourceParentPart);
            var targetParts = GetChildrenParts(targetParentPart);
            var targetSourcePartPairs = MapTargetPartsToSourceParts(sourceParts, targetParts);

            foreach (var targetPart in targetParts)
            {
                // Target children without a single solid are absent from the map, and those with
                // no candidate map to null; both cases are skipped.
                targetSourcePartPairs.TryGetValue(targetPart.Id, out var matchedSourcePart);
                if (matchedSourcePart != null)
                {
                    CopyParamValuesAndOffset(matchedSourcePart, targetPart);
                }
            }
        }
        
        private List<Part> GetChildrenParts(Part parentPart)
        {
            if (parentPart == null)
            {
                return new List<Part>();
            }
            var chindrenIds =
                PartUtils.GetAssociatedParts(_doc, parentPart.Id, true, false);
            return _doc.GetElements(chindrenIds).OfType<Part>().ToList();
        }

        /// <summary>
        /// Maps each single-solid target part id to the source part with the nearest centroid. The
        /// mapping is not one-to-one: two target parts nearest the same source part both map to it.
        /// A target part maps to null when no source part has a single solid with a centroid.
        /// </summary>
        private Dictionary<ElementId, Part> MapTargetPartsToSourceParts(List<Part> sourceParts, List<Part> targetParts)
        {
            if (sourceParts == null || targetParts == null)
            {
                return new Dictionary<ElementId, Part>();
            }
            // 1. get part source coordinates
            var sourcePartCentroidPair = new Dictionary<ElementId, XYZ>();
            // Source centroids are computed once here rather than inside the inner loop; parts
            // with several solids or no centroid are left out.
            foreach (var part in sourceParts)
            {
                var solids = part.GetElementSolids();
                if (solids.Count != 1)
                {
                    continue;
                }

                var centroid = solids[0].ComputeCentroid();
                if (centroid == null)
                {
                    continue;
                }
                sourcePartCentroidPair.Add(part.Id, centroid);
            }

            // 2. get closest parts in target
            var targetSourcePartPair = new Dictionary<ElementId, Part>();
            foreach (var targetPart in targetParts)
            {
                var targetPartSolids = targetPart.GetElementSolids();
                if (targetPartSolids.Count != 1)
                {
                    continue;
                }
                var targetCentroid = targetPartSolids[0].ComputeCentroid();
                Part closestSourcePart = null;
                double minDist = Double.MaxValue;
                foreach (var sourcePart in sourceParts)
                {
                    if (sourcePart.GetElementSolids().Count != 1)
                    {
                        continue;
                    }
                    sourcePartCentroidPair.TryGetValue(sourcePart.Id, out var sourceCentroid);
                    if (sourceCentroid == null)
                    {
                        continue;
                    }
                    var curDist = sourceCentroid.DistanceTo(targetCentroid);
                    // Strict less-than keeps the first source part found when two are equally
                    // distant.
                    if (curDist < minDist)
                    {
                        closestSourcePart = sourcePart;
                        minDist = curDist;
                    }
                }
                targetSourcePartPair.Add(targetPart.Id, closestSourcePart);
            }
            return targetSourcePartPair;
        }

        /// <summary>
        /// Returns the direct part of the target parent whose centroid is nearest the source
        /// part's. It returns null when the source has no single solid or centroid, or when no
        /// target part qualifies.
        /// </summary>
        private Part? FindClosestPart(Part sourcePart, Part targetParentPart)
        {
            if (sourcePart == null || targetParentPart == null)
            {
                return null;
            }
            // Only single-solid parts are compared.
            var sourcePartSolids = sourcePart.GetElementSolids();
            if (sourcePartSolids.Count != 1)
            {
                return null;
            }
            var sourceCentroid = sourcePartSolids[0].ComputeCentroid();
            if (sourceCentroid == null)
            {
                return null;
            }
            // Only direct parts of the target parent are searched, matching the single level of
            // division that SplitPart creates per call.
            var targetPartIds = PartUtils.GetAssociatedParts(_doc, targetParentPart.Id, includeChildren: false, includeNestedChildren: false);
            var targetParts = _doc.GetElements(targetPartIds).OfType<Part>().ToList();
            Part? closestPart = null;
            double minDist = double.MaxValue;
            foreach (var targetPart in targetParts)
            {
                var targetPartSolidsList = targetPart.GetElementSolids();
                if (targetPartSolidsList.Count != 1)
                {
                    continue;
                }
                var targetCentroid = targetPartSolidsList[0].ComputeCentroid();
                var curDist = sourceCentroid.DistanceTo(targetCentroid);
                if (curDist < minDist)
                {
                    closestPart = targetPart;
                    minDist = curDist;
                }
            }
            return closestPart;
        }

        /// <summary>
        /// Reads the split info from the source part through the provider and writes it onto the
        /// target; a null result or any exception skips the write without error.
        /// </summary>
        private void ApplySplitInfoEntity(Part? sourcePart, Part? targetPart)
        {
            if (sourcePart == null || targetPart == null || _partSplitInfoProvider == null)
            {
                return;
            }
            try
            {
                var splitInfo = _partSplitInfoProvider.Provide(sourcePart);
                if (splitInfo == null)
                {
                    return;
                }

                _partSplitInfoProvider.SetValue(targetPart, splitInfo);
            }
            catch
            {
            }
        }
    }
}
