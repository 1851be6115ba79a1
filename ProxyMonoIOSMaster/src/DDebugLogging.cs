using System;
using System.IO;
using System.Linq;
using Foundation;

using Proxy.Mono.IOS.Globals;
using Proxy.Mono.HostInterfaces.Services;

namespace Logging
{
	/// <summary>
	/// Writes app events, one line each, into the day's log file in Documents/Logs while the debug
	/// level is above absent.
	/// </summary>
	public static class DDebugLogging
	{
		public const string LOGGING_ClearGatewayCredentials = "ClearGatewayCredentials";
		public const string LOGGING_ClearWebConsoleCredentials = "ClearWebConsoleCredentials";

		const string LogFilePrefix = "ProxyLog_";

		public static string LogFileDirectory
		{
			get
			{
				string Documents = NSFileManager.DefaultManager.GetUrls(NSSearchPathDirectory.DocumentDirectory, NSSearchPathDomain.User)[0].Path;
				return Directory.CreateDirectory(Path.Combine(Documents, "Logs")).FullName;
			}
		}

		public static void LogAppEvent(string ServerHostname, string ProtocolInterface, string Source, string EventName, object EventData, string AccessProfileID, string SessionID, string TunnelXID, string Details)
		{
			if (Config.UserInterfaceOptions.DebugLevel <= 0)
				return;

			// The day's file is the first one started that day; it is named after its start time,
			// and begins with the system the app runs on.
			DateTime Now = DateTime.Now;
			string LogFile = Directory.GetFiles(LogFileDirectory, LogFilePrefix + Now.ToString("yyyy-MM-dd") + "_*.log").OrderBy(f => f).FirstOrDefault();
			if (LogFile == null)
			{
				LogFile = Path.Combine(LogFileDirectory, LogFilePrefix + Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".log");
				File.WriteAllText(LogFile, DiagnosticServices.OSInformation + Environment.NewLine);
			}

			File.AppendAllText(LogFile, String.Join("\t", Now.ToString("HH:mm:ss"), ServerHostname, ProtocolInterface, Source, EventName, EventData,
				AccessProfileID, SessionID, TunnelXID, Details) + Environment.NewLine);
		}
	}
}
