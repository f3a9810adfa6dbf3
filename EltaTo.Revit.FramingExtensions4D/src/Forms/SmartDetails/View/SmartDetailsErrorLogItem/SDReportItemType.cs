namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLogItem;

/// <summary>
/// Kind of line in the smart details report.
/// </summary>
public enum SDReportItemType
{
    SuccessfulyInserted,
    SomeDetailsNotInserted,
    MassCalculatingError,
    Error
}
