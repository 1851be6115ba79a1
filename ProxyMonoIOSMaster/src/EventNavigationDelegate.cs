using System;
using WebKit;
using Foundation;

namespace Proxy.Mono.IOS.WebViewControl
{
	/// <summary>
	/// Passes a web view's finished and failed navigations to the two handlers.
	/// </summary>
	public class EventNavigationDelegate : WKNavigationDelegate
	{
		readonly EventHandler finished;
		readonly EventHandler failed;

		public EventNavigationDelegate(EventHandler Finished, EventHandler Failed)
		{
			finished = Finished;
			failed = Failed;
		}

		public override void DidFinishNavigation(WKWebView webView, WKNavigation navigation)
		{
			finished(webView, EventArgs.Empty);
		}

		public override void DidFailNavigation(WKWebView webView, WKNavigation navigation, NSError error)
		{
			failed(webView, EventArgs.Empty);
		}
	}
}
