/*
 * Registry reads that swallow any exception and hand back null or the caller's default, so one
 * unreadable key does not stop a scan. Callers must check for null.
 */
using Microsoft.Win32;

namespace Common.WinInterop.Helpers
{
    /// <summary>
    /// Registry reads that answer null or the default instead of throwing.
    /// </summary>
    public static class RegistryHelper
    {
        public static RegistryKey SafeOpenSubKey(RegistryKey key, string name, bool writable)
        {
            try
            {
                return key.OpenSubKey(name, writable);
            }
            catch
            {
                // Covers any failure from OpenSubKey, such as denied access or a bad name. A null
                // key still throws before the try catches it.
                return null;
            }
        }

        public static object SafeGetValue(RegistryKey key, string name, object defaultValue, RegistryValueOptions options)
        {
            try
            {
                return key.GetValue(name, defaultValue, options);
            }
            catch
            {
                // Returns the caller's default instead of a partial value.
                return defaultValue;
            }
        }
    }
}
