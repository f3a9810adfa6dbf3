namespace EltaTo.Revit.FramingExtensions4D.FramingJoins.Configuration
{
    /// <summary>
    /// The placement letters of a join setup code, which set how far a member stands from the
    /// join's origin (E external, C center, S sided, SD sided at a distance, SA across, B
    /// blocking, ...); NONE where the letters name no placement.
    /// </summary>
    public enum ConfigType
    {
        NONE,
        E,
        EL,
        ER,
        ELR,
        EC,
        ELC,
        ERC,
        C,
        S,
        SD,
        SDR,
        SDB,
        SDD,
        SDDD,
        SA,
        SAB,
        AT,
        B,
        STB
    }
}
