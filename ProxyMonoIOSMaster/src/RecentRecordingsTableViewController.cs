/*
 * Lists AppDelegate.RecentRecordings, locking the shared list for every read and delete. Unlike
 * the recent hosts list, a selection opens through the MainTabBarController, which also adds the
 * session to the recordings list and moves to the first tab. Deletes go through
 * AppDelegate.RemoveRecentRecording. The table reloads on load, after each delete and on every
 * return to the active state.
 */
using System;
using Foundation;
using UIKit;

namespace Proxy.Mono.IOS.Master
{
	[Register("RecentRecordingsTableViewController")]
	public class RecentRecordingsTableViewController : UITableViewController
	{
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			RefreshTable();
		}

		public override nint RowsInSection(UITableView tableView, nint section)
		{
			lock (AppDelegate.RecentRecordings)
			{
				return AppDelegate.RecentRecordings.Count;
			}
		}

		public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
		{
			// Needs a RecentRecordingsTableViewCell prototype with this identifier in the
			// storyboard.
			RecentRecordingsTableViewCell Cell = (RecentRecordingsTableViewCell)tableView.DequeueReusableCell("RecentRecordingsTableViewCell");
			RemoteControlSessionInfo Entry;
			lock (AppDelegate.RecentRecordings)
			{
				Entry = AppDelegate.RecentRecordings[indexPath.Row];
			}

			Cell.Name = Entry.Name;
			Cell.Username = Entry.Username;
			Cell.GatewayName = Entry.GatewayName;
			return Cell;
		}

		/// <summary>
		/// The entry is copied out under the lock, and the session is opened only after the lock is
		/// released.
		/// </summary>
		public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
		{
			RemoteControlSessionInfo SelectedSession;
			lock (AppDelegate.RecentRecordings)
			{
				SelectedSession = AppDelegate.RecentRecordings[indexPath.Row];
			}

			((MainTabBarController)TabBarController).OpenSessionDirect(SelectedSession);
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

		public override void CommitEditingStyle(UITableView tableView, UITableViewCellEditingStyle editingStyle, NSIndexPath indexPath)
		{
			switch (editingStyle)
			{
				case UITableViewCellEditingStyle.Delete:
					lock (AppDelegate.RecentRecordings)
					{
						// The index lookup and the removal share one lock, so no other locked
						// change can come between them.
						AppDelegate.RemoveRecentRecording(AppDelegate.RecentRecordings[indexPath.Row]);
					}
					RefreshTable();
					break;
			}
		}

		private void RefreshTable()
		{
			// Posts the reload to the main thread whoever calls it.
			InvokeOnMainThread(delegate
			{
				TableView.ReloadData();
			});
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
