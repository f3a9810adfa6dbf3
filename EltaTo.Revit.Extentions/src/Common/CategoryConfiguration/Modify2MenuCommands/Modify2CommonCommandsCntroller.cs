namespace EltaTo.Revit.Extentions.Common.CategoryConfiguration.Modify2MenuCommands
{
    /// <summary>
    /// Context menu commands of a category configuration grid; derived controllers add their own
    /// commands after the common ones.
    /// </summary>
    public class Modify2CommonCommandsCntroller
    {
        public virtual void InitalizeMenuCommands()
        {
        }
    }
}
