/*
 * Tests ItunesInstaller's download step against an HttpListener on a free loopback port. Each test
 * starts work through PrepareDownload. The event handlers copy what they receive into fields, and
 * WaitFor polls those fields from the test thread. Dispose closes the listener, which ends the
 * server thread, and removes the per-test cache tree.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using App;
using DriverInstaller;
using Xunit;

namespace DriversInstaller.Tests {
	/// <summary>
	/// Drives ItunesInstaller as MainWindow does, against a web server on loopback. No download
	/// may finish: a finished one goes on to the WPF install step, which Mono can't load.
	/// </summary>
	public class ItunesInstallerDownloadTests : IDisposable {
		const int BodySize = 1000000;
		/// <summary>
		/// The GUID makes each test's cache path unique under CommonApplicationData, so one test's
		/// leftovers never reach another.
		/// </summary>
		readonly string productName = "Tests-" + Guid.NewGuid().ToString("N");
		readonly HttpListener listener = new HttpListener();
		readonly string baseUri;
		readonly ItunesInstaller installer;
		ulong progressTotal;
		List<ErrorMessage> errors;
		bool showTryAgain;
		bool downloaded;
		bool clientLeft;

		public ItunesInstallerDownloadTests() {
			// Port 0 makes the system choose a free port. The probe is stopped at once so that
			// HttpListener can bind that port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			baseUri = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			listener.Prefixes.Add(baseUri);
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
			installer = new ItunesInstaller(productName);
			// Only the total is kept. The first test waits for it to match the Content-Length that
			// Serve announces.
			installer.Progress += (received, total) => progressTotal = total;
			installer.ErrorOccurred += (list, exception, showSendReport, tryAgain) => { showTryAgain = tryAgain; errors = list; };
			installer.DownloadProcessCompleted += success => downloaded = true;
		}

		/// <summary>
		/// /missing answers 404; anything else gets a part of the body, slowly, and is then cut
		/// off, so that it never completes; clientLeft tells that the client went first.
		/// </summary>
		void Serve() {
			try {
				while (true) {
					var context = listener.GetContext();
					if (context.Request.Url.AbsolutePath == "/missing") {
						context.Response.StatusCode = 404;
						context.Response.Close();
						continue;
					}
					// This announces 1,000,000 bytes but writes at most 50 × 1000 = 50,000 over
					// about five seconds, so no body is ever complete.
					context.Response.ContentLength64 = BodySize;
					try {
						for (var i = 0; i < 50; i++) {
							context.Response.OutputStream.Write(new byte[1000], 0, 1000);
							context.Response.OutputStream.Flush();
							Thread.Sleep(100);
						}
					} catch (Exception) {
						// A write fails once the client has dropped the connection, as it does
						// after a cancel.
						clientLeft = true;
					}
					// Abort cuts the connection, so the client sees a truncated body instead of a
					// finished one.
					context.Response.Abort();
				}
			} catch (Exception) { }
		}

		static bool WaitFor(Func<bool> condition) {
			var watch = Stopwatch.StartNew();
			// This polls every 50 ms for at most 10 seconds. The final call gives the state at the
			// deadline.
			while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(10))
				Thread.Sleep(50);
			return condition();
		}

		string CacheDirectory {
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dratedex", productName, "DriversCache"); }
		}

		public void Dispose() {
			listener.Close();
			// This deletes the product folder that holds DriversCache, and everything in it.
			// Directory.Delete throws if that folder is missing.
			Directory.Delete(Path.GetDirectoryName(CacheDirectory), true);
		}

		[Fact]
		public void Download_ReportsProgressAndStopsOnCancel_WithNeitherCompletionNorError() {
			installer.PrepareDownload(new Uri(baseUri + "driver"));
			Assert.True(installer.IsInProgress());
			Assert.True(WaitFor(() => progressTotal == BodySize));
			installer.CancelInstallation();
			// This shows the cancel actually closed the connection instead of only changing state.
			Assert.True(WaitFor(() => clientLeft));
			Assert.False(downloaded);
			Assert.Null(errors);
		}

		[Fact]
		public void Download_ThatFails_ReportsTheDownloadErrorWithTryAgain() {
			installer.PrepareDownload(new Uri(baseUri + "missing"));
			Assert.True(WaitFor(() => errors != null));
			Assert.Equal(Localizer.Current.DiTitleDownloadingError, errors[0].Title);
			Assert.Equal(Localizer.Current.DiContentDownloadingError, errors[0].Discription);
			Assert.True(showTryAgain);
			Assert.False(installer.IsInProgress());
			Assert.False(downloaded);
		}

		[Fact]
		public void PrepareDownload_ClearsLeftoversAndStartsNothingForAnInvalidUri() {
			// The cache directory must already exist for these writes to succeed.
			File.WriteAllText(Path.Combine(CacheDirectory, "left.tmp"), "");
			File.WriteAllText(Path.Combine(CacheDirectory, "over.tmp"), "");
			installer.PrepareDownload(new Uri("file:///nonexistent/driver.exe"));
			Assert.Empty(Directory.GetFiles(CacheDirectory));
			Assert.False(installer.IsInProgress());
			// Half a second gives any late ErrorOccurred event time to arrive before the null
			// check.
			Thread.Sleep(500);
			Assert.Null(errors);
		}
	}
}
