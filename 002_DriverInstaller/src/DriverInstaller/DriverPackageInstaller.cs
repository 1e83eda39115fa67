/*
 * Installs a set of Windows Installer packages that ship inside one archive. 7za unpacks the
 * archive into the install cache, then package files are found there by regex patterns in three
 * groups and run through msiexec. InstallSupportPackages drives the sequence on the calling
 * thread: it queues each step to the thread pool, then blocks in WaitForStep until that step sets
 * the shared stepDone event and records its result in stepFailed. Extraction has to finish before
 * any search, because the packages are looked up in the directory it fills. Progress events fire
 * on pool threads, while the final success event is posted to the WPF dispatcher.
 */
namespace DriverInstaller {
    using Common.WinInterop.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Security.Principal;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    /// <summary>
    /// Extracts the driver archive into the install cache, then runs each matching Windows
    /// Installer package one at a time on the thread pool, with the calling thread waiting on
    /// stepDone between steps; a step that failed sets stepFailed and ends the sequence.
    /// </summary>
    internal sealed class DriverPackageInstaller : DownloadTaskBase {
        /// <summary>
        /// Buffer capacity for SHGetFolderPath, which writes at most this many characters,
        /// including the terminating null.
        /// </summary>
        private const int MaxPath = 260;
        /// <summary>
        /// CSIDL value passed as the folder argument; it selects the all-users desktop directory
        /// rather than a per-user one.
        /// </summary>
        private const int CsidlCommonDesktopDirectory = 0x19;
        /// <summary>
        /// FileStarted and FileCompleted carry the package file name without its directory. Like
        /// the two extraction events, they are raised on a thread-pool thread.
        /// </summary>
        public event Action<string> FileStarted;
        public event Action<string> FileCompleted;
        public event Action<bool> InstallationCompleted;
        public event Action<bool> ExtractionCompleted;
        public event EventHandler ExtractionStarting;
        [DllImport("kernel32.dll", EntryPoint = "MoveFileEx", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool MoveFileEx(string existingFileName, string newFileName, MoveFileFlags flags);
        [DllImport("shfolder.dll", EntryPoint = "SHGetFolderPath", CharSet = CharSet.Auto)]
        private static extern int SHGetFolderPath(IntPtr ownerWindow, int folder, IntPtr token, int flags, StringBuilder path);
        /// <summary>
        /// Manual-reset and created unsignalled; each step sets it and WaitForStep resets it.
        /// stepFailed is written by the step before Set and read only after WaitOne returns, so the
        /// waiting thread sees that step's result.
        /// </summary>
        private readonly ManualResetEvent stepDone = new ManualResetEvent(false);
        private bool stepFailed;
        internal DriverPackageInstaller(InstallContext installContext) : base(installContext) {
        }
        /// <summary>
        /// Returns the all-users desktop path; flags 0 asks for the folder's current location, and
        /// the zero token means no impersonation.
        /// </summary>
        public static string GetSystemFolderPath() {
            StringBuilder path = new StringBuilder(MaxPath);
            SHGetFolderPath(IntPtr.Zero, CsidlCommonDesktopDirectory, IntPtr.Zero, 0, path);
            return path.ToString();
        }
        private void StartExtraction() {
            // Returns at once, while ExtractPackage runs on a pool thread and reports back only
            // through stepDone and stepFailed, so the caller must follow this with WaitForStep.
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.ExtractPackageCallback));
        }
        private void ExtractPackage() {
            bool succeeded = true;
            Process archiver = null;
            try {
                this.OnExtractionStarting(this, EventArgs.Empty);
                // The e command puts every file directly in the output folder without recreating
                // the archive's subfolders, which is why FindPackageFile searches only the top
                // level of the cache.
                archiver = new Process() {
                    StartInfo = {
                        FileName = "7za.exe",
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        Arguments = string.Format(" e \"{0}\" -o\"{1}\"", context.LoadedDriverName, context.DriversInstallCacheDir)
                    }
                };
                if (context.IsWindows8OrNewer) {
                    // On Windows 8 or newer the window style is also set to Hidden, in addition to
                    // CreateNoWindow.
                    archiver.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                }
                archiver.Start();
                // Blocks this pool thread until 7za exits; succeeded depends only on whether Start
                // and WaitForExit threw, not on the exit code.
                archiver.WaitForExit();
            } catch (Exception ex) {
                succeeded = false;
                RaiseError(new List<ErrorMessage> {
                    context.ErrorsHolder[1]
                }, ex, true, false);
            } finally {
                // stepDone is always set, with stepFailed telling the waiting install sequence
                // whether to go on. ExtractionCompleted(true) is raised only when no exception was
                // thrown; on failure, the error is reported through RaiseError instead.
                this.stepFailed = !succeeded;
                this.stepDone.Set();
                if (succeeded) {
                    this.OnExtractionCompleted(true);
                }
                if (archiver != null) {
                    archiver.Close();
                }
            }
        }
        private void QueueInstall(string packagePath, bool quiet = true, bool suppressShortcuts = false) {
            // QueueUserWorkItem passes a single state object, so the three arguments travel in an
            // InstallRequest whose Run method is the callback. Like StartExtraction, this returns
            // before the install runs.
            ThreadPool.QueueUserWorkItem(new WaitCallback(new InstallRequest {
                Installer = this,
                PackagePath = packagePath,
                Quiet = quiet,
                SuppressShortcuts = suppressShortcuts
            }.Run));
        }
        private bool InstallPackage(string packagePath, bool quiet = true, bool suppressShortcuts = false) {
            bool succeeded = true;
            if (!string.IsNullOrEmpty(packagePath)) {
                Process installer = null;
                try {
                    this.OnFileStarted(Path.GetFileName(packagePath));
                    // n gives /qn, no user interface; r gives /qr, a reduced one.
                    string uiLevel = quiet ? "n" : "r";
                    // These extra properties are appended only when suppressShortcuts is true.
                    // When it is false, nothing follows ALLUSERS=1.
                    string extraProperties = suppressShortcuts ? "ARPSYSTEMCOMPONENT=1 DESKTOP_SHORTCUTS=0" : string.Empty;
                    // Example: for package C:\cache\a.msi with quiet and suppressShortcuts both
                    // true, the arguments are /qn /norestart /i "C:\cache\a.msi" ALLUSERS=1
                    // ARPSYSTEMCOMPONENT=1 DESKTOP_SHORTCUTS=0. ALLUSERS=1 requests a per-machine
                    // install, and ARPSYSTEMCOMPONENT=1 keeps the product out of the Add or Remove
                    // Programs list.
                    installer = new Process {
                        StartInfo = new ProcessStartInfo {
                            FileName = "msiexec.exe",
                            Arguments = string.Format(" /q{1} /norestart /i \"{0}\" ALLUSERS=1 {2}", packagePath, uiLevel, extraProperties)
                        }
                    };
                    // When the current user is not in the Administrator role, the runas verb
                    // requests elevation for msiexec.
                    if (!WindowsUsersHelper.IsCurrentUserInRole(WindowsBuiltInRole.Administrator)) {
                        installer.StartInfo.Verb = "runas";
                    }
                    installer.Start();
                    installer.WaitForExit();
                    // Returning here still runs the finally block, which signals the waiting
                    // sequence.
                    return true;
                } catch (Exception ex) {
                    succeeded = false;
                    this.RaiseError(new List<ErrorMessage> {
                        context.ErrorsHolder[1]
                    }, ex, true, false);
                    return false;
                } finally {
                    // Progress is signalled only when msiexec started and exited without an
                    // exception; stepDone is always set, with stepFailed ending the sequence.
                    if (succeeded) {
                        this.OnFileCompleted(Path.GetFileName(packagePath));
                    }
                    this.stepFailed = !succeeded;
                    this.stepDone.Set();
                    if (installer != null) {
                        installer.Close();
                    }
                }
            }
            // Reached only for a null or empty path, before any event or signal.
            return false;
        }
        /// <summary>
        /// Removes a product by its product code with msiexec /x in quiet mode and waits for it to
        /// finish. True means msiexec started and exited; false means starting or waiting threw.
        /// </summary>
        private bool Uninstall(string productCode) {
            try {
                Process uninstaller = Process.Start(new ProcessStartInfo("msiexec.exe", string.Format("/x \"{0}\" /quiet", productCode)) {
                    WindowStyle = ProcessWindowStyle.Hidden
                });
                uninstaller.WaitForExit();
                return true;
            } catch (Exception) {
                return false;
            }
        }
        /// <summary>
        /// Groups are installed in order: application support, mobile device support, then Bonjour;
        /// within a group, files follow the order of the patterns. A false WaitForStep returns at
        /// once, leaving later packages uninstalled and InstallationCompleted unraised, since the
        /// error has already gone through RaiseError.
        /// </summary>
        internal void InstallSupportPackages() {
            this.StartExtraction();
            if (!this.WaitForStep())
                return;
            foreach (string applicationPackage in this.FindPackageFiles(context.ApplicationSupportNames)) {
                // Path.Combine returns its second argument when that is rooted, so full paths from
                // Directory.GetFiles under a rooted cache directory pass through unchanged. The
                // two true arguments select a silent install with shortcuts and the Add or Remove
                // Programs entry suppressed.
                this.QueueInstall(Path.Combine(context.DriversInstallCacheDir, applicationPackage), true, true);
                if (!this.WaitForStep())
                    return;
            }
            foreach (string mobileDevicePackage in this.FindPackageFiles(context.MobileDeviceSupportNames)) {
                this.QueueInstall(Path.Combine(context.DriversInstallCacheDir, mobileDevicePackage), true, true);
                if (!this.WaitForStep())
                    return;
            }
            foreach (string bonjourPackage in this.FindPackageFiles(context.BonjourSupportNames)) {
                this.QueueInstall(Path.Combine(context.DriversInstallCacheDir, bonjourPackage), true, true);
                if (!this.WaitForStep())
                    return;
            }
            // Runs only after every queued install has signalled, so the cache is not cleared
            // while msiexec may still be reading a package. A failed step returns before it.
            this.ClearCacheDirectory();
            // Posted rather than raised directly, so InstallationCompleted handlers run on the WPF
            // application's dispatcher thread and not on the thread that waited through the steps.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(this.RaiseInstallationSucceeded));
        }
        /// <summary>
        /// Blocks until the running step signals, and tells whether it succeeded. Reset re-arms
        /// the event so the next WaitOne blocks until the next step signals. The order of these
        /// two calls matters.
        /// </summary>
        private bool WaitForStep() {
            this.stepDone.WaitOne();
            this.stepDone.Reset();
            return !this.stepFailed;
        }
        private IEnumerable<string> FindPackageFiles(IEnumerable<string> patterns) {
            // Each pattern contributes at most one file, its first match, and patterns with no
            // match are dropped. ToList runs every search now, so the list reflects the cache
            // right after extraction. Two patterns that match the same file yield it twice.
            return patterns.Select(this.FindPackageFile).Where(file => file != string.Empty).ToList<string>();
        }
        private string FindPackageFile(string pattern) {
            foreach (string file in Directory.GetFiles(context.DriversInstallCacheDir)) {
                // The pattern is unanchored and tested against the full path, directory included,
                // so it may match anywhere in it; for example Bonjour.*\.msi matches
                // C:\cache\Bonjour64.msi. The first match in the order GetFiles returns wins.
                if (Regex.Match(file, pattern, RegexOptions.IgnoreCase).Success) {
                    return file;
                }
            }
            return string.Empty;
        }
        private void OnFileStarted(string fileName) {
            // Copying the delegate to a local first means an unsubscribe on another thread between
            // the null check and the call cannot cause a null reference; the other On methods
            // follow the same pattern.
            Action<string> handler = this.FileStarted;
            if (handler != null) {
                handler.Invoke(fileName);
            }
        }
        private void OnFileCompleted(string fileName) {
            Action<string> handler = this.FileCompleted;
            if (handler != null) {
                handler.Invoke(fileName);
            }
        }
        private void OnInstallationCompleted(bool success) {
            Action<bool> handler = this.InstallationCompleted;
            if (handler != null) {
                handler.Invoke(success);
            }
        }
        private void OnExtractionCompleted(bool success) {
            Action<bool> handler = this.ExtractionCompleted;
            if (handler != null) {
                handler.Invoke(success);
            }
        }
        private void OnExtractionStarting(object sender, EventArgs e) {
            EventHandler handler = this.ExtractionStarting;
            if (handler != null) {
                handler.Invoke(sender, e);
            }
        }
        /// <summary>
        /// WaitCallback adapter; the state argument is ignored.
        /// </summary>
        private void ExtractPackageCallback(object state) {
            this.ExtractPackage();
        }
        /// <summary>
        /// Parameterless wrapper, so the call fits the Action passed to BeginInvoke.
        /// </summary>
        private void RaiseInstallationSucceeded() {
            this.OnInstallationCompleted(true);
        }
        private sealed class InstallRequest {
            public DriverPackageInstaller Installer;
            public string PackagePath;
            public bool Quiet;
            public bool SuppressShortcuts;
            internal void Run(object state) {
                // The bool result is discarded; the outcome reaches InstallSupportPackages through
                // stepFailed.
                this.Installer.InstallPackage(this.PackagePath, this.Quiet, this.SuppressShortcuts);
            }
        }

        /// <summary>
        /// Bit values match the Win32 MOVEFILE_ flags and may be combined, for example
        /// ReplaceExisting | WriteThrough = 9.
        /// </summary>
        [Flags]
        private enum MoveFileFlags {
            ReplaceExisting = 1,
            CopyAllowed = 2,
            DelayUntilReboot = 4,
            WriteThrough = 8,
            CreateHardlink = 16,
            FailIfNotTrackable = 32
        }
    }
}
