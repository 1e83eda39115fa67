// Stand-in for the product's Windows device service (AppConstants.ServiceExecutableName), which
// can't be had here. It hosts IAnimationService and ILoggingService at WcfClientsController's
// addresses and answers from its input alone; it knows nothing of devices.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using App;
using Common.Animations.Contract.AnimationService;
using Common.Animations.Contract.LoggingService;
using Common.Core.Logging;

namespace ServiceStub {
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class DeviceServiceStub : IAnimationService, ILoggingService {
		private LogMessageLevel threshold = LogMessageLevel.Debug;

		/// <summary>
		/// The lines that Log printed, in order of arrival.
		/// </summary>
		public readonly List<string> Lines = new List<string>();

		public byte[] GetClassicDeviceProperties(string drive) {
			return Encoding.UTF8.GetBytes(drive);
		}

		public byte[] PrepareAnimationOnPNGformatting(byte[] shadowDepth, byte[] universalIdentificationBitmap) {
			return shadowDepth.Concat(universalIdentificationBitmap).ToArray();
		}

		public byte[] ReturnBitmapAnimatedElement(byte[] BitmapPaxmlBytes, byte[] ValidBitmap83Bytes) {
			return ValidBitmap83Bytes.Concat(BitmapPaxmlBytes).ToArray();
		}

		public void Log(string source, string message, LogMessageLevel level) {
			if (level < threshold)
				return;
			var line = string.Format("{0} {1}: {2}", level, source, message);
			Console.WriteLine(line);
			lock (Lines) {
				Lines.Add(line);
			}
		}

		public void SetLoggerTreshold(LogMessageLevel level) {
			threshold = level;
		}

		/// <summary>
		/// Opens a host for this instance on both contracts' addresses.
		/// </summary>
		public ServiceHost Open() {
			var host = new ServiceHost(this);
			host.AddServiceEndpoint(typeof(IAnimationService), WcfClientsController.CreateBinding(), WcfClientsController.AnimationServiceAddress);
			host.AddServiceEndpoint(typeof(ILoggingService), WcfClientsController.CreateBinding(), WcfClientsController.LoggingServiceAddress);
			host.Open();
			return host;
		}

		static void Main() {
			using (new DeviceServiceStub().Open()) {
				Console.WriteLine("Service stand-in listening on {0} and {1}", WcfClientsController.AnimationServiceAddress, WcfClientsController.LoggingServiceAddress);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
