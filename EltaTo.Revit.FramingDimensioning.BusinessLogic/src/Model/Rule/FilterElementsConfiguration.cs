namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// Which elements a rule measures by their structural material. A field, so a combo box can set
    /// it by reference.
    /// </summary>
    public class FilterElementsConfiguration
    {
        /// <summary>
        /// The structural material type as a number; -1 measures elements of any material.
        /// </summary>
        public int FilterByStructuralMaterialType = -1;
    }
}
