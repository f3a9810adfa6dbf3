namespace EltaTo.ElementExtentions.StorageClasses.CNC.DataClasses;

/// <summary>
/// How a command is written for the machine: its code and the length along the member that one
/// command covers, centred on its position (internal units).
/// </summary>
public class CncCommandInfo
{
    public CncCommandInfo(CncCommand command, string commandCode, double commandLength)
    {
        Command = command;
        CommandCode = commandCode;
        CommandLength = commandLength;
    }

    public CncCommand Command { get; }

    public string CommandCode { get; }

    public double CommandLength { get; }
}
