namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud
{
    /// <summary>
    /// Rebuilds the studs of an additional vertical group after the wall or the group's settings change, and removes a group whose studs were deleted.
    /// </summary>
    public class AdditionalStudUpdater
    {
    }
}
