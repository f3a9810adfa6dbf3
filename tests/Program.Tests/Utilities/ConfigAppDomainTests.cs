/*
 * Checks the app-domain configuration store: values set are read back, unset or blank keys fall
 * back, and product checks compare strings exactly. The store is shared with ApplicationDataTests
 * through one collection, and each test clears the keys it touched in a finally block.
 */
using EltaTo.Utilities.AppDomainUtils;
using Xunit;

namespace Program.Tests.Utilities
{
    [Collection(AppDomainSettingsCollection.Name)]
    public class ConfigAppDomainTests
    {
        [Fact]
        public void ValueSetIsReadBackAndUnsetKeysGiveTheirDefaults()
        {
            ConfigAppDomain.SetComponentLibaryPath("Library");
            ConfigAppDomain.SetDesiredLanguage("  ");
            try
            {
                Assert.Equal("Library", ConfigAppDomain.GetComponentLibaryPath());
                // The language was set to blanks, yet the expected result is "en", not the "de"
                // passed in.
                Assert.Equal("en", ConfigAppDomain.GetDesiredLanguage("de"));
                Assert.Equal("fallback", ConfigAppDomain.GetValue("Program.Tests.NoSuchKey", "fallback"));
            }
            finally
            {
                ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsG51.LibraryPath", null);
                ConfigAppDomain.SetValue(ConfigAppDomain.DesiredLanguageDomainKey, null);
            }
        }

        [Fact]
        public void InitAppDomainStoresTheProductAndSubProductChecksMatchExactly()
        {
            try
            {
                ConfigAppDomain.InitAppDomain("en", "Product", "CLT", "http://help");
                Assert.Equal("http://help", ConfigAppDomain.GetHelpUrl());
                Assert.True(ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation());

                // Lower case "clt" no longer matches, so the comparison is case-sensitive.
                ConfigAppDomain.SetValue("ApplicationData_SubProductG51", "clt");
                Assert.False(ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation());

                // Smart documentation is read from its own key, so the check holds even with the
                // subproduct now "clt".
                ConfigAppDomain.SetValue("ApplicationData_SubProductG51CLT", "DOCUMENTATION");
                Assert.True(ConfigAppDomain.IsSmartDocumentation());
            }
            finally
            {
                // Every key the test or InitAppDomain may have written is reset to null.
                foreach (string key in new[] { "PelreLiaRevitBidExtentionsG51.LocalizationLanguage", "PelreLiaRevitBidExtentionsG51.HelpURL", "ApplicationData_ProductG51", "ApplicationData_SubProductG51", "ApplicationData_SubProductG51CLT", "PelreLiaRevitBidExtentionsG51.ActiveFunction" })
                {
                    ConfigAppDomain.SetValue(key, null);
                }
            }
        }
    }
}
