namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    /// <summary>
    /// Category of the family types a rule inserts as its details.
    /// </summary>
    public enum SelectCategory
    {
        Undefined,
        allcategories,
        StructuralFraming,
        StructuralConnections,
        GenericModels,
        FeetOrFacilities,
        FabricationDuctwork,
        DuctFittings,
        PipeFittings
    }
}
