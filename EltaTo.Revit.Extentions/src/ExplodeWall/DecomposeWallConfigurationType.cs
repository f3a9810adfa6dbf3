/*
 * Chooses where openings go when a wall is decomposed. Values are implicit from zero.
 */
namespace EltaTo.Revit.Extentions.ExplodeWall
{
    public enum DecomposeWallConfigurationType
    {
        PutOpeningsToStructuralLayer,//sets opening in structural layer of wall
        PutOpeningsToExternalLayer//just moves opening to external layer of wall
    }
}
