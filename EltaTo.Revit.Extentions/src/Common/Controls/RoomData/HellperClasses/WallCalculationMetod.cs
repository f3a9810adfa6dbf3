/*
 * Lists wall calculation methods. There is no zero member, so a default value matches none of
 * them.
 */
namespace EltaTo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    public enum WallCalculationMetod
    {
        Room = 1,
        LessWall = 2,
        CeilingHeight = 3
    }
}
