using System;

namespace Common.WinInterop.Helpers
{
    public enum Platform
    {
        X86,
        X64
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The bitness of the operating system, not of this process.
        /// </summary>
        public static Platform OsPlatform
        {
            get { return Environment.Is64BitOperatingSystem ? Platform.X64 : Platform.X86; }
        }
    }
}
