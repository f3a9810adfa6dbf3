using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External
{
    /// <summary>
    /// The frame elements copied onto a frame (or added to it from outside), each kept on a
    /// segment of its own with the kind of member it was made from; saved with the frame.
    /// </summary>
    public class CopiedFrameElementsRepository
    {
        public List<CopiedFrameElement> Elements { get; set; } = new List<CopiedFrameElement>();

        /// <summary>
        /// Keeps the element (once) on a new segment along its location line.
        /// </summary>
        public void Add(Element element, StudType studType)
        {
            Remove(element);
            var segment = new VerticalFrameSegment((element.Location as LocationCurve)?.Curve);
            segment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(element));
            Elements.Add(new CopiedFrameElement { StudType = studType, Segment = segment });
        }

        public void Remove(Element element)
        {
            if (element != null)
            {
                Elements.RemoveAll(x => x == null || x.Holds(element.UniqueId));
            }
        }

        /// <summary>
        /// The segment that holds the beam of this unique id; null when none does.
        /// </summary>
        public VerticalFrameSegment Find(string beamUid)
        {
            return Elements.FirstOrDefault(x => x != null && x.Holds(beamUid))?.Segment;
        }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return Elements.Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        public List<FamilyInstance> GetAllBeams(Document doc, List<StudType> studTypes)
        {
            return Elements.Where(x => x != null && studTypes.Contains(x.StudType)).SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        /// <summary>
        /// Marks each element as a member of its kind.
        /// </summary>
        public void SetFramingMark(FrameMarker marker)
        {
            foreach (var element in Elements.Where(x => x != null))
            {
                marker.SetFramingMark(element, element.StudType);
            }
        }
    }
}
