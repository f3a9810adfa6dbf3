/*
 * Holds a gravity point's X, Y and Z values together with the GUID string of the inserted gravity
 * point.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class ElementGravityPoint
    {
        public string InsertedGravityPointGuid { get; set; }
        public double Xvalue { get; set; }
        public double Yvalue { get; set; }
        public double Zvalue { get; set; }
    }
}
