/*
 * Holds the stored data for one stud split as named settings on its base class, chiefly the uid of
 * the unsplit original segment and the beam's index inside it. GetSegmentToSplit uses those two
 * values to find the original vertical segment in a frame, or builds a temporary segment from a
 * matching free nogging. The recalculate-offset flag and the mark values are kept in the same
 * setting storage.
 */
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Frame;
using System.Collections.Generic;
using System.Linq;

using Document   = Autodesk.Revit.DB.Document;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    public class StudSplitInstance : AdditionalSerializableSettingsBase
    {
        public const string OriginalFramingMember            = "OriginalFramingMember";
        public const string OriginalFramingMemberDescription = "OriginalFramingMemberDescription";
        public const string OriginalFramingMemberType        = "OriginalFramingMemberType";
        public const string OriginalFramingMemberMark        = "OriginalFramingMemberMark";

        public StudSplitInstance()
        {
            
        }
        
        /// <summary>
        /// Per-split parameters; StudSplitRepository keeps a separate default set.
        /// </summary>
        public StudSplitSettings SplitSettings { get; set; }

        /// <summary>
        /// Looks up the vertical segment by stored uid and beam index first; if none is found, it
        /// falls back to a free nogging with the same uid and wraps its first beam's location curve
        /// in a new left-side segment tagged "0" and the uid. Returns null when neither match
        /// exists, when the nogging has no beams, or when any step throws.
        /// </summary>
        public VerticalFrameSegment GetSegmentToSplit(TotalFrame frame, Document doc)
        {
            try
            {
                var originalSegmentUid = GetOriginalSegmentUid();
                var originalSegment = SearchInFrameUtils.FindVerticalSegmentBySegmentUid(frame, doc, originalSegmentUid, true, true, GetOriginalBeamNumberInOriginalSegment());
                if (originalSegment == null)
                {
                    var originalHorizontalSegment = frame.VerticalFreeNoggingManager.Noggings2.Find(x => x.UID == originalSegmentUid);
                    if (originalHorizontalSegment != null)
                    {
                        var originalBeam = originalHorizontalSegment.GetAllBeams(doc).FirstOrDefault();
                        if (originalBeam != null)
                        {
                            originalSegment = new VerticalFrameSegment(originalBeam.GetLocationCurveCurve(), 0, FrameSide.Left)
                            {
                                TMP_TAG2 = "0",
                                TMP_TAG3 = originalSegmentUid,
                                ProfileCurve = { FramingBeamsMngr = new FramingBeamsManager(new FramingBeam(originalBeam)) }
                            };
                        }
                    }
                }
                return originalSegment;
            }
            catch
            {
                // ignored
            }
            return null;
        }

        /// <summary>
        /// Returns an empty string when no uid was ever stored.
        /// </summary>
        public string GetOriginalSegmentUid()
        {
            if (GetSerializedSetting("OriginalUnsplitedSegmentUid", out string originalSegmentUID))
            {
                return originalSegmentUID;
            }
            return string.Empty;
        }

        public void SetOriginalSegmentUid(string originalUnsplitedSegmentUid)
        {
            SetSerializedSetting("OriginalUnsplitedSegmentUid", originalUnsplitedSegmentUid);
        }

        /// <summary>
        /// Defaults to "0" when no index was stored, so lookups for beam "0" also match splits that
        /// never recorded an index.
        /// </summary>
        public string GetOriginalBeamNumberInOriginalSegment()
        {
            if (GetSerializedSetting("OriginalBeamNumberInOriginalSegment", out string originalBeamNumberInOriginalSegment))
            {
                return originalBeamNumberInOriginalSegment;
            }
            return "0";
        }

        /// <summary>
        /// Null, empty or whitespace input is ignored, leaving any earlier stored index in place.
        /// </summary>
        public void SetOriginalBeamNumberInOriginalSegment(string originalBeamNumberInOriginalSegment)
        {
            if (!string.IsNullOrWhiteSpace(originalBeamNumberInOriginalSegment))
                SetSerializedSetting("OriginalBeamNumberInOriginalSegment", originalBeamNumberInOriginalSegment);
        }

        public void SetNeedsToRecalculateOffsetWhenCreating()
        {
            SetSerializedSetting("NeedsToRecalculateOffsetFromOriginalSegment", true);
        }

        public void RemoveNeedsToRecalculateOffsetWhenCreating()
        {
            RemoveSerializedSetting("NeedsToRecalculateOffsetFromOriginalSegment");
        }

        /// <summary>
        /// Reports false when the flag was never set or has been removed.
        /// </summary>
        public bool NeedsToRecalculateOffsetWhenCreating()
        {
            if (GetSerializedSetting("NeedsToRecalculateOffsetFromOriginalSegment", out bool needsRecalculateOffset))
            {
                return needsRecalculateOffset;
            }
            return false;
        }
        
        /// <summary>
        /// Each pair is stored under its own key; a null dictionary throws in the foreach.
        /// </summary>
        public void SetOriginalMarkValues(Dictionary<string, string> markValues)
        {
            foreach (var keyValuePair in markValues)
            {
                SetSerializedSetting(keyValuePair.Key, keyValuePair.Value);
            }
        }
    } 
}
