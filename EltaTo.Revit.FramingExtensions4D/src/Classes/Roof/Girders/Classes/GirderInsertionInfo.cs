/*
 * Storable snapshot of a girder insertion: referenced elements are kept as UniqueId strings and
 * the location curve in serializable form, so it can be written to and read from an element's
 * storage schema.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Enums;
using EltaTo.ElementUtils.StorageClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes
{
    public class GirderInsertionInfo
    {
        public string RoofGuid { get; set; }
        public string GirderSymbolGuid { get; set; }
        public PositionBy Position { get; set; }        
        public double VerticalDistanceFromTopRidge { get; set; }       
        public double HorizontalDistanceFromTopRidge { get; set; }
        public double VerticalDistanceFromLevel { get; set; }

        public double HorizontalDistanceFromElement { get; set; }

        public string ReferenceLevelGuid { get; set; }
        public string ReferenceElementGuid { get; set; }

        /// <summary>
        /// Read back through its Curve property when the insertion data is rebuilt.
        /// </summary>
        public SerializableCurveGeneral LC { get; set; }

        
    }
}
