namespace EltaTo.Revit.SmartTags;

/// <summary>
/// Where the repositories of the tagging configurations are kept: the BIM/CAD library of the
/// running component.
/// </summary>
public static class ConfigurationPaths
{
    public static string RepositoryBimCadLibrary { get; private set; } = AppDomainUtils.ConfigAppDomain.GetComponentLibaryPath();

    /// <summary>
    /// Takes the library path of the running component anew, for the repositories read after it.
    /// </summary>
    public static void SetRepositoryBimCadLibraryPath()
    {
        RepositoryBimCadLibrary = AppDomainUtils.ConfigAppDomain.GetComponentLibaryPath();
    }
}
