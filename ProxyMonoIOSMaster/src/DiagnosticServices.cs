using Proxy.Mono.ClientSDK.Utility;

namespace Proxy.Mono.HostInterfaces.Services
{
	public static class DiagnosticServices
	{
		/// <summary>
		/// The system the app runs on; each new log file starts with it.
		/// </summary>
		public static IOSInformation OSInformation { get; private set; }

		public static void SetOSInformation(IOSInformation Information)
		{
			OSInformation = Information;
		}
	}
}
