using System;
using Foundation;

namespace Proxy.Mono.IOS.Globals
{
	/// <summary>
	/// The server settings, read from the keys of the same names in Info.plist; a missing key
	/// reads as an empty string.
	/// </summary>
	public class ServerSettings
	{
		public string ServerHostname { get { return GetConfigValue("ServerHostname"); } }
		public string RemoteProxyHostname { get { return GetConfigValue("RemoteProxyHostname"); } }
		public string WebConsoleHostname { get { return GetConfigValue("WebConsoleHostname"); } }
		public string AppProtocolInterface { get { return GetConfigValue("AppProtocolInterface"); } }
		public string ActiveAccessProfileID { get { return GetConfigValue("ActiveAccessProfileID"); } }
		public string TunnelXID { get { return GetConfigValue("TunnelXID"); } }
		public string AppVersion { get { return GetConfigValue("CFBundleShortVersionString"); } }

		public string GetConfigValue(string Key)
		{
			NSObject Value = NSBundle.MainBundle.ObjectForInfoDictionary(Key);
			return Value != null ? Value.ToString() : String.Empty;
		}
	}
}
