using System;
using System.Text;
using App;
using Common.Core.Logging;

namespace Example {
	/// <summary>
	/// Connects both managers to the device service, asks it for a drive's properties and writes
	/// one log line.
	/// </summary>
	static class Program {
		static void Main(string[] args) {
			var drive = args.Length > 0 ? args[0] : "C:";
			AnimationServiceManager.Instance.Connect();
			LoggingServiceManager.Instance.Connect();
			var properties = AnimationServiceManager.Instance.GetDeviceProperties(drive);
			Console.WriteLine(properties != null ? "Device properties of " + drive + ": " + Encoding.UTF8.GetString(properties) : "No answer from the device service");
			LoggingServiceManager.Instance.WriteLog("Example", "asked for " + drive, LogMessageLevel.Info);
			Console.WriteLine(Localizer.Current.DiTitleName);
			Console.WriteLine(WorkDirectory.WorkDirectoryPath);
			AnimationServiceManager.Instance.Close();
			LoggingServiceManager.Instance.Close();
		}
	}
}
