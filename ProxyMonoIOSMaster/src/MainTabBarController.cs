/*
 * Opens remote control sessions and web consoles from any tab by switching to the tab that shows
 * them. OpenSessionDirect replaces the session held in AppDelegate.ActiveRemoteControlSession. For
 * a session that connects, it records it in the active, recent and recordings lists, sends an
 * analytics event and saves settings. ShowWebConsoleDirect pushes a web view controller that the
 * caller has already built.
 */
using System;
using System.Collections.Generic;
using Foundation;
using UIKit;
using Microsoft.AppCenter.Analytics;
using Proxy.Mono.IOS.WebViewControl;

namespace Proxy.Mono.IOS.Master
{
	[Register("MainTabBarController")]
	public class MainTabBarController : UITabBarController
	{
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
		}

		public void OpenSessionDirect(RemoteControlSessionInfo Session)
		{
			//Override the active session if one is loaded
			if (AppDelegate.ActiveRemoteControlSession != null)
			{
				// The old session hands back its touch events before its reference is cleared.
				AppDelegate.ActiveRemoteControlSession.HandBackTouchEvents();
				AppDelegate.ActiveRemoteControlSession = null;
			}

			RemoteControlView LocalRemoteControlView = new RemoteControlView();
			AppDelegate.ActiveRemoteControlSession = new RemoteControlClientSession(Session, LocalRemoteControlView);

			// A failed connection leaves no active session, adds nothing to any list, skips the
			// settings save and only shows an alert.
			if (AppDelegate.ActiveRemoteControlSession.Error)
			{
				AppDelegate.ActiveRemoteControlSession = null;
				UIAlertView Alert = new UIAlertView("Failed!", "Connection to host failed.", null, "OK", null);
				Alert.Show();
				return;
			}

			AppDelegate.AddConnectionToActive(AppDelegate.ActiveRemoteControlSession);
			AppDelegate.AddConnectionToRecent(AppDelegate.ActiveRemoteControlSession);
			AppDelegate.AddConnectionToRecordings(AppDelegate.ActiveRemoteControlSession);

			// LastConnect is stamped only after the connection has succeeded.
			Session.LastConnect = DateTime.Now;

			// The first tab must be a RemoteControlNavigationController; the segue runs only if it
			// holds a view.
			SelectedViewController = ViewControllers[0];
			if (((RemoteControlNavigationController)SelectedViewController).ViewControllers.Length > 0)
			{
				((RemoteControlNavigationController)SelectedViewController).ViewControllers[0].PerformSegue("EnterHostSegue", SelectedViewController);
			}

			Dictionary<string, string> Properties = new Dictionary<string, string>();
			// The event carries the scheme in upper case, so "prx20" is sent as "PRX20".
			Properties["Protocol"] = Session.UrlScheme.ToUpper();
			Analytics.TrackEvent("OpenSession", Properties);

			AppDelegate.SaveSettings();
		}

		/// <summary>
		/// Shows an opened web console on top of the web console tab, the fourth.
		/// </summary>
		public void ShowWebConsoleDirect(WebViewController WebConsoleController, string WebConsoleUrl)
		{
			WebConsoleController.Title = WebConsoleUrl;
			SelectedViewController = ViewControllers[3];
			((UINavigationController)SelectedViewController).PushViewController(WebConsoleController, true);
		}

		private void ReleaseDesignerOutlets()
		{
		}
	}
}
