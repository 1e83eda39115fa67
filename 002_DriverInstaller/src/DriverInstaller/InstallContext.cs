using System;

namespace DriverInstaller {
    /// <summary>
    /// What one setup run shares between the downloader and the package installer.
    /// </summary>
    public sealed class InstallContext {
        public ErrorMessages ErrorsHolder { get; set; }
        public string CompanyName { get; set; }
        public string ProductName { get; set; }
        public string DriversInstallCacheDir { get; set; }
        public string TempDriverName { get; set; }
        public string LoadedDriverName { get; set; }

        /// <summary>
        /// Windows 8 is Windows NT 6.2.
        /// </summary>
        public bool IsWindows8OrNewer {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(6, 2); }
        }

        /// <summary>
        /// Patterns of the MSI packages that 7za unpacks from the driver package, 32- and 64-bit.
        /// </summary>
        public string[] ApplicationSupportNames { get; } = { @"[\\/]AppleApplicationSupport\.msi$", @"[\\/]AppleApplicationSupport64\.msi$" };
        public string[] MobileDeviceSupportNames { get; } = { @"[\\/]AppleMobileDeviceSupport\.msi$", @"[\\/]AppleMobileDeviceSupport64\.msi$" };
        public string[] BonjourSupportNames { get; } = { @"[\\/]Bonjour\.msi$", @"[\\/]Bonjour64\.msi$" };
    }
}
