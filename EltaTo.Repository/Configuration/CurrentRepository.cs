namespace EltaTo.Repository.Configuration
{
    /// <summary>
    /// Pointer to the last used configuration of a repository folder.
    /// </summary>
    public class CurrentRepository
    {
        public string ConfigurationName { get; set; }
        public string GUID { get; set; }
    }
}
