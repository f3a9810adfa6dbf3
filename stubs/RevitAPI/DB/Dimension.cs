// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Dimension, a dimension.
namespace Autodesk.Revit.DB
{
    public class Dimension : Element
    {
        public Dimension(Document document)
            : base(document)
        {
        }

        public Curve Curve { get; set; }

        public ReferenceArray References { get; set; } = new ReferenceArray();

        public View View { get; set; }

        public DimensionType DimensionType
        {
            get => Document.GetElement(GetTypeId()) as DimensionType;
            set => TypeId = value?.Id ?? ElementId.InvalidElementId;
        }

        /// <summary>
        /// Value here is the length of a bound Line curve and null for anything else, with
        /// References ignored; in Revit it is the measured value and is null only for a dimension
        /// with several segments.
        /// </summary>
        public double? Value => Curve is Line line && line.IsBound ? line.Length : (double?)null;
    }
}
