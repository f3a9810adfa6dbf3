/*
 * Keeps the list of stud splits in memory with default settings, and finds or removes splits by
 * the original segment uid and beam index they store.
 */
using EltaTo.Repository;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    public class StudSplitRepository
    {
        public List<StudSplitInstance> Splits { get; set; } = new List<StudSplitInstance>();
        public StudSplitSettings DefaultSplitSettings { get; set; } = new StudSplitSettings();

        /// <summary>
        /// Removes every matching split, not just the first.
        /// </summary>
        public void RemoveAllSplitsForOriginalStud(string originalStudSegmentUid, string beamIndexInSegment)
        {
            Splits.RemoveAll(x => IsEqual(x, originalStudSegmentUid, beamIndexInSegment));
        }

        public StudSplitInstance GetOriginalStudSplit(string originalStudSegmentUid, string beamIndexInSegment)
        {
            return Splits.FirstOrDefault(x => IsEqual(x, originalStudSegmentUid, beamIndexInSegment));
        }

        /// <summary>
        /// Compares both strings with ordinal, case-sensitive equality, and skips null entries in
        /// the list.
        /// </summary>
        private bool IsEqual(StudSplitInstance studSplitInstance, string originalStudSegmentUid, string beamIndexInSegment)
        {
            return studSplitInstance != null && studSplitInstance.GetOriginalSegmentUid() == originalStudSegmentUid && studSplitInstance.GetOriginalBeamNumberInOriginalSegment() == beamIndexInSegment;
        }
    }
}
