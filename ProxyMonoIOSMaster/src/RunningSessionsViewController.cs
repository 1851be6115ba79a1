/*
 * Lists AppDelegate.ActiveSessions, locking the shared list for each read. The table reloads on
 * load, whenever the app becomes active, and whenever MainTableView raises its refresh event. A
 * selected session reopens through the parent RemoteControlNavigationController, which makes a new
 * session built from it the active one.
 */
using System;
using Foundation;
using UIKit;
using Microsoft.AppCenter.Analytics;

namespace Proxy.Mono.IOS.Master
{
	[Register("RunningSessionsViewController")]
	public class RunningSessionsViewController : UITableViewController
	{
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			// The handler is attached once, when the view loads, and routes list changes to
			// RefreshTable.
			MainTableView.AttachRefreshHandler(HandleActiveListChanged);

			RefreshTable();
		}

		public override nint RowsInSection(UITableView tableView, nint section)
		{
			lock (AppDelegate.ActiveSessions)
			{
				return AppDelegate.ActiveSessions.Count;
			}
		}

		public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
		{
			// Needs a RunningSessionsTableViewCell prototype with this identifier.
			RunningSessionsTableViewCell Cell = (RunningSessionsTableViewCell)tableView.DequeueReusableCell("RunningSessionsTableViewCell");
			RemoteControlSessionInfo Entry;
			lock (AppDelegate.ActiveSessions)
			{
				Entry = AppDelegate.ActiveSessions[indexPath.Row];
			}

			Cell.Name = Entry.Name;
			Cell.Username = Entry.Username;
			Cell.GatewayName = Entry.GatewayName;
			return Cell;
		}

		/// <summary>
		/// The row is looked up under the lock; the cast of ParentViewController throws if the
		/// parent is of any other type.
		/// </summary>
		public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
		{
			RemoteControlSessionInfo SelectedSession;
			lock (AppDelegate.ActiveSessions)
			{
				SelectedSession = AppDelegate.ActiveSessions[indexPath.Row];
			}

			((RemoteControlNavigationController)ParentViewController).OpenSessionDirect(SelectedSession);
		}

		NSObject becameActiveObserver;

		public override void ViewDidAppear(bool animated)
		{
			base.ViewDidAppear(animated);
			// The observer of an earlier appearance is removed first, so one stays.
			becameActiveObserver?.Dispose();
			becameActiveObserver = UIApplication.Notifications.ObserveDidBecomeActive(ApplicationBecameActiveAction);
		}

		public void ApplicationBecameActiveAction(NSNotification Notification)
		{
			RefreshTable();
		}

		private void RefreshTable()
		{
			// Posts the reload to the main thread, whichever thread raised the refresh event.
			InvokeOnMainThread(delegate
			{
				TableView.ReloadData();
			});
		}

		private void HandleActiveListChanged(object sender, EventArgs e)
		{
			RefreshTable();
		}

		[Outlet]
		RunningSessionsTableView MainTableView { get; set; }

		private void ReleaseDesignerOutlets()
		{
			if (MainTableView != null)
			{
				MainTableView.Dispose();
				MainTableView = null;
			}
		}
	}
}
