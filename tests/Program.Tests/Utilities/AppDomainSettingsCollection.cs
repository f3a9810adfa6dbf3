using Xunit;

namespace Program.Tests.Utilities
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
