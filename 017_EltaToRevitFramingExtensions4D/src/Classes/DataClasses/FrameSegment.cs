using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A member line of a frame that is neither a stud nor a plate (an additional element laid
    /// where the user asked): its id, and the curve with the beams laid on it.
    /// </summary>
    public class FrameSegment
    {
        public FrameSegment()
        {
            UID = Guid.NewGuid().ToString();
            ProfileCurve = new ProfileCurve();
        }

        public FrameSegment(Curve curve) : this()
        {
            ProfileCurve.SetCurve(curve);
        }

        public string UID { get; set; }

        public ProfileCurve ProfileCurve { get; set; }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return ProfileCurve?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }
    }
}
