using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using EltaTo.Utilities;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening
{
    /// <summary>
    /// Class contains connection for lengthen of top and bottom plates
    /// near the side cut out when the side cut creates cripple beam.
    /// Used for align crippleOnTop to to side cut out.
    /// </summary>
    public class LengthenPlatesNearSideCutOpening
    {
        public LengthenPlateNearSideCutOpening Start { get; set; } = new LengthenPlateNearSideCutOpening();

        public LengthenPlateNearSideCutOpening End { get; set; } = new LengthenPlateNearSideCutOpening();

        public bool HasConnection()
        {
            // A side counts as connected only when it is non-null and its distance is not zero, so
            // a default instance with zero distance means no lengthening.
            return (Start != null && !DoubleUtilities.IsZero(Start.LengthenDistance)) ||
                   (End != null && !DoubleUtilities.IsZero(End.LengthenDistance));
        }
    }

    public class LengthenPlateNearSideCutOpening
    {
        /// <summary>
        /// <see cref="Element"/> cripple finded near properly side cut; not stored with the frame.
        /// </summary>
        [XmlIgnore]
        public Element CrippleBeam { get; set; }
        /// <summary>
        /// Distance of needed lengthen.
        /// </summary>
        public double LengthenDistance { get; set; }

        public LengthenPlateNearSideCutOpening()
        {

        }

        /// <summary>
        /// Stores the distance and the cripple as given; neither is checked here.
        /// </summary>
        public LengthenPlateNearSideCutOpening(double lengthenDistance, Element crippleBeam)
        {
            LengthenDistance = lengthenDistance;
            CrippleBeam = crippleBeam;
        }
    }
}
