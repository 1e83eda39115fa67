/*
 * WCF proxy for the logging service. Both methods forward to the channel, and because the contract
 * marks them one-way they return once the message is sent, without waiting for the service.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

using Common.Animations.Contract.LoggingService;
using Common.Core.Logging;

namespace App {
  public class LoggingServiceClient : ClientBase<ILoggingService>, ILoggingService {
                public LoggingServiceClient(Binding binding, EndpointAddress remoteAddress)
                        : base(binding, remoteAddress) {
      }

		
		public void Log(string source, string message, LogMessageLevel level)
		{
			Channel.Log(source, message, level);
		}
		
		public void SetLoggerTreshold(LogMessageLevel level)
		{
			Channel.SetLoggerTreshold(level);
		}}
}
