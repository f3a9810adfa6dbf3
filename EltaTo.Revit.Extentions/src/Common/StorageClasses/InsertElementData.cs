using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Common.StorageClasses
{
    /// <summary>
    /// What an insert (a sleeve or an opening) is read as: its shape, its two sizes, the ends of
    /// its axis and the category of the element it was read from.
    /// </summary>
    public class InsertElementData
    {
        public Element CreatedFrom { get; set; }

        public Shape Shape { get; set; }

        public BuiltInCategory Category { get; set; }

        /// <summary>Diameter, or the first side of a rectangle.</summary>
        public double Dimention0 { get; set; }

        /// <summary>The second side of a rectangle.</summary>
        public double Dimention1 { get; set; }

        public PointsPair LocationPoints { get; set; }
    }
}
