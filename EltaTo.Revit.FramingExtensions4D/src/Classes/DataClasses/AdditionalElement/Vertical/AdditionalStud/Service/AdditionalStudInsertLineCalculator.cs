namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud.Service
{
    /// <summary>
    /// Works out the line on which an additional vertical stud is put into the frame.
    /// </summary>
    public partial class AdditionalStudInsertLineCalculator
    {
    }
}
