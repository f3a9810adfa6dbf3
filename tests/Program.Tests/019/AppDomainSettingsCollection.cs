using Xunit;

namespace Program.Tests._019
{
    /// <summary>
    /// Tests that write the process-wide AppDomain settings run one after another.
    /// </summary>
    [CollectionDefinition(Name)]
    public class AppDomainSettingsCollection
    {
        public const string Name = "AppDomain settings";
    }
}
