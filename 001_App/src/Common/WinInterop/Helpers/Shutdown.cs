/*
 * Starts shutdown.exe without a shell or console window to restart Windows with no delay.
 */
using System.Diagnostics;

namespace Common.WinInterop.Helpers
{
    public static class Shutdown
    {
        /// <summary>
        /// Restarts Windows at once.
        /// </summary>
        public static void Restart()
        {
            Process.Start(new ProcessStartInfo("shutdown.exe", "/r /t 0") { CreateNoWindow = true, UseShellExecute = false });
        }
    }
}
