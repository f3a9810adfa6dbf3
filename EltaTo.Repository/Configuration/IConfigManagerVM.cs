namespace EltaTo.Repository.Configuration
{
    /// <summary>
    /// Manages the configurations a window edits: gives the view model of the current one and
    /// saves it as the default.
    /// </summary>
    public interface IConfigManagerVM<T>
    {
        T GetCurentConfigVM();
        bool SaveAndSetDefaultConfig();
    }
}
