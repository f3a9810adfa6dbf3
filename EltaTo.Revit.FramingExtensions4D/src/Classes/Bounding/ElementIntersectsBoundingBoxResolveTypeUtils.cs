using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Bounding
{
    /// <summary>
    /// Which ways of resolving a member that runs into a box a frame end offers, and their
    /// captions.
    /// </summary>
    public static class ElementIntersectsBoundingBoxResolveTypeUtils
    {
        /// <summary>
        /// A frame end offers deleting the member always; moving it clear of the box only where
        /// the end is free, not where it meets a wall at a T joint, whose members stand where the
        /// joint puts them.
        /// </summary>
        public static bool IsSupportedForFrameEnd(ElementIntersectsBoundingBoxResolveType resolveType, bool isTJoin)
        {
            return resolveType == ElementIntersectsBoundingBoxResolveType.Delete || !isTJoin;
        }

        public static string GetCaption(ElementIntersectsBoundingBoxResolveType resolveType, bool isTJoin)
        {
            return resolveType == ElementIntersectsBoundingBoxResolveType.Move
                ? FramingLocalizationUtils.GetString("globalCaptionMove", "Move")
                : FramingLocalizationUtils.GetString("globalCaptionDelete", "Delete");
        }
    }
}
