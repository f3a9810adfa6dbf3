using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The members laid where a plate changes slope (a ridge), as a custom connection: their
    /// types, counts and on which side of the ridge each one stands.
    /// </summary>
    public class RidgeBlock
    {
        public CustomConnectionBase Block { get; set; } = new CustomConnectionBase();
    }
}
