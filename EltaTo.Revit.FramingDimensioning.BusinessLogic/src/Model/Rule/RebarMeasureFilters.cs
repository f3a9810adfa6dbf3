namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// The rebar styles a rule measures: standard bars, or stirrups and ties.
    /// </summary>
    public class RebarMeasureFilters
    {
        public bool StyleStandard { get; set; }

        public bool StyleStirrupTie { get; set; }
    }
}
