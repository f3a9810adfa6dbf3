/*
 * Lists numbering modes with implicit values from zero, so reordering them changes their numbers.
 */
namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    public enum SMNumberingType
    {
        Standard, StructuralSubnumbering, StructuralMarking, StructuralSubnumberingAndMarking, WallSubnumberingAndMarking
    }
}
