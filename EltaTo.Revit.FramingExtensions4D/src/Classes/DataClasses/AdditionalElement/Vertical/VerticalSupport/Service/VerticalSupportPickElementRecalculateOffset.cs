namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport.Service
{
    /// <summary>
    /// Lets the user pick a frame member and gives the offset of a vertical support stud from it.
    /// </summary>
    public partial class VerticalSupportPickElementRecalculateOffset
    {
    }
}
