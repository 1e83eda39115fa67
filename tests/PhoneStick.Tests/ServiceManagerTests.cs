/*
 * Runs the AnimationServiceManager and LoggingServiceManager singletons against DeviceServiceStub,
 * opened for the length of a using block. Each test calls Connect, then the service calls, then
 * Close. Reflection on the manager's private client shows that a second Connect closes the old
 * channel.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Threading;
using App;
using Common.Core.Logging;
using ServiceStub;
using Xunit;

// The managers are singletons and the stand-in's ports are fixed: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PhoneStick.Tests {
	public class ServiceManagerTests {
		/// <summary>
		/// The manager's current client, the one that a reconnect replaces.
		/// </summary>
		static ICommunicationObject ClientOf(object manager) {
			// This depends on a private instance field named client. If it is renamed, GetField
			// returns null and the test throws.
			return (ICommunicationObject)manager.GetType().GetField("client", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
		}

		[Fact]
		public void AnimationServiceManager_ReturnsWhatTheServiceComputed_UntilClosed() {
			var manager = AnimationServiceManager.Instance;
			using (new DeviceServiceStub().Open()) {
				manager.Connect();
				Assert.True(manager.IsConnected());
				Assert.Equal("E:", Encoding.UTF8.GetString(manager.GetDeviceProperties("E:")));
				// The expected results show the service joins the arrays as first + second, and
				// ReturnAnimatedElement as second + first.
				Assert.Equal(new byte[] { 1, 2, 3 }, manager.PrepareAnimation(new byte[] { 1 }, new byte[] { 2, 3 }));
				Assert.Equal(new byte[] { 2, 3, 1 }, manager.ReturnAnimatedElement(new byte[] { 1 }, new byte[] { 2, 3 }));
				// A reconnect, as the timer makes, closes the client it replaces.
				var replaced = ClientOf(manager);
				manager.Connect();
				Assert.Equal(CommunicationState.Closed, replaced.State);
				// The new client must still reach the service after the old one is closed.
				Assert.Equal("F:", Encoding.UTF8.GetString(manager.GetDeviceProperties("F:")));
				manager.Close();
				Assert.False(manager.IsConnected());
			}
		}

		[Fact]
		public void AnimationServiceManager_WithoutService_StaysUnconnectedAndAnswersNull() {
			var manager = AnimationServiceManager.Instance;
			// With no service open, Connect fails quietly, and every call then returns null
			// instead of throwing.
			manager.Connect();
			Assert.False(manager.IsConnected());
			Assert.Null(manager.GetDeviceProperties("E:"));
			Assert.Null(manager.PrepareAnimation(new byte[] { 1 }, new byte[] { 2 }));
			Assert.Null(manager.ReturnAnimatedElement(new byte[] { 1 }, new byte[] { 2 }));
		}

		[Fact]
		public void LoggingServiceManager_DropsLevelsBelowTheThreshold() {
			var manager = LoggingServiceManager.Instance;
			var service = new DeviceServiceStub();
			using (service.Open()) {
				manager.Connect();
				var replaced = ClientOf(manager);
				manager.Connect();
				Assert.Equal(CommunicationState.Closed, replaced.State);
				manager.WriteLog("Tests", "first", LogMessageLevel.Info);
				// After the threshold is set to Warning, the Info message is dropped before
				// sending, while Error still goes through.
				manager.SetLoggerThreshold(LogMessageLevel.Warning);
				manager.WriteLog("Tests", "dropped", LogMessageLevel.Info);
				manager.WriteLog("Tests", "last", LogMessageLevel.Error);
				// The calls are one-way: wait for the last one to arrive.
				var watch = Stopwatch.StartNew();
				// Waits up to 10 seconds for two lines, taking the same lock on Lines that the
				// assertion takes.
				while (watch.Elapsed < TimeSpan.FromSeconds(10)) {
					lock (service.Lines) {
						if (service.Lines.Count >= 2)
							break;
					}
					Thread.Sleep(50);
				}
				manager.Close();
				lock (service.Lines) {
					// The exact list proves that "dropped" never arrived and that the order was
					// kept.
					Assert.Equal(new[] { "Info Tests: first", "Error Tests: last" }, service.Lines);
				}
			}
		}
	}
}
