/*
 * Collects groups of part ids and then asks Revit to create one merged part per group.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.Merge;

public class PartsToMerge
{
    public List<List<ElementId>> Merge
    {
        get => _merge;
        set => _merge = value;
    }

    private List<List<ElementId>> _merge = [];

    public void MergeParts(ElementId p1, ElementId p2)
    {
        // If either id already belongs to a group, the other id joins that group, so chains
        // collapse into one group; otherwise a new pair starts. PartsMerger passes only ungrouped
        // ids, so it always starts new pairs.
        var m = _merge
            .Find(x => x.Contains(p1));

        m ??= _merge
            .Find(x => x.Contains(p2));

        if (m is null)
        {
            var toAdd = new List<ElementId> { p1, p2 };
            _merge.Add(toAdd);
        }
        else
        {
            if (!m.Contains(p1))
            {
                m.Add(p1);
            }

            if (!m.Contains(p2))
            {
                m.Add(p2);
            }
        }
    }

    internal bool IsAlreadyInMerge(ElementId p1)
    {
        return _merge.Any(x => x.Contains(p1));
    }

    internal bool MergePartsRevit(Document doc)
    {
        bool isMerged = false;
        try
        {
            foreach (var list in Merge)
            {
                if (PartUtils.ArePartsValidForMerge(doc, list))
                {
                    // isMerged becomes true once any group yields a part. Groups that fail the
                    // validity check are skipped, and an exception stops the remaining groups but
                    // keeps the result so far.
                    isMerged = PartUtils.CreateMergedPart(doc, list) is not null || isMerged;
                }
            }
        }
        catch
        {
            // ignored
        }

        return isMerged;
    }
}
