namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// A sheet offered in a list, with the name of the configuration it was made by
    /// (AditionalData).
    /// </summary>
    public class ElementIdAndNameAndNumber : ElementIdAndName
    {
        public ElementIdAndNameAndNumber(Autodesk.Revit.DB.ElementId elementId, string name)
            : base(elementId, name)
        {
        }

        public string AditionalData { get; set; }
    }
}
