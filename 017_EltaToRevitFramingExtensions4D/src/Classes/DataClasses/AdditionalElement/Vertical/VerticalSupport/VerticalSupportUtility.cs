namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport
{
    /// <summary>
    /// Finds where the position of an additional vertical support stud is measured from.
    /// </summary>
    public class VerticalSupportUtility
    {
    }
}
