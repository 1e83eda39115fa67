using System;
using System.Collections.Generic;
using System.IO;

namespace DriverInstaller {
    /// <summary>
    /// Base of the setup steps: the shared context and the error event.
    /// </summary>
    internal abstract class DownloadTaskBase {
        protected readonly InstallContext context;

        protected DownloadTaskBase(InstallContext installContext) {
            context = installContext;
        }

        /// <summary>
        /// Errors, the exception, whether to show Send Report, whether to show Try Again.
        /// </summary>
        public event Action<List<ErrorMessage>, Exception, bool, bool> ErrorOccurred;

        protected void RaiseError(List<ErrorMessage> errors, Exception exception, bool showSendReport, bool showTryAgain) {
            Action<List<ErrorMessage>, Exception, bool, bool> handler = ErrorOccurred;
            if (handler != null)
                handler(errors, exception, showSendReport, showTryAgain);
        }

        /// <summary>
        /// Deletes the files in the cache folder; true when all of them went.
        /// </summary>
        public bool ClearCacheDirectory() {
            bool cleared = true;
            foreach (string file in Directory.GetFiles(context.DriversInstallCacheDir)) {
                try {
                    File.Delete(file);
                } catch (Exception) {
                    cleared = false;
                }
            }
            return cleared;
        }
    }
}
