using Foundation;

namespace Proxy.Mono.IOS.WebViewControl
{
	/// <summary>
	/// Offered the navigations to the schemes it is registered for; returns whether it took the
	/// navigation, and the web view loads what it did not take.
	/// </summary>
	public interface IWebViewControllerUrlSchemeHandler
	{
		bool HandleUrlScheme(WebViewController Controller, NSUrl Url);
	}
}
