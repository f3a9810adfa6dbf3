using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    public partial class VerticalFreeNoggingsFromHorSplitter
    {
        /// <summary>
        /// The pieces of the studs of the profile that the horizontals split, each with its line
        /// and member. In the profile each split stud's curve is replaced by the curves of its
        /// pieces, so that the noggings laid from them stop at the pieces.
        /// </summary>
        public List<ElementToSplitInfo> GetSplitedStudsLines(ref CalculatedOuterProfile calculated)
        {
            var result = new List<ElementToSplitInfo>();
            if (calculated == null)
            {
                return result;
            }

            foreach (CurveAndVerticalSegment vertical in calculated.VerticalAndOpenings.ToList())
            {
                var members = vertical?.Seg?.ProfileCurve?.FramingBeamsMngr?.FramingBeams;
                var pieces = members?.Where(x => x != null && x.HasSplits()).SelectMany(x => x.SplittedBeams).Where(x => x?.LocationCurve != null).ToList();
                if (pieces == null || !pieces.Any())
                {
                    continue;
                }

                Document doc = vertical.ElementUsedToGenerateCurve?.Document;
                calculated.VerticalAndOpenings.Remove(vertical);
                foreach (FramingBeam piece in pieces)
                {
                    Line line = piece.LocationCurve.GetLine();
                    if (line == null)
                    {
                        continue;
                    }

                    var beam = doc?.GetElement(piece.BeamUID ?? string.Empty) as FamilyInstance;
                    result.Add(new ElementToSplitInfo(line, vertical.Seg.UID, beam, 0, StudType.VerticalStud));
                    calculated.VerticalAndOpenings.Add(new CurveAndVerticalSegment(line, vertical.Seg, vertical, beam, vertical.OpeningUid, vertical.JoinedOpeningUid));
                }
            }

            return result;
        }
    }
}
