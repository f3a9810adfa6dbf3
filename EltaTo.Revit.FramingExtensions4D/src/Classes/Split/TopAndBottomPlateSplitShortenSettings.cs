/*
 * Groups split and shorten settings for four horizontal layers: top plate, bottom plate, top cover
 * and bottom pad. It also holds a UI expansion flag and an angle-cut flag. The second constructor
 * seeds each layer with a one-entry list built by ObjectCopier.CloneXML from an end connection's
 * join split data, and copies the angle-cut flag from that same data.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split
{
    public class TopAndBottomPlateSplitShortenSettings
    {
        public bool IsExpanded { get; set; }
        public bool CutEndByConnectionAngle { get; set; }
        /// <summary>
        /// TopPlate and BottomPlate stay null after the parameterless constructor, unlike TopCover
        /// and BottomPad.
        /// </summary>
        public PlateSplitShortenSettings TopPlate { get; set; }
        public PlateSplitShortenSettings BottomPlate { get; set; }
        public PlateSplitShortenSettings TopCover { get; set; } = new PlateSplitShortenSettings();
        public PlateSplitShortenSettings BottomPad { get; set; } = new PlateSplitShortenSettings();

        public TopAndBottomPlateSplitShortenSettings()
        {

        }

        public TopAndBottomPlateSplitShortenSettings(RotatableConnectionBase endConnection)
        {
            var splitData = endConnection?.FrameJoinSpitInfo;
            // A missing connection or missing split info falls back to a default
            // FrameJoinSplitData, so all four layers are still filled.
            if (splitData == null)
            {
                splitData = new PlateSplitFromFrameEnds.FrameJoinSplitData();
            }
            this.TopPlate = new PlateSplitShortenSettings() { PlateSplitData = new System.Collections.Generic.List<PlateSplitFromFrameEnds.FrameJoinSplitData>() { Utils.ObjectCopier.CloneXML(splitData) } };
            this.BottomPlate = new PlateSplitShortenSettings() { PlateSplitData = new System.Collections.Generic.List<PlateSplitFromFrameEnds.FrameJoinSplitData>() { Utils.ObjectCopier.CloneXML(splitData) } };
            this.TopCover = new PlateSplitShortenSettings() { PlateSplitData = new System.Collections.Generic.List<PlateSplitFromFrameEnds.FrameJoinSplitData>() { Utils.ObjectCopier.CloneXML(splitData) } };
            this.BottomPad = new PlateSplitShortenSettings() { PlateSplitData = new System.Collections.Generic.List<PlateSplitFromFrameEnds.FrameJoinSplitData>() { Utils.ObjectCopier.CloneXML(splitData) } };
            this.CutEndByConnectionAngle = splitData.CutEndByConnectionAngle;
        }

        public bool HasAnyActiveShorten()
        {
            // TopPlate and BottomPlate are called without null checks, so they must be set first.
            // A null cover or pad counts as false.
            return this.TopPlate.HasActiveShorten() || this.BottomPlate.HasActiveShorten() || (this.TopCover?.HasActiveShorten() ?? false) || (this.BottomPad?.HasActiveShorten() ?? false);
        }
        
        public bool LengthenIsZero()
        {
            // Only the top and bottom plates are checked; lengthen values on the cover and pad do
            // not affect the result.
            return this.TopPlate.LengthenIsZero() && this.BottomPlate.LengthenIsZero();
        }
    }
}
