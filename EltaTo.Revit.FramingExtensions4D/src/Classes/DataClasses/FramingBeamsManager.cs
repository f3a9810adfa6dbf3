using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The beam slots of a segment, one a member laid on it, in the order the members are
    /// placed.
    /// </summary>
    public class FramingBeamsManager
    {
        public FramingBeamsManager()
        {
        }

        public FramingBeamsManager(FramingBeam framingBeam)
        {
            FramingBeams.Add(framingBeam);
        }

        public List<FramingBeam> FramingBeams { get; set; } = new List<FramingBeam>();

        public void AddFramingBeam(FramingBeam framingBeam)
        {
            FramingBeams ??= new List<FramingBeam>();
            FramingBeams.Add(framingBeam);
        }

        /// <summary>
        /// Reserves a slot whose beam is placed later.
        /// </summary>
        public void AddEmptyFramingBeam(Document doc)
        {
            AddFramingBeam(new FramingBeam(null, string.Empty));
        }

        /// <summary>
        /// The slot holding the beam, whole or as one of its split pieces, or null.
        /// </summary>
        public FramingBeam Find(string beamUid)
        {
            if (string.IsNullOrEmpty(beamUid) || FramingBeams == null)
            {
                return null;
            }

            return FramingBeams.FirstOrDefault(x => x != null &&
                (x.BeamUID == beamUid || (x.SplittedBeams?.Any(y => y?.BeamUID == beamUid) ?? false)));
        }

        public bool IsBeamPresent(string beamUid)
        {
            return Find(beamUid) != null;
        }
    }
}
