namespace EltaTo.ElementExtentions.StorageClasses.CNC.DataClasses.Connections;

/// <summary>
/// Known types of connection.
/// </summary>
public enum CncConnectionType
{
    /// <summary>
    /// INVALID comes first, so it is value 0 and the default of any unset CncConnectionType.
    /// </summary>
    INVALID,

    //Beam to column
    SBE_PEL,
    SBE_PEN,
    STE_PEL,
    STE_PEN,

    //Beam to beam
    SBE_PML,
    SBE_PMN,
    STE_PML,
    STE_PMN,

    //steel
    SM_PSEL,
    SM_PSEN,
    SM_PEEL,
    SM_PEEN,
    SM_SSEL,
    SM_SSEN,
    SM_SEEL,
    SM_SEEN,
    SM_PML,
    SM_PMN,
    SM_SML,
    SM_SMN,

    //wood
    LOG_HCT,
    LOG_HCB,
    LOG_FCT,
    LOG_FCB,
    EESS,
    EEPP,

    //Element end to element end
    PE_PE,

    /// <summary>
    /// These follow PE_PE, so adding members above them shifts their integer values.
    /// </summary>
    LOG_CTS,
    LOG_CTE,

}
