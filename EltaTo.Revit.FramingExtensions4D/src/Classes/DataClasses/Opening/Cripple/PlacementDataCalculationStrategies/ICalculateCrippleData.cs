namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies
{
    /// <summary>
    /// A way of placing cripple studs on a zone of a given length (see
    /// CriplePlacemendDataCalculationStrategyFactory).
    /// </summary>
    public interface ICalculateCrippleData
    {
        CripplePlacementData CalculateTopCrippleData(double length);
    }
}
