using System.IO;
using System.Reflection;

namespace EltaTo.Common
{
    public static class InstallationPath
    {
        /// <summary>
        /// The folder the add-ins are installed in: the one this library was loaded from.
        /// </summary>
        public static string GetInstallationPath()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }
    }
}
