/*
 * Members have no explicit values, so each takes its declaration position as its number: ArcCut is
 * 0, and SlotByStructuralFramingDetail, the twenty-third, is 22.
 */
namespace EltaTo.GeometryAnalyzer.Enums
{
    /// <summary>
    /// Kind of a cut or machining operation found on a beam.
    /// </summary>
    public enum CutType
    {
        ArcCut,
        BlockHouseHalfLapBTL,
        BlockHouseHalfLapBTLByDetail,
        BraceShoulder,
        DovetailMortise,
        DovetailMortiseTenon,
        DovetailRectangleMortise,
        DovetailRectangleTenon,
        DovetailTenon,
        DrillByDetail,
        HousingByDetail,
        LapByDetail,
        LongitudinalRipCut,
        MortiseShoulder,
        NailingLine,
        Parametrized,
        PositionLayoutMark,
        ProfileArchCotour,
        RoundedTenon,
        RoundedTenonMortise,
        ShoulderLapByDetail,
        SimpleScarf,
        /// <summary>
        /// Inserting a member before this one shifts the number of every member after it.
        /// </summary>
        SlotByStructuralFramingDetail
    }
}
