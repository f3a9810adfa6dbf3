namespace EltaTo.Repository.Configuration.Interfaces
{
    /// <summary>
    /// A configuration that is shown and chosen by its name.
    /// </summary>
    public interface IConfigurationName
    {
    }
}
