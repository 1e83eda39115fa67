using System.Diagnostics;

namespace Common.WinInterop.Helpers
{
    public static class ProcessHelper
    {
        /// <summary>
        /// Starts the process; false instead of a throw when it can't be started.
        /// </summary>
        public static bool SafeStartProcess(Process process)
        {
            try
            {
                return process.Start();
            }
            catch
            {
                return false;
            }
        }
    }
}
