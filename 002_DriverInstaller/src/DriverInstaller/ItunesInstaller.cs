/*
 * Runs a download-then-install flow for an installer cached as iTunesSetup.exe. PrepareDownload
 * either reuses a cached installer or starts a FileDownloader, and when the download completes,
 * work passes to DriverPackageInstaller. Both components share one InstallContext, which the
 * constructor fills with the cache paths and an error holder. The events of both components are
 * re-raised as this class's own events. A state field tracks Idle, Downloading, Installing and
 * Finished, so callers can poll IsInProgress or cancel a running download.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace DriverInstaller {
    public sealed class ItunesInstaller : ComponentBase {

        /// <summary>
        /// Shared by the downloader and the package installer, so the paths set in the constructor
        /// reach both.
        /// </summary>
        private readonly InstallContext context;
        private readonly FileDownloader downloader;
        private readonly DriverPackageInstaller packageInstaller;
        /// <summary>
        /// Guards state between public callers and the event handlers that move the run forward.
        /// </summary>
        private readonly ReaderWriterLockSlim stateLock = new ReaderWriterLockSlim();
        private DriverState state;

        public ItunesInstaller(string productName, string companyName = "Dratedex") {
            // With a null or empty product name nothing is built, which leaves context, downloader
            // and packageInstaller null.
            if (!string.IsNullOrEmpty(productName)) {

                context = new InstallContext() {
                    ErrorsHolder = new ErrorMessages(),
                    CompanyName = companyName,
                    ProductName = productName
                };

                downloader = new FileDownloader(context);
                // Handlers are attached before any download or install can start, so no event from
                // either component is missed.
                downloader.ProgressChanged += OnDownloadProgress;
                downloader.ErrorOccurred += OnErrorOccurred;
                downloader.Completed += OnDownloadCompleted;

                packageInstaller = new DriverPackageInstaller(context);
                packageInstaller.ErrorOccurred += OnErrorOccurred;
                packageInstaller.FileCompleted += OnFileCompleted;
                packageInstaller.FileStarted += OnFileStarted;
                packageInstaller.ExtractionCompleted += OnExtractionCompleted;
                packageInstaller.ExtractionStarting += OnExtractionStarting;
                packageInstaller.InstallationCompleted += OnInstallationCompleted;

                // The paths are set before the cache folder is created, so a failure to create it
                // leaves no null path: the cache is then seen empty and the download reports it.
                try {
                    // The cache folder is shared by all users, e.g.
                    // CommonApplicationData\Dratedex\<product>\DriversCache.
                    context.DriversInstallCacheDir = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        Path.Combine(
                            Path.Combine(
                                context.CompanyName,
                                context.ProductName
                            ),
                            "DriversCache"
                        )
                    );

                    // LoadedDriverName is the path PrepareDownload checks to decide whether the
                    // download can be skipped.
                    context.TempDriverName = Path.Combine(context.DriversInstallCacheDir, "DriverTemp");
                    context.LoadedDriverName = Path.Combine(context.DriversInstallCacheDir, "iTunesSetup.exe");

                    if (!Directory.Exists(context.DriversInstallCacheDir)) {
                        Directory.CreateDirectory(context.DriversInstallCacheDir);
                    }
                } catch (Exception) {}

            }
        }

        #region Properties
        public bool IsWindows8OrNewer { get { return context.IsWindows8OrNewer; } }
        #endregion

        public bool IsInProgress() {
            // Downloading and Installing count as in progress, while Idle, Finished and any other
            // value do not. The release below checks IsWriteLockHeld because this one-second try
            // can time out without taking the lock.
            stateLock.TryEnterWriteLock(1000);
            try {
                switch (state) {
                    case DriverState.Idle: {
                        return false;
                    }
                    case DriverState.Downloading: {
                        return true;
                    }
                    case DriverState.Installing: {
                        return true;
                    }
                    case DriverState.Finished: {
                        return false;
                    }
                    default: {
                        return false;
                    }
                }
            } finally {
                if (stateLock.IsWriteLockHeld) {
                    stateLock.ExitWriteLock();
                }
            }
        }

        public void CancelInstallation() {
            stateLock.TryEnterWriteLock(1000);
            try {
                // Only a running download can be stopped. In Installing the call does nothing, and
                // the state is not changed here in any case.
                switch (state) {
                    case DriverState.Idle: {
                        break;
                    }
                    case DriverState.Downloading: {
                        downloader.StopDownload();
                        break;
                    }
                    case DriverState.Installing: {
                        break;
                    }
                    case DriverState.Finished: {
                        break;
                    }
                }
            } finally {
                if (stateLock.IsWriteLockHeld) {
                    stateLock.ExitWriteLock();
                }
            }
        }

        private void SetState(DriverState newState) {
            // Waits without a timeout, unlike the one-second tries in IsInProgress and
            // CancelInstallation.
            stateLock.EnterWriteLock();
            try {
                state = newState;
            } finally {
                if (stateLock.IsWriteLockHeld) {
                    stateLock.ExitWriteLock();
                }
            }
        }

        public void PrepareDownload(Uri downloadUri) {
            #region Clean-up
            downloader.DownloadUri = downloadUri;

            // The cache is cleared only when it holds more than one file. For example, two files
            // are deleted, but a lone file such as a previously downloaded installer is kept for
            // reuse below.
            if (Directory.Exists(context.DriversInstallCacheDir) && new DirectoryInfo(context.DriversInstallCacheDir).GetFiles().Length > 1) {
                downloader.ClearCacheDirectory();
            }
            #endregion

            // A cached installer skips the download entirely, so DownloadProcessCompleted is not
            // raised on this path.
            if (File.Exists(context.LoadedDriverName)) {
                SetState(DriverState.Installing);
                packageInstaller.InstallSupportPackages();
                return;
            }

            // With an invalid URI nothing starts and the state stays as it was.
            if (downloader.IsUriValid()) {
                SetState(DriverState.Downloading);
                downloader.Download();
            }
        }

        private void OnDownloadCompleted(object sender, EventArgs e) {
            // The state becomes Installing and subscribers hear of the finished download before
            // the package install begins.
            SetState(DriverState.Installing);
            Action<bool> handler = DownloadProcessCompleted;
            if (handler != null)
                handler(true);
            packageInstaller.InstallSupportPackages();
        }

        private void OnErrorOccurred(
            List<ErrorMessage> errors,
            Exception exception,
            bool showSendReport,
            bool showTryAgain
        ) {
            // An error from either component ends the run, so IsInProgress already reports false
            // by the time subscribers see the error.
            state = DriverState.Finished;

            RaiseError(errors, exception, showSendReport, showTryAgain);
        }

        #region Events ErrorOccurred
        /// <summary>
        /// Errors from the downloader or package installer.
        /// </summary>
        public event Action<List<ErrorMessage>, Exception, bool, bool> ErrorOccurred;

        private void RaiseError(List<ErrorMessage> errors, Exception exception, bool showSendReport, bool showTryAgain) {
            Action<List<ErrorMessage>, Exception, bool, bool> handler = ErrorOccurred;
            if (handler != null)
                handler(errors, exception, showSendReport, showTryAgain);
        }

        #endregion

        #region Events Progress
        /// <summary>
        /// Received and total counts from the downloader, passed on unchanged.
        /// </summary>
        public event Action<ulong, ulong> Progress;

        private void OnDownloadProgress(ulong received, ulong total) {
            Action<ulong, ulong> handler = Progress;
            if (handler != null)
                handler(received, total);
        }

        #endregion

        #region Events Finished

        /// <summary>
        /// Raised only from OnDownloadCompleted, and always with true.
        /// </summary>
        public event Action<bool> DownloadProcessCompleted;

        #endregion

        #region Events MessageReceived
        public event Action<string> MessageReceived;

        /// <summary>
        /// A file-start message from the package installer surfaces as MessageReceived, and a
        /// file-completion message as InfoReceived below.
        /// </summary>
        private void OnFileStarted(string message) {
            Action<string> handler = MessageReceived;
            if (handler != null)
                handler(message);
        }

        #endregion

        #region Events InfoReceived
        public event Action<string> InfoReceived;

        private void OnFileCompleted(string message) {
            Action<string> handler = InfoReceived;
            if (handler != null)
                handler(message);
        }

        #endregion

        #region Events InstallationCompleted

        public event Action<bool> InstallationCompleted;

        /// <summary>
        /// Marks the run Finished before handlers run, so a handler calling IsInProgress gets false.
        /// </summary>
        private void OnInstallationCompleted(bool success) {
            SetState(DriverState.Finished);

            Action<bool> handler = InstallationCompleted;
            if (handler != null)
                handler(success);
        }
        #endregion

        #region Events ExtractionCompleted

        public event Action<bool> ExtractionCompleted;

        /// <summary>
        /// Passes the extraction result straight through, without changing the state.
        /// </summary>
        private void OnExtractionCompleted(bool success) {
            Action<bool> handler = ExtractionCompleted;
            if (handler != null)
                handler(success);
        }
        #endregion

        #region Events Started

        public event EventHandler Started;

        /// <summary>
        /// The start of extraction is re-raised as Started, with the package installer's own sender
        /// and arguments.
        /// </summary>
        private void OnExtractionStarting(object sender, EventArgs e) {
            EventHandler handler = Started;
            if (handler != null)
                handler(sender, e);
        }

        #endregion
    }

}
