namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common
{
    /// <summary>
    /// What the position of an additional element is measured from: the frame's start or end, the
    /// selected stud, the selected external or internal stud, or the inserted point (see
    /// MeasureDirectionUtils).
    /// </summary>
    public enum MeasureDirection
    {
        FromStart,
        FromEnd,
        FromSelected,
        FromSelectedExternal,
        FromSelectedInternal,
        FromInsertedPoint
    }
}
