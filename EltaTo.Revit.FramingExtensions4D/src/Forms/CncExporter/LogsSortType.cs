namespace EltaTo.Revit.FramingExtensions4D.Forms.CncExporter;

/// <summary>
/// The order the exported logs are listed in: half logs, top logs, logs with opening cuts, logs
/// with angle cuts, then sticking logs, each group ascending.
/// </summary>
public enum LogsSortType
{
    AscHaflLogsAscTopLogsAscOpeningCutsAscLogsAngleCutAscStickingLogs
}
