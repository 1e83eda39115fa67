using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace DriverInstaller {
    /// <summary>
    /// Downloads the driver package into TempDriverName and, once it is whole, moves it to
    /// LoadedDriverName.
    /// </summary>
    internal sealed class FileDownloader : DownloadTaskBase {
        private WebClient client;

        internal FileDownloader(InstallContext installContext) : base(installContext) {
        }

        public Uri DownloadUri { get; set; }

        public event Action<ulong, ulong> ProgressChanged;
        public event EventHandler Completed;

        public bool IsUriValid() {
            return DownloadUri != null && DownloadUri.IsAbsoluteUri
                && (DownloadUri.Scheme == Uri.UriSchemeHttp || DownloadUri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Starts the download and returns at once; the events follow on other threads.
        /// </summary>
        public void Download() {
            client = new WebClient();
            client.DownloadProgressChanged += OnDownloadProgressChanged;
            client.DownloadFileCompleted += OnDownloadFileCompleted;
            client.DownloadFileAsync(DownloadUri, context.TempDriverName);
        }

        public void StopDownload() {
            if (client != null)
                client.CancelAsync();
        }

        private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e) {
            Action<ulong, ulong> handler = ProgressChanged;
            if (handler != null)
                handler((ulong)e.BytesReceived, (ulong)e.TotalBytesToReceive);
        }

        private void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e) {
            ((WebClient)sender).Dispose();
            // A cancel also comes with an error: it is neither a failure nor a completion.
            if (e.Cancelled)
                return;
            Exception error = e.Error;
            if (error == null) {
                try {
                    File.Move(context.TempDriverName, context.LoadedDriverName);
                } catch (Exception ex) {
                    error = ex;
                }
            }
            if (error != null) {
                RaiseError(new List<ErrorMessage> { context.ErrorsHolder[0] }, error, false, true);
                return;
            }
            EventHandler handler = Completed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
