/*
 * Opens a remote control session from within this navigation stack. It drops any active session
 * and stores the new one in AppDelegate only if its connection works. It then adds the session to
 * the active and recent lists and builds a RemoteControlViewController from the iPhone storyboard
 * with the session set. Finally it segues from the top view controller.
 */
using System;
using UIKit;
using Foundation;

namespace Proxy.Mono.IOS.Master
{
	[Register("RemoteControlNavigationController")]
	public class RemoteControlNavigationController : UINavigationController
	{
		public void OpenSessionDirect(RemoteControlSessionInfo Session)
		{
			//Override the active session if one is loaded
			if (AppDelegate.ActiveRemoteControlSession != null)
			{
				AppDelegate.ActiveRemoteControlSession.HandBackTouchEvents();
				AppDelegate.ActiveRemoteControlSession = null;
			}

			RemoteControlView LocalRemoteControlView = new RemoteControlView();
			AppDelegate.ActiveRemoteControlSession = new RemoteControlClientSession(Session, LocalRemoteControlView);

			// On failure nothing is added or saved; only an alert is shown.
			if (AppDelegate.ActiveRemoteControlSession.Error)
			{
				AppDelegate.ActiveRemoteControlSession = null;
				UIAlertView Alert = new UIAlertView("Failed!", "Connection to host failed.", null, "OK", null);
				Alert.Show();
				return;
			}

			AppDelegate.AddConnectionToActive(AppDelegate.ActiveRemoteControlSession);
			AppDelegate.AddConnectionToRecent(AppDelegate.ActiveRemoteControlSession);

			Session.LastConnect = DateTime.Now;

			RemoteControlViewController DestViewController = (RemoteControlViewController)(UIStoryboard.FromName("MainStoryboard_iPhone", null).InstantiateViewController("RemoteControlViewController"));
			DestViewController.RemoteControlSession = AppDelegate.ActiveRemoteControlSession;

			// The controller built above is passed as the segue sender.
			TopViewController.PerformSegue("EnterHostSegue", DestViewController);

			AppDelegate.SaveSettings();
		}

		private void ReleaseDesignerOutlets()
		{
		}
	}
}
