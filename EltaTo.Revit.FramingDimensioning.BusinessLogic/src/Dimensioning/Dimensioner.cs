using Autodesk.Revit.DB;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Dimensioning
{
    /// <summary>
    /// Creates the dimension of a measurement in a view. DimensionType, when set, wins over the
    /// type carried by the measurement.
    /// </summary>
    public class Dimensioner : IDimensioner
    {
        public DimensionType DimensionType { get; set; }

        /// <summary>
        /// A measurement with fewer than two references gives no dimension (null).
        /// </summary>
        public Dimension Create(View view, Measurement measurement)
        {
            if (measurement == null || measurement.References.Size < 2)
                return null;

            var type = DimensionType ?? measurement.DimensionType;
            var document = view.Document;
            return type != null
                ? document.Create.NewDimension(view, measurement.MeasureLine, measurement.References, type)
                : document.Create.NewDimension(view, measurement.MeasureLine, measurement.References);
        }
    }
}
