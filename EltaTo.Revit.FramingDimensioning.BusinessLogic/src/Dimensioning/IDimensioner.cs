using Autodesk.Revit.DB;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Dimensioning
{
    /// <summary>
    /// Creates the dimension of a measurement in a view, of its own dimension type when one is set.
    /// </summary>
    public interface IDimensioner
    {
        DimensionType DimensionType { get; set; }

        Dimension Create(View view, Measurement measurement);
    }
}
