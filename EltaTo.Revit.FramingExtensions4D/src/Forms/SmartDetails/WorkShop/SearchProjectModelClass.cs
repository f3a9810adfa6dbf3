namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// Class of model elements a hanger rule searches. Undefined marks settings saved before the
    /// choice existed.
    /// </summary>
    public enum SearchProjectModelClass
    {
        Undefined,
        StructuralElements,
        HostElements,
        AllModelElements
    }
}
