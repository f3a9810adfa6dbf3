using EltaTo.Common.Model;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Config;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// The stored rule for dimensioning single elements. A new rule carries the default name under
    /// which it is stored.
    /// </summary>
    public class ElementMeasureRule : IConfiguration
    {
        public string Name { get; set; } = "ElementMeasureRule";

        public DisplayModel DimensionType { get; set; } = new DisplayModel();

        public CutsSettings CutsSettings { get; set; }

    }
}
