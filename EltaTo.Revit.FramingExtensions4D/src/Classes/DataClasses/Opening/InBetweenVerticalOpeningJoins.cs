using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The joins between each two neighbouring openings of joined openings, from left to right.
    /// </summary>
    public class InBetweenVerticalOpeningJoins
    {
        public List<InBetweenVerticalOpeningJoin> InBetweens { get; set; } = new List<InBetweenVerticalOpeningJoin>();
    }
}
