/*
 * Table cell that shows a summary of the log file sizes when loaded from the nib. It turns its
 * share and delete buttons into events, leaving the sharing and deleting to whoever subscribes.
 */
using System;
using Foundation;
using UIKit;

using Languages;
using Logging;
using Proxy.Mono.IOS.Globals;

namespace Proxy.Mono.IOS.Master
{
	public partial class DebugLogFilesTableViewCell : UITableViewCell
    {
		#region Public Events
		public event EventHandler ShareLogsClicked;
		/// <summary>
		/// The cell is passed both as sender and as the typed argument.
		/// </summary>
		public event EventHandler<DebugLogFilesTableViewCell> DeleteLogsClicked;
		#endregion
		
		#region Private Methods

		private void NotifyShareLogsClicked()
		{
			// Did anyone register?
			if (ShareLogsClicked != null)
				ShareLogsClicked (this, EventArgs.Empty);
		}

		private void NotifyDeleteLogsClicked()
		{
			// Did anyone register?
			if (DeleteLogsClicked != null)
				DeleteLogsClicked (this, this);
		}
		#endregion

		#region UITableViewCell Override Methods
		public override void AwakeFromNib ()
		{
			// Pass along
			base.AwakeFromNib ();

			// Display sizes
			ShowLogsSize ();
		}

		/// <summary>
		/// Public so the owner can refresh the size text later, since AwakeFromNib sets it only
		/// once.
		/// </summary>
		public void ShowLogsSize()
		{
			LogFilesSize.Text = DLogFileManagement.LogFileSizeSummaryString ();
		}
		#endregion
		
		#region Properties Actions
		partial void ShareLogsAction (Foundation.NSObject sender)
		{
			// Share the logs
			NotifyShareLogsClicked ();
		}

		partial void DeleteLogsAction (Foundation.NSObject sender)
		{
			// Delete the logs
			NotifyDeleteLogsClicked ();
		}
		#endregion
	}
}
