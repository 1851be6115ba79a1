using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using UIKit;
using WebKit;

namespace Proxy.Mono.IOS.WebViewControl
{
	/// <summary>
	/// Shows a web page in a WKWebView, loaded when the view loads. A navigation to a scheme
	/// registered with RegisterProtocolSchemeHandler is offered to that handler first; what the
	/// handler leaves loads in the web view.
	/// </summary>
	public class WebViewController : UIViewController, IWKUrlSchemeHandler
	{
		readonly NSUrl startUrl;
		readonly Dictionary<string, IWebViewControllerUrlSchemeHandler> schemeHandlers = new Dictionary<string, IWebViewControllerUrlSchemeHandler>();

		public WebViewController(string Url)
		{
			startUrl = new NSUrl(Url);
			WebView = new WKWebView(CGRect.Empty, new WKWebViewConfiguration());
		}

		public WKWebView WebView { get; private set; }

		/// <summary>
		/// The address of the page the web view loaded last.
		/// </summary>
		public string NavigatedHttpUri
		{
			get { return WebView.Url != null ? WebView.Url.AbsoluteString : null; }
		}

		public void RegisterProtocolSchemeHandler(string Scheme, IWebViewControllerUrlSchemeHandler Handler)
		{
			schemeHandlers[Scheme] = Handler;
			WebView.Configuration.SetUrlSchemeHandler(this, Scheme);
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			View.AddSubview(WebView);
			WebView.LoadRequest(new NSUrlRequest(startUrl));
		}

		public void StartUrlSchemeTask(WKWebView webView, IWKUrlSchemeTask urlSchemeTask)
		{
			if (!schemeHandlers[urlSchemeTask.Request.Url.Scheme].HandleUrlScheme(this, urlSchemeTask.Request.Url))
				urlSchemeTask.DidFinish();
		}

		public void StopUrlSchemeTask(WKWebView webView, IWKUrlSchemeTask urlSchemeTask)
		{
		}
	}
}
