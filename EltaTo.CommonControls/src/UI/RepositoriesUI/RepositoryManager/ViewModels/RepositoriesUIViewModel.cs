namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    /// <summary>
    /// The repository manager: the names its new folders and files are given, and whether the
    /// manager is open (a window opened from it marks it so again when it closes).
    /// </summary>
    public class RepositoriesUIViewModel
    {
        public static string NewFolderName => Localization.GetString("globalCaptionNewFolder", "New Folder");

        public static string NewFileName => Localization.GetString("globalCaptionNewFile", "New File");

        public bool RepositoryManagerIsAlive { get; set; }
    }
}
