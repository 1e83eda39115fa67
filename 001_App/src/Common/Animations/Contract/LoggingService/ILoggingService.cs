/*
 * WCF logging contract. Both operations are one-way, so callers get no reply, and the Name values
 * must match the service's operation names exactly.
 */
using Common.Core.Logging;
using System.ServiceModel;

namespace Common.Animations.Contract.LoggingService
{
    [ServiceContract(Namespace = "http://services.contracts.dratedex.com/waltr2service", Name = "ILoggingService")]
    public interface ILoggingService
    {
        [OperationContract(Name = "Log", IsOneWay = true)]
        void Log(string source, string message, LogMessageLevel level);

        [OperationContract(Name = "SetLoggerTreshold", IsOneWay = true)]
        void SetLoggerTreshold(LogMessageLevel level);
    }
}
