namespace EltaTo.ElementExtentions.StorageClasses.CNC.DataClasses;

/// <summary>
/// Machine operations a CNC member can carry.
/// </summary>
public enum CncCommand
{
    Notch,
}
