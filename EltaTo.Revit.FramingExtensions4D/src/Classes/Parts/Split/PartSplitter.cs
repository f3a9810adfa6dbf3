using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ProgressBar;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.Split
{
    /// <summary>
    /// Splits the parts of framed hosts at the studs of their frames, and cuts a part that is
    /// itself framed by the members of its frame.
    /// </summary>
    public class PartSplitter
    {
        private readonly Document _doc;

        public PartSplitter(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Divides the parts made from each host by the studs of its frames, showing the caption
        /// as the status while it works.
        /// </summary>
        public void SplitParts(string caption, List<WallAndFrames> hosts)
        {
            if (Progress.IsShown && !string.IsNullOrEmpty(caption))
            {
                Progress.SetStatus(caption);
            }

            foreach (WallAndFrames host in hosts ?? new List<WallAndFrames>())
            {
                var parts = PartUtils.GetAssociatedParts(_doc, host.FrameHost.ParentHost.Id, false, false)
                    .Where(x => _doc.GetElement(x) is Part part && !part.Excluded).ToList();
                var studs = host.Frames.SelectMany(x => x.GetAllFrameBeams(_doc, false, false))
                    .Where(BeamCreator.IsStudForFormulas).Select(x => x.Id).ToList();
                if (parts.Count > 0 && studs.Count > 0)
                {
                    PartUtils.DivideParts(_doc, parts, studs, new List<Curve>(), ElementId.InvalidElementId);
                }
            }
        }

        /// <summary>
        /// The members cut the part's solid where they pass through it.
        /// </summary>
        public static void CutPartWithBeams(Part part, List<FamilyInstance> beams)
        {
            foreach (FamilyInstance beam in beams ?? new List<FamilyInstance>())
            {
                SolidSolidCutUtils.AddCutBetweenSolids(part.Document, part, beam);
            }
        }
    }
}
