/*
 * Lists AppDelegate.WebConsoles and opens the selected one in a web view on the web console tab.
 * Each console keeps its WebViewController in CachedController, so opening it again reuses the
 * same controller. A newly built controller sends http, https, prx20 and wspx20 links back to this
 * class, which turns prx20 and wspx20 links into remote control sessions. Selection, delete and
 * the edit segue all find the console by its table row.
 */
using System;
using Foundation;
using UIKit;
using Proxy.Mono.IOS.WebViewControl;

namespace Proxy.Mono.IOS.Master
{
	[Register("RecentWebConsoleViewController")]
	public class RecentWebConsoleViewController : UITableViewController, IWebViewControllerUrlSchemeHandler
	{		
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();			
		}

		public override void ViewWillAppear(bool animated)
		{
			// The navigation bar is hidden while the view appears and shown again once it has
			// appeared.
			NavigationController.NavigationBarHidden = true;
			base.ViewWillAppear(animated);
		}

		public override void ViewDidAppear(bool animated)
		{
			NavigationController.NavigationBarHidden = false;
		}

		public override nint RowsInSection(UITableView tableView, nint section)
		{
			lock (AppDelegate.WebConsoles)
			{
				return AppDelegate.WebConsoles.Count;
			}
		}

		public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
		{
			RecentWebConsoleTableViewCell Cell = (RecentWebConsoleTableViewCell)tableView.DequeueReusableCell("RecentWebConsoleTableViewCell");
			WebConsoleInfo Entry;
			lock (AppDelegate.WebConsoles)
			{
				Entry = AppDelegate.WebConsoles[indexPath.Row];
			}

			Cell.WebConsoleName = Entry.Name;
			Cell.WebConsoleDescription = Entry.UrlScheme + "://" + Entry.WebUrl;
			return Cell;
		}

		public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
		{
			MainTabBarController MainTab = (MainTabBarController)TabBarController;
			
			WebConsoleInfo SelectedWebConsole;
			lock (AppDelegate.WebConsoles)
			{
				SelectedWebConsole = AppDelegate.WebConsoles[indexPath.Row];
			}
			string WebConsoleUrl = SelectedWebConsole.UrlScheme + "://" + SelectedWebConsole.WebUrl;

			WebViewController WrappedWebConsoleController = null;
			// A cached controller is reused with the handlers it already has; only a new one gets
			// the four scheme handlers registered.
			if (SelectedWebConsole.CachedController != null)
			{
				WrappedWebConsoleController = SelectedWebConsole.CachedController;
			}
			else
			{
				SelectedWebConsole.CachedController = new WebViewController(WebConsoleUrl);
				SelectedWebConsole.CachedController.RegisterProtocolSchemeHandler("http", this);
				SelectedWebConsole.CachedController.RegisterProtocolSchemeHandler("https", this);
				SelectedWebConsole.CachedController.RegisterProtocolSchemeHandler("prx20", this);
				SelectedWebConsole.CachedController.RegisterProtocolSchemeHandler("wspx20", this);
				WrappedWebConsoleController = SelectedWebConsole.CachedController;
			}

			// The delegate is replaced on every selection. Its first callback copies the
			// controller's NavigatedHttpUri into LastUrlLoaded, and the second does nothing.
			WrappedWebConsoleController.WebView.NavigationDelegate = new EventNavigationDelegate(
				(esender, e) => {
					SelectedWebConsole.LastUrlLoaded = WrappedWebConsoleController.NavigatedHttpUri;
				},
				(esender, e) => { });

			// The title shows WebUrl without the scheme.
			MainTab.ShowWebConsoleDirect(WrappedWebConsoleController, SelectedWebConsole.WebUrl);			
		}

		public override void CommitEditingStyle(UITableView tableView, UITableViewCellEditingStyle editingStyle, NSIndexPath indexPath)
		{
			switch (editingStyle)
			{
				case UITableViewCellEditingStyle.Delete:
					// Removes the console under the lock, then reloads the table.
					lock (AppDelegate.WebConsoles)
					{
						AppDelegate.RemoveWebConsole(AppDelegate.WebConsoles[indexPath.Row]);
					}					
					tableView.ReloadData();
					break;
			}
		}

		public override void PrepareForSegue(UIStoryboardSegue segue, NSObject sender)
		{
			// Only the edit segue passes data. The console on the selected row goes to the editor,
			// which is found as the top controller of the destination navigation controller.
			if (segue.Identifier.CompareTo("EditConsoleSegue") == 0)
			{
				EditSavedWebConsoleViewController DestView = ((UINavigationController)segue.DestinationViewController).TopViewController as EditSavedWebConsoleViewController;
				DestView.WebConsoleInfo = AppDelegate.WebConsoles[TableView.IndexPathForSelectedRow.Row];
			}
		}

		/// <summary>
		/// Clears the cache of every console whose full URL equals the given one exactly, so the
		/// next selection builds a new controller.
		/// </summary>
		private void ClearCachedProxyWebViewController(string WebConsoleUrl)
		{
			lock (AppDelegate.WebConsoles)
			{
				for(int WebConsoleIndex = 0; WebConsoleIndex < AppDelegate.WebConsoles.Count; WebConsoleIndex++)
				{
					string TestWebConsoleUrl = AppDelegate.WebConsoles[WebConsoleIndex].UrlScheme + "://" + AppDelegate.WebConsoles[WebConsoleIndex].WebUrl;
					if (WebConsoleUrl.Equals(TestWebConsoleUrl))
					{
						AppDelegate.WebConsoles[WebConsoleIndex].CachedController = null;
					}
				}
			}
		}

		/// <summary>
		/// A prx20 or wspx20 link opens a remote control session for its host; the web view loads
		/// the http and https pages.
		/// </summary>
		public bool HandleUrlScheme(WebViewController Controller, NSUrl Url)
		{
			// The scheme is matched by exact string comparison.
			if (Url.Scheme != "prx20" && Url.Scheme != "wspx20")
				return false;

			((MainTabBarController)TabBarController).OpenSessionDirect(new RemoteControlSessionInfo(Url.AbsoluteString));
			return true;
		}

		[Action("EnterEditMode:")]
		private void EnterEditMode(NSObject sender)
		{
			TableView.SetEditing(!TableView.Editing, true);
		}

		private void ReleaseDesignerOutlets()
		{
			
		}
	}
}
