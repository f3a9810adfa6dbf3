namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common
{
    /// <summary>
    /// Join settings kept in tabs (one a set of wall types), to which the window's buttons add a
    /// tab after the selected one or remove the selected one.
    /// </summary>
    public interface IJoinManagerAddRemove
    {
        void AddClicked(int selectedTabIndex);

        void RemoveClicked(int selectedTabIndex);
    }
}
