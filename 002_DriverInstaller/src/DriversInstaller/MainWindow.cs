/*
 * Drives a WPF window that downloads, extracts and installs a helper package, and reports each
 * stage as it happens. The constructor starts the work on a thread-pool thread. That thread
 * creates the static installer, attaches handlers to its events and asks it to download from a
 * platform-specific address. The installer's events arrive off the UI thread, so each handler
 * passes its UI changes to the application dispatcher, often by filling a small private class
 * whose method is the dispatched action. A failure can show send-report and try-again buttons, and
 * try again reruns the same startup path, replacing the static installer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using App;
using Common.UI.Controls;
using Common.WinInterop.Helpers;
using DriverInstaller;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace DriversInstaller
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public sealed partial class MainWindow : AdvancedWindow
    {
        /// <summary>
        /// Holds the progress bar's foreground as the markup set it, read in the constructor after
        /// InitializeComponent; TryAgainBtn_OnClick restores it after ErrorState.ShowFailure has
        /// painted the bar red.
        /// </summary>
        private readonly Brush _progressBarDefaultBrush;
        /// <summary>
        /// Set from the exception passed to InstallationFail; SendReportBtn_OnClick only checks it
        /// for null.
        /// </summary>
        private Exception _innerException;

        #region Dependency properties

        /// <summary>
        /// The default title is read from Localizer.Current when this static field is initialised,
        /// and it stays until a handler assigns WndwTitle.
        /// </summary>
        public static readonly DependencyProperty WndwTitleProperty = DependencyProperty.Register("WndwTitle", typeof(String), typeof(FrameworkElement), new FrameworkPropertyMetadata(Localizer.Current.DiTitleName));
        /// <summary>
        /// Both buttons default to Collapsed, so they stay hidden until ErrorState.ShowFailure
        /// makes one or both visible.
        /// </summary>
        public static readonly DependencyProperty SendReportVisibilityProperty = DependencyProperty.Register("SendReportVisibility", typeof(Visibility), typeof(FrameworkElement), new FrameworkPropertyMetadata(Visibility.Collapsed));
        public static readonly DependencyProperty TryAgainVisibilityProperty = DependencyProperty.Register("TryAgainVisibility", typeof(Visibility), typeof(FrameworkElement), new FrameworkPropertyMetadata(Visibility.Collapsed));

        #endregion

        #region Public members

        public Visibility TryAgainVisibility
        {
            get { return (Visibility)GetValue(TryAgainVisibilityProperty); }
            set { this.SetValue(TryAgainVisibilityProperty, value); }
        }

        public Visibility SendReportVisibility
        {
            get { return (Visibility)GetValue(SendReportVisibilityProperty); }
            set { this.SetValue(SendReportVisibilityProperty, value); }
        }

        public String WndwTitle
        {
            get { return (String)GetValue(WndwTitleProperty); }
            set { SetValue(WndwTitleProperty, value); }
        }

        #endregion

        #region Static members

        /// <summary>
        /// Static so that WindowHandlers and the nested helper classes can reach it without a
        /// window reference. Each call to InitializeInstaller replaces it, so after a retry it
        /// points to a new instance with freshly attached handlers.
        /// </summary>
        public static ItunesInstaller ItunesInstallationManager { get; private set; }

        #endregion

        public MainWindow()
        {
            // Set before InitializeComponent so that bindings in the markup resolve against this
            // window's own properties.
            DataContext = this;
            InitializeComponent();
            Activate();
            _progressBarDefaultBrush = InstallProgress.Foreground;
            // Closing is wired before any work starts, so a close during the download already goes
            // through ConfirmClose. The work then runs on a thread-pool thread, so the constructor
            // returns without waiting for the download.
            Closing += WindowHandlers.Instance.ConfirmClose;
            // Loading process
            ThreadPool.QueueUserWorkItem(BeginWorkProc);
        }

        /// <summary>
        /// Localized texts for the markup; each getter reads Localizer.Current again on every
        /// access.
        /// </summary>
        public string DiBtnTryAgainText
        {
            get
            {
                return Localizer.Current.DiBtnTryAgain;
            }
        }

        public string DiBtnSendReport
        {
            get
            {
                return Localizer.Current.DiBtnSendReport;
            }
        }

        public string DiContentDefault
        {
            get
            {
                return Localizer.Current.DiContentDefault;
            }
        }

        /// <summary>
        /// Thread-pool entry point used both at startup and by TryAgainBtn_OnClick; the state
        /// argument is ignored.
        /// </summary>
        private void BeginWorkProc(object state)
        {
            InitItunesInstaller();
        }

        /// <summary>
        /// Order matters here. The installer must exist before its events are subscribed and before
        /// PrepareDownload, because both steps dereference the static property. The handlers are
        /// attached before the download is requested.
        /// </summary>
        private void InitItunesInstaller()
        {
            InitializeInstaller("WALTR2");
            InitializeInstallationManagerEvents();
            var link = "https://api.helper-updates.example/v1/app-manager/syc2/win/helper/itunes/";
            // Every platform other than X64 gets the suffix 32, and an X64 system gets 64.
            link += (SystemInfo.OsPlatform != Platform.X64) ? "32" : "64";
            StartHelperDownload(link);
            // Taskbar progress is touched only while IsWindows8OrNewer is true. Every
            // handler that changes the taskbar repeats this check.
            if (ItunesInstallationManager.IsWindows8OrNewer)
            {
                // Invoke blocks this pool thread until the UI thread has set the taskbar to
                // indeterminate.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                    new Action(WindowHandlers.Instance.SetTaskbarIndeterminate));
            }
        }

        /// <summary>
        /// Runs on the UI thread through a blocking Invoke. If the user agrees to restart,
        /// Shutdown.Restart is called and the return skips the launch. Otherwise the installed
        /// executable's path is resolved, that process is started and the application exits with
        /// code 0.
        /// </summary>
        private void OnInstallationCompleted(bool success)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
            {
                StatusText.Text = string.Format(Localizer.Current.DiContentInstalled, new object[0]);
                WndwTitle = Localizer.Current.DiTitleSuccessful;
                if (ItunesInstallationManager.IsWindows8OrNewer)
                {
                    TaskbarHelper.SetTaskbarProgressState(Application.Current.MainWindow, Taskbar.TaskbarState.Normal);
                }
                if (MessageBox.Show(Localizer.Current.DiRestartConfirmation, string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    Shutdown.Restart();
                    return;
                }
                var startInfo = new ProcessStartInfo { FileName = ProcessLocator.ResolveInstallPath("WALTR2.exe") };
                ProcessHelper.SafeStartProcess(new Process { StartInfo = startInfo });
                Application.Current.Shutdown(0);
            }));
        }

        private void InitializeInstallationManagerEvents()
        {
            // Started is the one handler that uses BeginInvoke, so the installer's thread does not
            // wait for this UI update. The status text is also copied into the title.
            ItunesInstallationManager.Started += delegate
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                                           new Action(delegate
                {
                    StatusText.Text = string.Format(Localizer.Current.DiTitleExtract, new object[0]);
                    WndwTitle = StatusText.Text;
                    InstallProgress.IsIndeterminate = true;
                    if (ItunesInstallationManager.IsWindows8OrNewer)
                    {
                        TaskbarHelper.SetTaskbarProgressState(Application.Current.MainWindow, Taskbar.TaskbarState.Normal);
                    }
                }));
            };
            ItunesInstallationManager.Progress += OnDownloadingProgressChanged;
            ItunesInstallationManager.DownloadProcessCompleted += OnDownloadProcessCompleted;
            // After extraction the taskbar shows Paused, while the window's bar goes back to
            // indeterminate.
            ItunesInstallationManager.ExtractionCompleted += delegate
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                                  new Action(delegate
                {
                    StatusText.Text = string.Format(Localizer.Current.DiContentExtractFinished, new object[0]);
                    WndwTitle = Localizer.Current.DiTitleExtract;
                    if (ItunesInstallationManager.IsWindows8OrNewer)
                    {
                        TaskbarHelper.SetTaskbarProgressState(Application.Current.MainWindow, Taskbar.TaskbarState.Paused);
                    }
                    InstallProgress.IsIndeterminate = true;
                }));
            };
            // The remaining events route to the methods below, and each of them builds its UI
            // update and dispatches it.
            ItunesInstallationManager.InstallationCompleted += OnInstallationCompleted;
            ItunesInstallationManager.ErrorOccurred += InstallationFail;
            ItunesInstallationManager.InfoReceived += OnPackageInstalled;
            ItunesInstallationManager.MessageReceived += OnInstallationMessageChange;
        }

        public void InitializeInstaller(string productName)
        {
            // Creates a new installer and replaces any earlier one in the static property; the new
            // one has no handlers until InitializeInstallationManagerEvents runs.
            ItunesInstallationManager = new ItunesInstaller(productName, "Dratedex");
        }

        public void StartHelperDownload(string downloadUri)
        {
            // The Uri constructor throws UriFormatException if the string is not a valid absolute
            // URI.
            ItunesInstallationManager.PrepareDownload(new Uri(downloadUri));
        }

        /// <summary>
        /// Exits with code 1, unlike the code 0 used after a successful install. When an exception
        /// was recorded, the Crash folder under the work directory is created first if it is
        /// missing.
        /// </summary>
        private void SendReportBtn_OnClick(object sender, RoutedEventArgs e)
        {
            if (_innerException != null)
            {
                var reportFolder = System.IO.Path.Combine(WorkDirectory.WorkDirectoryPath, "Crash");
                if (!Directory.Exists(reportFolder))
                    Directory.CreateDirectory(reportFolder);
            }
            Application.Current.Shutdown(1);
        }

        private void TryAgainBtn_OnClick(object sender, RoutedEventArgs e)
        {
            // The reset runs synchronously on the dispatcher before new work is queued, so the red
            // colors from ShowFailure are gone before new progress events arrive.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
            {
                TryAgainVisibility = Visibility.Collapsed;
                StatusText.Foreground = new SolidColorBrush(Colors.Black);
                InstallProgress.Foreground = _progressBarDefaultBrush;
            }));
            ThreadPool.QueueUserWorkItem(BeginWorkProc);
        }

        private void OnDownloadingProgressChanged(ulong current, ulong maximum)
        {
            // Example: current 52428800 and maximum 104857600 give 0.5 × 100 = 50 percent; the
            // cast to short truncates the double result.
            ProgressUpdate update = new ProgressUpdate();
            update.Owner = this;
            update.BytesReceived = current;
            update.TotalBytes = maximum;
            update.Percent = (short)((double)update.BytesReceived /
                                update.TotalBytes *
                                100.0);
            // The values are copied into a ProgressUpdate so the dispatched action carries them,
            // and Invoke waits until the UI has been updated.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(update.UpdateProgressUI));
        }

        private void OnDownloadProcessCompleted(bool success)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
            {
                StatusText.Text = string.Format(Localizer.Current.DiContentExtractStarted, new object[0]);
                InstallProgress.IsIndeterminate = true;
            }));
        }

        /// <summary>
        /// Only the exception is kept on the window; the messages and button flags travel to the UI
        /// thread inside an ErrorState.
        /// </summary>
        private void InstallationFail(List<ErrorMessage> msg, Exception err, bool showSendReportBtn, bool showTryAgainBtn)
        {
            ErrorState failure = new ErrorState();
            failure.Owner = this;
            failure.Errors = msg;
            failure.ShowSendReport = showSendReportBtn;
            failure.ShowTryAgain = showTryAgainBtn;
            _innerException = err;
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(failure.ShowFailure));
        }

        /// <summary>
        /// InfoReceived and MessageReceived both carry a string that a helper shows. SyncStatus
        /// appends the install-finished text and InstallStatus appends the install-started text.
        /// </summary>
        private void OnPackageInstalled(string fileName)
        {
            SyncStatus status = new SyncStatus();
            status.Owner = this;
            status.Message = fileName;
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(status.ShowSyncMessage));
        }

        private void OnInstallationMessageChange(string fileName)
        {
            InstallStatus status = new InstallStatus();
            status.Owner = this;
            status.Message = fileName;
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(status.ShowInstallMessage));
        }

        private sealed class WindowHandlers
        {
            /// <summary>
            /// Single shared instance whose methods serve as the Closing handler and as the taskbar
            /// action.
            /// </summary>
            public static readonly WindowHandlers Instance = new WindowHandlers();
            public WindowHandlers()
            {
            }
            internal void ConfirmClose(object sender, System.ComponentModel.CancelEventArgs e)
            {
                // The close goes ahead unchanged when no installer exists yet or none is in
                // progress. Otherwise, Yes cancels the installation and lets the window close, and
                // No sets e.Cancel to keep it open.
                if (MainWindow.ItunesInstallationManager != null && MainWindow.ItunesInstallationManager.IsInProgress())
                {
                    if (System.Windows.MessageBox.Show(Localizer.Current.DiCancelConfirmation, string.Empty, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                    {
                        MainWindow.ItunesInstallationManager.CancelInstallation();
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
            }
            internal void SetTaskbarIndeterminate()
            {
                TaskbarHelper.SetTaskbarProgressState(System.Windows.Application.Current.MainWindow, Taskbar.TaskbarState.Indeterminate);
            }
        }
        private sealed class ProgressUpdate
        {
            public System.UInt64 BytesReceived;
            public System.UInt64 TotalBytes;
            public System.Int16 Percent;
            public MainWindow Owner;
            public ProgressUpdate()
            {
            }
            internal void UpdateProgressUI()
            {
                // The first progress update takes the bar out of indeterminate mode, which
                // Started, OnDownloadProcessCompleted and ExtractionCompleted switch on.
                if (Owner.InstallProgress.IsIndeterminate)
                {
                    Owner.InstallProgress.IsIndeterminate = false;
                }
                // Sizes are whole megabytes by integer division, so 1572864 bytes shows as 1 MB.
                Owner.StatusText.Text = string.Format(string.Format("({0} MB of {1} MB) {2}", (BytesReceived / 1048576UL), (TotalBytes / 1048576UL), Localizer.Current.DiContentProgress));
                Owner.WndwTitle = string.Format(string.Format("{0}% {1}", Percent, Localizer.Current.DiTitleProgress));
                Owner.InstallProgress.Value = Percent;
                if (MainWindow.ItunesInstallationManager.IsWindows8OrNewer)
                {
                    TaskbarHelper.SetTaskbarProgress(System.Windows.Application.Current.MainWindow, Percent);
                }
            }
        }
        private sealed class ErrorState
        {
            public System.Collections.Generic.List<ErrorMessage> Errors;
            public System.Boolean ShowSendReport;
            public System.Boolean ShowTryAgain;
            public MainWindow Owner;
            public ErrorState()
            {
            }
            /// <summary>
            /// Only the first error's description and title are shown. A null or empty list falls
            /// back to the localized unknown-error texts.
            /// </summary>
            internal void ShowFailure()
            {
                Owner.StatusText.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                if (Errors != null)
                {
                    if (Errors.Count > 0)
                    {
                        Owner.StatusText.Text = string.Format(Errors[0].Discription);
                        Owner.WndwTitle = string.Format(Errors[0].Title, new object[0]);
                    }
                    else
                    {
                        Owner.StatusText.Text = Localizer.Current.DiContentUnknownError;
                        Owner.WndwTitle = Localizer.Current.DiTitleUnknownError;
                    }
                }
                else
                {
                    Owner.StatusText.Text = Localizer.Current.DiContentUnknownError;
                    Owner.WndwTitle = Localizer.Current.DiTitleUnknownError;
                }
                Owner.InstallProgress.IsIndeterminate = false;
                // Leaves the bar at a fixed value of 5, painted red, whatever progress had been
                // reached.
                Owner.InstallProgress.Value = 5;
                Owner.InstallProgress.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                // Each button's visibility follows the flags given to InstallationFail, so a later
                // failure can hide a button that an earlier one showed.
                Owner.SendReportVisibility = ShowSendReport ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                Owner.TryAgainVisibility = ShowTryAgain ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                if (MainWindow.ItunesInstallationManager.IsWindows8OrNewer)
                {
                    TaskbarHelper.SetTaskbarProgressState(System.Windows.Application.Current.MainWindow, Taskbar.TaskbarState.Error);
                }
            }
        }
        private sealed class SyncStatus
        {
            public string Message;
            public MainWindow Owner;
            public SyncStatus()
            {
            }
            internal void ShowSyncMessage()
            {
                // Any message containing that product name is replaced with the generic "Sync
                // driver" label. Other messages are shown as they are, followed by the
                // install-finished suffix.
                string text = Message.Contains("iTunes") ? "Sync driver" : Message;
                Owner.StatusText.Text = string.Format(text + Localizer.Current.DiContentMsiInstallFinished, new object[0]);
            }
        }
        private sealed class InstallStatus
        {
            public string Message;
            public MainWindow Owner;
            public InstallStatus()
            {
            }
            internal void ShowInstallMessage()
            {
                // Same product-name replacement as in SyncStatus.ShowSyncMessage, but followed by
                // the install-started suffix.
                string text = Message.Contains("iTunes") ? "Sync driver" : Message;
                Owner.StatusText.Text = string.Format(text + Localizer.Current.DiContentMsiInstallStarted, new object[0]);
            }
        }
    }
}
