using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.Models
{
    /// <summary>
    /// A roof edge beam and the member placed for it.
    /// </summary>
    public class RoofBeamMInserted
    {
        public RoofBeamMInserted(RoofBeamM beamInfo, Element beam)
        {
            BeamInfo = beamInfo;
            Beam = beam;
        }

        public RoofBeamM BeamInfo { get; }

        public Element Beam { get; }
    }
}
