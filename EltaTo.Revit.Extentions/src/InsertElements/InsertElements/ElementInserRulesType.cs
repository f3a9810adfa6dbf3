/*
 * Enumerates element insertion rule types with explicit numbers. There is no zero member, so a
 * default value matches no rule.
 */
namespace EltaTo.Revit.Extentions.InsertElements.InsertElements
{
    public enum ElementInserRulesType
    {
        UnderWindows = 1,
        RoomLocationPoint = 2,
        /// <summary>
        /// Declared out of order at 18. Together the members still cover 1 to 23 without gaps.
        /// </summary>
        NYNYY_ElementsInWall = 18,
        Plintus = 3,
        Ceiling = 4,
        NearDoors = 5,
        UnderWindowsFace = 6,
        AreaPlan = 7,
        LocationPointWithRelatedParameters = 8,
        FaceLocationCurveIntersection = 9,
        LocationPointBottom = 10,
        LocationPointTop = 11,
        ColumnConnection = 12,
        Lintel = 13,
        LocationLineBottom = 14,
        LocationLineTop = 15,
        UnderWindowsPower = 16,
        NearDoorsFace = 17,
        LocationLine = 19,
        LocationLineVertical = 20,
        SplitMEPcurves = 21,
        UnderWindowsPower1 = 22,
        UnderWindowsPower3 = 23
    }
}
