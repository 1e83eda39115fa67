/*
 * Resolves paths relative to the folder of the executing assembly, which is computed once when the
 * class is first used.
 */
using System.IO;
using System.Reflection;

namespace DriverInstaller {
    public sealed class ProcessLocator {

        static ProcessLocator() {
            InstallDirectoryPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        #region InstallDirectoryPath
        private static string installDirectoryPath;
        public static string InstallDirectoryPath { get { return installDirectoryPath; } private set { installDirectoryPath = value; } }
        #endregion

        /// <summary>
        /// For example, "tools/setup.exe" becomes the assembly folder plus tools/setup.exe, while a
        /// rooted path is returned as given.
        /// </summary>
        public static string ResolveInstallPath(string relativePath) => Path.Combine(InstallDirectoryPath, relativePath);

    }
}
