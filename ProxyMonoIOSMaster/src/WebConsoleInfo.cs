using System.Collections.Generic;

using Proxy.Mono.ClientSDK.Launcher;
using Proxy.Mono.IOS.WebViewControl;

namespace Proxy.Mono.IOS.Master
{
	/// <summary>
	/// A saved web console as the list shows it, made from its WebConsoleManager entry.
	/// </summary>
	public class WebConsoleInfo
	{
		public WebConsoleInfo(Dictionary<string, string> SavedWebConsole)
		{
			this.SavedWebConsole = SavedWebConsole;
			Name = SavedWebConsole[WebConsoleManager.CONST_ATTRIBUTE_NAME];
			string Url = SavedWebConsole[WebConsoleManager.CONST_ATTRIBUTE_URL];
			UrlScheme = Url.Substring(0, Url.IndexOf("://"));
			WebUrl = Url.Substring(UrlScheme.Length + 3);
		}

		public Dictionary<string, string> SavedWebConsole { get; private set; }
		public string Name { get; private set; }
		public string UrlScheme { get; private set; }
		// The address without its scheme.
		public string WebUrl { get; private set; }
		public WebViewController CachedController { get; set; }
		public string LastUrlLoaded { get; set; }
	}
}
