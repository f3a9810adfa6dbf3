/*
 * Exercises where settings files land under the roaming application data folder and how product
 * keys in the app-domain configuration steer that folder. The tests share that configuration, so
 * they sit in one xUnit collection, which runs them one at a time. Dispose clears every key they
 * set before the base class cleans up.
 */
using System;
using System.IO;
using EltaTo.Utilities.AppDomainUtils;
using Xunit;
using static EltaTo.Utilities.AppDomainUtils.ApplicationData;

namespace Program.Tests.Utilities
{
    public class StoredSettings
    {
        public string Value { get; set; }
    }

    [Collection(AppDomainSettingsCollection.Name)]
    public class ApplicationDataTests : UserFolders
    {
        public override void Dispose()
        {
            foreach (string key in new[] { "ApplicationData_ProductG51", "ApplicationData_SubProductG51", "ApplicationData_SubProductG51StaticFolder", "ApplicationData_SubProductG51_HACK" })
            {
                ConfigAppDomain.SetValue(key, null);
            }
            base.Dispose();
        }

        [Fact]
        public void SettingsWrittenToApplicationDataAreReadBack()
        {
            // The settings are written under "<settings>.xml" yet read back as "settings.xml", so
            // both names must reach the same file.
            ApplicationData.SerializeXml(new StoredSettings { Value = "42" }, "<settings>.xml");

            var read = (StoredSettings)ApplicationData.DeserializeXml(typeof(StoredSettings), "settings.xml");

            Assert.Equal("42", read.Value);
            Assert.StartsWith(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), product, "Sub"), GetFilePath("settings.xml"));
            // A missing file gives null rather than an exception.
            Assert.Null(ApplicationData.DeserializeXml(typeof(StoredSettings), "missing.xml"));
        }

        [Fact]
        public void ExistingFileIsKeptDeletedOrGivenTheNextFreeIndex()
        {
            string path = GetFileName("a.xml", FileExistsAction.None);
            File.WriteAllText(path, "old");

            Assert.Equal(path, GetFileName("a.xml", FileExistsAction.None));
            Assert.True(File.Exists(path));
            // Trace: a.xml exists, so AddIndex offers a1.xml, and once a1.xml is written the next
            // call offers a2.xml.
            string indexed = GetFileName("a.xml", FileExistsAction.AddIndex);
            Assert.Equal("a1.xml", Path.GetFileName(indexed));
            File.WriteAllText(indexed, "");
            Assert.Equal("a2.xml", Path.GetFileName(GetFileName("a.xml", FileExistsAction.AddIndex)));
            // DeleteOrAddIndex hands back the original path after removing the file there.
            Assert.Equal(path, GetFileName("a.xml", FileExistsAction.DeleteOrAddIndex));
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void CltProductsUseTheStaticFolderAndTheOverrideWinsOverBoth()
        {
            ConfigAppDomain.SetValue("ApplicationData_SubProductG51", "CLT");
            ConfigAppDomain.SetValue("ApplicationData_SubProductG51StaticFolder", "Static");
            Assert.Contains(Path.Combine(product, "Static"), GetFileName("b.xml", FileExistsAction.None));

            // The override key beats the static folder even while the CLT subproduct is still set.
            ConfigAppDomain.SetValue("ApplicationData_SubProductG51_HACK", "Override");
            Assert.Contains(Path.Combine(product, "Override"), GetFileName("b.xml", FileExistsAction.None));
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), product, "Override"), GetApplicationDataAndToolFolder());
        }
    }
}
