using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils.StorageClasses
{
    /// <summary>
    /// A curve kept with information stored on an element (see SerializableCurveFactory).
    /// </summary>
    public class SerializableCurveGeneral
    {
        public List<double> SerializableCurve { get; set; } = new List<double>();

        [XmlIgnore]
        public Curve Curve => SerializableCurveFactory.ToCurve(SerializableCurve);
    }
}
