/*
 * Lists AppDelegate.RecentHosts, locking the shared list around every read and delete. Selecting a
 * row opens that host through the parent RemoteControlNavigationController. Swiping to delete
 * removes the host through AppDelegate. The table reloads on load, after a delete and whenever the
 * app becomes active.
 */
using System;
using Foundation;
using UIKit;

namespace Proxy.Mono.IOS.Master
{
	[Register("RecentHostsTableViewController")]
	public class RecentHostsTableViewController : UITableViewController
	{
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			RefreshTable();
		}

		public override nint RowsInSection(UITableView tableView, nint section)
		{
			lock (AppDelegate.RecentHosts)
			{
				return AppDelegate.RecentHosts.Count;
			}
		}

		public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
		{
			// The identifier must name a RecentHostsTableViewCell prototype in the storyboard.
			RecentHostsTableViewCell Cell = (RecentHostsTableViewCell)tableView.DequeueReusableCell("RecentHostsTableViewCell");
			RemoteControlSessionInfo Entry;
			lock (AppDelegate.RecentHosts)
			{
				Entry = AppDelegate.RecentHosts[indexPath.Row];
			}

			Cell.Name = Entry.Name;
			// Shows the scheme upper-cased, as PRX20 for prx20.
			Cell.ProtocolInfo = Entry.UrlScheme.ToUpper();
			Cell.Username = Entry.Username;
			Cell.GatewayName = Entry.GatewayName;
			return Cell;
		}

		/// <summary>
		/// Assumes the parent is a RemoteControlNavigationController; any other parent makes the
		/// cast throw.
		/// </summary>
		public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
		{
			RemoteControlSessionInfo SelectedSession;
			lock (AppDelegate.RecentHosts)
			{
				SelectedSession = AppDelegate.RecentHosts[indexPath.Row];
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

		public override void CommitEditingStyle(UITableView tableView, UITableViewCellEditingStyle editingStyle, NSIndexPath indexPath)
		{
			switch (editingStyle)
			{
				case UITableViewCellEditingStyle.Delete:
					lock (AppDelegate.RecentHosts)
					{
						// The row is looked up and removed while the lock is held, so the index
						// and the entry match.
						AppDelegate.RemoveRecentHost(AppDelegate.RecentHosts[indexPath.Row]);
					}
					RefreshTable();
					break;
			}
		}

		private void RefreshTable()
		{
			// The reload is posted to the main thread whichever thread calls this.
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
