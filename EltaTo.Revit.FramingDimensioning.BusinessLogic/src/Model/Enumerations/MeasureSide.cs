/*
 * Enumeration of the references a dimension line can take from an element. The members carry the
 * implicit values 0 to 22 in declared order, so inserting a member shifts the numbers of all the
 * members after it.
 */
namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// Which references of an element a dimension line measures.
    /// </summary>
    public enum MeasureSide
    {
        Left,
        Right,
        Top,
        Bottom,
        Center,
        LengthCenter,
        LocationLine,
        LeftEdge,
        RightEdge,
        TopEdge,
        BottomEdge,
        AllEdges,
        OpenFaceEdge,
        SolidFaceEdge,
        ModelLine,
        RefPlanes,
        Sdim,
        RebarCenterline,
        WallCoreCenterline,
        WallCoreFaceExterior,
        WallCoreFaceInterior,
        WallFinishFaceExterior,
        WallFinishFaceInterior
    }
}
