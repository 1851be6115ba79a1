// Stand-in for the Xamarin.iOS WebKit and MessageUI namespaces. The web view renders nothing: a
// load is offered to the url-scheme handler registered for its scheme, and is finished (its URL
// taken, the navigation delegate told) when no handler stands for it or the handler finishes it.
// The mail composer keeps what it is given, to be read; no mail leaves the machine.
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using UIKit;

namespace WebKit
{
	public class WKNavigation : NSObject
	{
	}

	public class WKNavigationDelegate : NSObject
	{
		public virtual void DidFinishNavigation(WKWebView webView, WKNavigation navigation) { }
		public virtual void DidFailNavigation(WKWebView webView, WKNavigation navigation, NSError error) { }
	}

	public interface IWKUrlSchemeTask
	{
		NSUrlRequest Request { get; }
		void DidFinish();
	}

	public interface IWKUrlSchemeHandler
	{
		void StartUrlSchemeTask(WKWebView webView, IWKUrlSchemeTask urlSchemeTask);
		void StopUrlSchemeTask(WKWebView webView, IWKUrlSchemeTask urlSchemeTask);
	}

	public class WKWebViewConfiguration : NSObject
	{
		internal readonly Dictionary<string, IWKUrlSchemeHandler> Handlers = new Dictionary<string, IWKUrlSchemeHandler>();

		public void SetUrlSchemeHandler(IWKUrlSchemeHandler urlSchemeHandler, string urlScheme) { Handlers[urlScheme] = urlSchemeHandler; }
	}

	public class WKWebView : UIView
	{
		public WKWebView(CGRect frame, WKWebViewConfiguration configuration)
		{
			Frame = frame;
			Configuration = configuration;
		}

		public WKWebViewConfiguration Configuration { get; }
		public WKNavigationDelegate NavigationDelegate { get; set; }
		public NSUrl Url { get; private set; }

		public WKNavigation LoadRequest(NSUrlRequest request)
		{
			IWKUrlSchemeHandler handler;
			if (request.Url.Scheme != null && Configuration.Handlers.TryGetValue(request.Url.Scheme, out handler))
				handler.StartUrlSchemeTask(this, new SchemeTask(this, request));
			else
				Finish(request);
			return new WKNavigation();
		}

		void Finish(NSUrlRequest request)
		{
			Url = request.Url;
			// The delegate is told at once, inside LoadRequest, and gets a new WKNavigation rather
			// than the one LoadRequest returns; a real WKWebView loads asynchronously and reports
			// later.
			NavigationDelegate?.DidFinishNavigation(this, new WKNavigation());
		}

		class SchemeTask : NSObject, IWKUrlSchemeTask
		{
			readonly WKWebView webView;

			public SchemeTask(WKWebView webView, NSUrlRequest request)
			{
				this.webView = webView;
				Request = request;
			}

			public NSUrlRequest Request { get; }

			public void DidFinish() { webView.Finish(Request); }
		}
	}
}

namespace MessageUI
{
	public enum MFMailComposeResult
	{
		Cancelled,
		Saved,
		Sent,
		Failed
	}

	public class MFComposeResultEventArgs : EventArgs
	{
		/// <summary>
		/// The error is dropped here, whereas Xamarin.iOS keeps it in an Error property.
		/// </summary>
		public MFComposeResultEventArgs(MFMailComposeViewController controller, MFMailComposeResult result, NSError error)
		{
			Controller = controller;
			Result = result;
		}

		public MFMailComposeViewController Controller { get; }
		public MFMailComposeResult Result { get; }
	}

	public class MFMailComposeViewController : UINavigationController
	{
		string[] recipients;
		string subject;
		readonly List<Tuple<NSData, string, string>> attachments = new List<Tuple<NSData, string, string>>();

		/// <summary>
		/// Nothing here raises Finished, whereas the real composer raises it when the user
		/// dismisses it.
		/// </summary>
		public event EventHandler<MFComposeResultEventArgs> Finished;

		public void SetToRecipients(string[] toRecipients) { recipients = toRecipients; }
		public void SetSubject(string subject) { this.subject = subject; }
		public void AddAttachmentData(NSData attachment, string mimeType, string fileName) { attachments.Add(Tuple.Create(attachment, mimeType, fileName)); }
	}
}
