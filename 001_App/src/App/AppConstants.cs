/*
 * Fixed names for the application's executables, web endpoints, registry key, product identifiers
 * and slugs, plus the three states a task can be in.
 */
namespace App
{
    public enum TaskState
    {
        Idle,
        Active,
        Completed
    }

    /// <summary>
    /// These are const, so their values are copied at compile time into each assembly that uses
    /// them; changing one means rebuilding those assemblies.
    /// </summary>
    public static class AppConstants
    {
        public const string CompanyName = "Dratedex";

        public const string ProductName = "WALTR2";

        public const string MainExecutableName = "WALTR2.exe";

        public const string CompatibilityManagerExecutable = "CompatibilityManager.exe";

        public const string ServiceExecutableName = "WALTR2Service.exe";

        public const string CrashReporterExecutable = "CrashReporter.exe";

        public const string AppManagerApiUrl = "https://api.vendor.example/v1/app-manager";

        public const string LicenseInAppUrl = "http://hook.vendor.example/license-inapp.php";

        public const string ProductDomain = "waltr2.win";

        public const string ProductIdentifier = "com.dratedex.waltr2.win";

        public const string RegistryKeyPath = @"SOFTWARE\Dratedex\WALTR2";

        public const string ProductSlug = "waltr2";

        public const string PlatformName = "win";

        public const string ShortCode = "W2W";
    }
}
