using System;

using Proxy.Mono.IOS.Globals;

namespace Proxy.Mono.IOS.Master
{
	/// <summary>
	/// A host to control, from a prx20://user@host:port or wspx20://user@host:port link. Two infos
	/// are the same host when scheme, user, host and port agree.
	/// </summary>
	public class RemoteControlSessionInfo
	{
		// For the settings file.
		public RemoteControlSessionInfo()
		{
		}

		public RemoteControlSessionInfo(string ConnectionUrl)
		{
			Uri Url = new Uri(ConnectionUrl);
			UrlScheme = Url.Scheme;
			Username = Uri.UnescapeDataString(Url.UserInfo);
			Hostname = Url.Host;
			Port = Url.Port;
			Name = Url.Host;
			GatewayName = PlatformServices.Current.GetServer().RemoteProxyHostname;
		}

		public string Name { get; set; }
		public string Hostname { get; set; }
		public int Port { get; set; }
		public string UrlScheme { get; set; }
		public string Username { get; set; }
		public string GatewayName { get; set; }
		public DateTime LastConnect { get; set; }

		public override bool Equals(object obj)
		{
			RemoteControlSessionInfo Other = obj as RemoteControlSessionInfo;
			return Other != null && Other.UrlScheme == UrlScheme && Other.Username == Username && Other.Hostname == Hostname && Other.Port == Port;
		}

		public override int GetHashCode()
		{
			return (Hostname ?? "").GetHashCode() ^ Port;
		}
	}
}
