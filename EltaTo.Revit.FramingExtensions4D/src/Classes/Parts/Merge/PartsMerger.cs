/*
 * Merges the sub-parts of a parent part in rounds, joining neighbours side by side or one above
 * another while the merged size still fits the sheet dimensions. Merge picks one or both
 * directions and commits the global transaction between them. Each round rebuilds the part infos
 * from the parent's current parts and sorts them along the chosen frame direction. It then pairs
 * them greedily through PartsToMerge and creates the merged parts in Revit. Rounds repeat while
 * any merge succeeded, with a commit after each one. The fields hold only the current round's
 * frame vectors and part infos.
 */
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.GeometryAnalyzer.Analyzers;
using EltaTo.Revit.Extentions.InsertElements;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.Merge;

public class PartsMerger
{
    #region FIELDS

    private FrameVectors _frameVectors = null;
    private List<MergablePartInfo> _partInfos = [];

    #endregion

    #region MERGE PARTS

    public void Merge(
        Part sheetingPart,
        SheetDimensions sheetDimensions,
        FrameVectors frameVectors,
        PartMergeType mergeType)
    {
        // Invalid and NoMerge match no branch, so nothing is merged for them.
        if (mergeType is PartMergeType.HorizontalFirstVerticalSecond)
        {
            MergePartsLeftToRightNRounds(sheetingPart, sheetDimensions, frameVectors);
            // The first pass is committed before the second pass reads the parent's parts again.
            GlobalTransaction.CommitTransactionWallPlus();
            MergePartsBottomToTopNRounds(sheetingPart, sheetDimensions, frameVectors);
        }
        else if (mergeType is PartMergeType.VerticalFirstHorizontalSecond)
        {
            MergePartsBottomToTopNRounds(sheetingPart, sheetDimensions, frameVectors);
            GlobalTransaction.CommitTransactionWallPlus();
            MergePartsLeftToRightNRounds(sheetingPart, sheetDimensions, frameVectors);
        }
        else if (mergeType is PartMergeType.VerticallyOnly)
        {
            MergePartsBottomToTopNRounds(sheetingPart, sheetDimensions, frameVectors);
        }
        else if (mergeType is PartMergeType.HorizontallyOnly)
        {
            MergePartsLeftToRightNRounds(sheetingPart, sheetDimensions, frameVectors);
        }
    }

    #endregion

    #region MERGE PARTS LEFT TO RIGHT

    public void MergePartsLeftToRightNRounds(
        Part parentPart,
        SheetDimensions sheetDimensions,
        FrameVectors frameVectors)
    {
        try
        {
            // Rounds continue until one creates no merged part, and each round commits before the
            // next. An exception ends the rounds silently.
            while (MergePartsLeftToRight(parentPart, sheetDimensions, frameVectors))
            {
                GlobalTransaction.CommitTransactionWallPlus();
            }
        }
        catch
        {
            // ignored
        }
    }

    public bool MergePartsLeftToRight(
        Part parentPart,
        SheetDimensions sheetDimensions,
        FrameVectors frameVectors)
    {
        _frameVectors = frameVectors;
        // InitPartInfos reads _frameVectors, so the field must be set before it runs.
        InitPartInfos(parentPart);
        
        var comparer = new XYZ_ByDirectionComparer(frameVectors.LeftToRight);

        // Parts are ordered by the start point of their first bottom edge along left-to-right,
        // which puts side neighbours near each other in the list.
        _partInfos = _partInfos
            .OrderBy(x => x.PartProfile.BottomCurves.First().GetEndPoint(0), comparer)
            .ToList();

        var toMerge = new PartsToMerge();

        // i stops before the last part, because each p1 needs a later partner.
        var i = -1;
        while (++i < _partInfos.Count - 1)
        {
            var p1 = _partInfos[i];

            if (toMerge.IsAlreadyInMerge(p1.Part.Id))
            {
                continue;
            }

            // j scans only later, still ungrouped parts. p1 takes the first one that fits, and the
            // break keeps p1 to at most one pair per round.
            var j = i;
            while (++j <= _partInfos.Count - 1)
            {
                var p2 = _partInfos[j];

                if (toMerge.IsAlreadyInMerge(p2.Part.Id))
                {
                    continue;
                }

                if (p1.CanMergePartOnSide(p2))
                {
                    // Side by side, the heights don't add: parts 1000 high and 600 and 400 long
                    // give 1000 by 1000.
                    var newH = Math.Max(p1.Part.GetPartHeight(), p2.Part.GetPartHeight());
                    var newL = p1.Part.GetPartLength() + p2.Part.GetPartLength();

                    if (sheetDimensions.AllowsDimensions(newH, newL))
                    {
                        toMerge.MergeParts(p1.Part.Id, p2.Part.Id);
                        break;
                    }
                }
            }
        }

        // This returns true only if Revit created at least one merged part, which triggers another
        // round.
        return toMerge.MergePartsRevit(parentPart.Document);
    }

    #endregion

    #region MERGE PARTS BOTTOM TO TOP
    
    public void MergePartsBottomToTopNRounds(
        Part parentPart,
        SheetDimensions sheetDimensions,
        FrameVectors frameVectors)
    {
        try
        {
            while (MergePartsBottomToTop(parentPart, sheetDimensions, frameVectors))
            {
                GlobalTransaction.CommitTransactionWallPlus();
            }
        }
        catch
        {
            // ignored
        }
    }

    public bool MergePartsBottomToTop(
        Part parentPart,
        SheetDimensions sheetDimensions,
        FrameVectors frameVectors)
    {
        // toMerge is created outside the try, so pairs found before an exception are still merged.
        var toMerge = new PartsToMerge();

        try
        {
            _frameVectors = frameVectors;
            InitPartInfos(parentPart);

            var comparer = new XYZ_ByDirectionComparer(frameVectors.BottomToTop);

            // The same sort key is used, now along bottom-to-top, so a part's upper neighbours
            // come after it.
            _partInfos = _partInfos
                .OrderBy(x => x.PartProfile.BottomCurves.First().GetEndPoint(0), comparer)
                .ToList();

            var i = -1;
            while (++i < _partInfos.Count - 1)
            {
                var p1 = _partInfos[i];

                if (toMerge.IsAlreadyInMerge(p1.Part.Id))
                {
                    continue;
                }

                var j = i;
                while (++j <= _partInfos.Count - 1)
                {
                    var p2 = _partInfos[j];

                    if (toMerge.IsAlreadyInMerge(p2.Part.Id))
                    {
                        continue;
                    }

                    if (p1.CanMergePartOnTop(p2))
                    {
                        // Stacked parts add their heights: parts 500 and 700 high and 900 and 1200
                        // long give 1200 by 1200.
                        var newH = p1.Part.GetPartHeight() + p2.Part.GetPartHeight();
                        var newL = Math.Max(p1.Part.GetPartLength(), p2.Part.GetPartLength());

                        if (sheetDimensions.AllowsDimensions(newH, newL))
                        {
                            toMerge.MergeParts(p1.Part.Id, p2.Part.Id);
                            break;
                        }
                    }
                }
            }
        }
        catch
        {
            // ignored
        }

        return toMerge.MergePartsRevit(parentPart.Document);
    }

    #endregion

    /// <summary>
    /// The list is rebuilt from scratch each round, because earlier merges change the parent's
    /// parts.
    /// </summary>
    private void InitPartInfos(Part parentPart)
    {
        _partInfos = [];

        var parts = parentPart.GetAllParts();

        foreach (var part in parts)
        {
            if (part.IsBuildInPlace())
            {
                continue;
            }

            // The front face is chosen using the frame normal. Its profile is split into bottom,
            // top, left and right curves along the frame's two in-plane directions.
            var faces = FaceUtils.GetFacesAll(part, out var transform, true, false);

            var frontFace = PartUtilities.GetPartFrontFace(faces, transform, _frameVectors.Normal);

            var profile = ProfileCurveUtils.GetFaceProfileModel(
                frontFace,
                _frameVectors.LeftToRight,
                _frameVectors.BottomToTop,
                true);
            // Parts without a profile are left out and never take part in a merge.
            if (profile is null)
            {
                continue;
            }

            _partInfos.Add(new MergablePartInfo(part, profile));
        }
    }
}
