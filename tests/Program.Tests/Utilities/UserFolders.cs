using System;
using System.IO;
using EltaTo.Utilities.AppDomainUtils;

namespace Program.Tests.Utilities
{
    /// <summary>
    /// Tests whose jobs read and write the user's settings folders: the product takes a new name and, as under Mono the
    /// roaming application data folder follows XDG_CONFIG_HOME, that is kept in a temp folder. Afterwards both are deleted
    /// and the settings put back.
    /// </summary>
    public abstract class UserFolders : IDisposable
    {
        protected readonly string product = "ProgramTests" + Guid.NewGuid().ToString("N");
        protected readonly string appData = Path.Combine(Path.GetTempPath(), "ProgramTests" + Guid.NewGuid().ToString("N"));
        private readonly string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        protected UserFolders()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            ConfigAppDomain.SetValue("ApplicationData_ProductG51", product);
            ConfigAppDomain.SetValue("ApplicationData_SubProductG51", "Sub");
        }

        public virtual void Dispose()
        {
            ConfigAppDomain.SetValue("ApplicationData_ProductG51", null);
            ConfigAppDomain.SetValue("ApplicationData_SubProductG51", null);
            // The settings writer joins its folders with backslashes, which stay in the name here.
            foreach (string folder in new[] { appData, appData + "\\" + product, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), product) })
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
        }
    }
}
