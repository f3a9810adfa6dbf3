/*
 * Lists the merge orders the merger accepts. The helpers treat every value except NoMerge as
 * enabled and flag Invalid as needing migration.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.Merge;

public enum PartMergeType
{
    Invalid = -1,
    NoMerge = 0,
    HorizontalFirstVerticalSecond = 1,
    VerticalFirstHorizontalSecond = 2,
    VerticallyOnly = 4,
    HorizontallyOnly = 8
}

public static class PartMergeTypeExtensions
{
    public static bool IsMergeEnabled(this PartMergeType mergeType)
    {
        return mergeType != PartMergeType.NoMerge;
    }

    public static bool IsMigrationRequired(this PartMergeType mergeType)
    {
        return mergeType is PartMergeType.Invalid;
    }
}
