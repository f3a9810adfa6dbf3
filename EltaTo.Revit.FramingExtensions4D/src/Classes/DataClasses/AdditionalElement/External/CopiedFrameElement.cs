using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External
{
    /// <summary>
    /// A frame element copied onto a frame or added to it from outside: the segment that holds
    /// its beam, and the kind of member it was made from.
    /// </summary>
    public class CopiedFrameElement : IBeamProvider<FamilyInstance>
    {
        public StudType StudType { get; set; }

        public VerticalFrameSegment Segment { get; set; }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return Segment?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        public bool Holds(string beamUid)
        {
            return Segment?.ProfileCurve?.FramingBeamsMngr?.IsBeamPresent(beamUid) == true;
        }
    }
}
