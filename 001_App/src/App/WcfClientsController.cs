using System.ServiceModel;

namespace App {
	/// <summary>
	/// Opens the WCF clients of the local device service; null when the service can't be reached.
	/// Each contract has a port of its own, as Mono's net.tcp listeners don't share one.
	/// </summary>
	public class WcfClientsController {
		public const string AnimationServiceAddress = "net.tcp://localhost:47630/DeviceService/AnimationService";
		public const string LoggingServiceAddress = "net.tcp://localhost:47631/DeviceService/LoggingService";

		private static readonly WcfClientsController instance = new WcfClientsController();
		public static WcfClientsController Instance {
			get { return instance; }
		}

		public AnimationServiceClient CreateServiceClient() {
			return Open(new AnimationServiceClient(CreateBinding(), new EndpointAddress(AnimationServiceAddress)));
		}

		public LoggingServiceClient CreateOperationsClient() {
			return Open(new LoggingServiceClient(CreateBinding(), new EndpointAddress(LoggingServiceAddress)));
		}

		/// <summary>
		/// The binding of both contracts; the service's end must use the same one.
		/// </summary>
		public static NetTcpBinding CreateBinding() {
			return new NetTcpBinding(SecurityMode.None);
		}

		private static T Open<T>(T client) where T : class, ICommunicationObject {
			try {
				client.Open();
				return client;
			} catch {
				return null;
			}
		}
	}
}
