namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement
{
    /// <summary>
    /// Moves dimensions to the same nearest element apart to its sides.
    /// </summary>
    public class SameNearestElementMoveToSidesManager
    {
    }
}
