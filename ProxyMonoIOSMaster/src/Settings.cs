using Proxy.Mono.IOS.Globals;

namespace Proxy.Mono.ClientSDK.Common
{
	public static class Settings
	{
		/// <summary>
		/// The address of the local web console when Info.plist sets one; otherwise empty.
		/// </summary>
		public static string LocalWebConsolePath
		{
			get { return PlatformServices.Current.GetServer().GetConfigValue("LocalWebConsolePath"); }
		}
	}
}
