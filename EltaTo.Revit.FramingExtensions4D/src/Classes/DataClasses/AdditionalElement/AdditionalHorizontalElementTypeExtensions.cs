/*
 * Adds a check for whether a horizontal additional element type is the one added as an external
 * element.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    #region Namespaces


    #endregion //Namespaces
    public static class AdditionalHorizontalElementTypeExtensions 
    {
        public static bool IsExternal(this AdditionalHorizontalElementType enu)
        {
            return enu == AdditionalHorizontalElementType.AddedAsExternalElement;
        }
    }
}
