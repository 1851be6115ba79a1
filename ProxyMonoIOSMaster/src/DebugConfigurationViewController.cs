/*
 * Drives the debug settings table, which holds the module enable switches, the logging type, a
 * debug level segment and a log files cell that can share or delete logs. ViewDidAppear hooks each
 * visible custom cell's events to handlers here. Each handler writes the new value into
 * Config.UserInterfaceOptions and then redraws the visible cells through the set-only
 * UpdatingSwitches or UpdatingLoggingType properties. Sharing zips the .log files under a name
 * taken from the first file's path and the device name, then passes the zip to MFMailSharing.
 * Deleting asks the user first, and a file-deleted callback from DLogFileManagement refreshes the
 * shown log size on the main thread.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Mail;

using Foundation;
using UIKit;

using Languages;
using Logging;
using PortableSystemConsoleCommon;
using ProxyPortable.Utilities.Compression;
using ProxyPortableLibrary;

using Proxy.Mono.IOS.Globals;
using Proxy.Mono.IOS.HelperClasses;

namespace Proxy.Mono.IOS.Master
{
	public partial class DebugConfigurationViewController : UITableViewController
	{
		#region Private Methods
		/// <summary>
		/// A set-only property used as a refresh trigger. The assigned value is passed on only when
		/// a debug type cell is visible, and it is ignored otherwise. Cells that are not currently
		/// visible are not updated here.
		/// </summary>
		private bool UpdatingSwitches
		{
			set {
				// Each module cell's Tag is its index into DebugModuleEnableList, so the list
				// needs an entry for every tag in use.
				foreach (UITableViewCell Cell in TableView.VisibleCells)
				{
					// Is this our special cell?
					if (Cell is DebugModulesTableViewCell)
					{
						// Cast it to our cell type
						DebugModulesTableViewCell ModuleCell = (DebugModulesTableViewCell)Cell;

						// Set the value
						ModuleCell.ModuleEnabled = Config.UserInterfaceOptions.DebugModuleEnableList[ModuleCell.Tag];
					}
					
					// Is this our special cell?
					else if(Cell is DebugLogFilesTableViewCell)
					{
						((DebugLogFilesTableViewCell)Cell).ShowLogsSize();
					}
					
					// Is this our special cell?
					else if(Cell is DebugTypeTableViewCell)
					{
						// This hands off to UpdatingLoggingType, which walks all visible cells
						// again and so refreshes the module and log file cells a second time as
						// well.
						UpdatingLoggingType = value;
					}
				}
			}
		}

		/// <summary>
		/// Also set-only. It refreshes every visible module, log files and debug type cell from the
		/// stored options, and the debug type cell shows Config.UserInterfaceOptions.LoggingType.
		/// </summary>
		bool UpdatingLoggingType
		{
			set
			{
				foreach (UITableViewCell Cell in TableView.VisibleCells)
				{
					// Is this our special cell?
					if (Cell is DebugModulesTableViewCell)
					{
						// Cast it to our cell type
						DebugModulesTableViewCell ModuleCell = 
							(DebugModulesTableViewCell)Cell;

						// Set the value
						ModuleCell.ModuleEnabled = Config.UserInterfaceOptions.DebugModuleEnableList [ModuleCell.Tag];
					}

					// Is this our special cell?
					else if(Cell is DebugLogFilesTableViewCell)
					{
						((DebugLogFilesTableViewCell)Cell).ShowLogsSize();
					}

					else if(Cell is DebugTypeTableViewCell)
					{
						((DebugTypeTableViewCell)Cell).DebugType = Config.UserInterfaceOptions.LoggingType;
					}
				}
			}
		}
		#endregion

		#region Override Methods
		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			// Clamps the stored level to the segment range 0 to 3; for example, 7 becomes 3 and -1
			// becomes 0.
			DebugLevelEntry.SelectedSegment = Math.Max(0, Math.Min(Config.UserInterfaceOptions.DebugLevel, 3));

			// Register for file deleted 
			DLogFileManagement.OnLogFileDeleted += () =>
			{
				// All files are now deleted, update size
				InvokeOnMainThread (() => 
				{
					// The cell update runs inside InvokeOnMainThread because UIKit views must be
					// changed on the main thread. Only the log files cell's size display is
					// refreshed.
					foreach (UITableViewCell cell in TableView.VisibleCells)
					{
						if(cell is DebugLogFilesTableViewCell)
						{
							(cell as DebugLogFilesTableViewCell).ShowLogsSize();
						}
					}
				});
			};
		}

		public override void ViewDidAppear (Boolean animated)
		{
			// Pass along
			base.ViewDidAppear (animated);

			// Hook up the cell events
			foreach (UITableViewCell Cell in TableView.VisibleCells)
			{
				if (Cell is DebugModulesTableViewCell)
				{
					DebugModulesTableViewCell ModuleCell = (DebugModulesTableViewCell)Cell;
					// Removing each handler before adding it keeps it attached once, even when the
					// same cell is visible on repeated appearances.
					ModuleCell.DebugModuleEnableStateChanged -= EnableStateChange;
					ModuleCell.DebugModuleEnableStateChanged += EnableStateChange;
				}
				else if (Cell is DebugLogFilesTableViewCell)
				{
					DebugLogFilesTableViewCell LogFilesCell = (DebugLogFilesTableViewCell)Cell;
					LogFilesCell.ShareLogsClicked -= DebugLogFilesCell_ShareLogsClicked;
					LogFilesCell.ShareLogsClicked += DebugLogFilesCell_ShareLogsClicked;
					LogFilesCell.DeleteLogsClicked -= DebugLogFilesCell_DeleteLogsClicked;
					LogFilesCell.DeleteLogsClicked += DebugLogFilesCell_DeleteLogsClicked;
				}
				else if (Cell is DebugTypeTableViewCell)
				{
					DebugTypeTableViewCell TypeCell = (DebugTypeTableViewCell)Cell;
					TypeCell.DebugTypeEntryChanged -= DebugTypeEntry_SelectedIndexChanged;
					TypeCell.DebugTypeEntryChanged += DebugTypeEntry_SelectedIndexChanged;
				}
			}

			// Refresh the cells
			UpdatingSwitches = true;
		}
		#endregion

		#region DebugLogFilesCell events handler
		/// <summary>
		/// Logs are deleted only if the user picks the delete action, and the cancel action does
		/// nothing. Size labels are refreshed by the OnLogFileDeleted handler registered in
		/// ViewDidLoad, not here.
		/// </summary>
		void DebugLogFilesCell_DeleteLogsClicked (object sender, DebugLogFilesTableViewCell e)
		{
			// Ask the user
			UIAlertController PreOptionSelectionAlert = UIAlertController.Create (
				 Languages.Proxy.Alert_PromptText,
				 String.Empty,
				 UIAlertControllerStyle.Alert);

			PreOptionSelectionAlert.AddAction (UIAlertAction.Create (Languages.Proxy.Alert_DeleteLogsUIText, 
				UIAlertActionStyle.Default, x =>
				{
					// Delete all logs from storage
					DLogFileManagement.DeleteAllLogs ();
				}));
			PreOptionSelectionAlert.AddAction (UIAlertAction.Create (Languages.Proxy.Alert_DontDeleteLogsUIText, 
				UIAlertActionStyle.Cancel, null));

			// Display alert 
			PresentViewController (PreOptionSelectionAlert, true, null);
		}

		void DebugLogFilesCell_ShareLogsClicked (object sender, EventArgs e)
		{		
			// An archive directory under the log directory is created if it is absent, and it is
			// removed recursively after the zip is written.
			String oldLogDirectoryName = DCommonConstants.LOGFILES_ArchiveDirName;

			// Create archive file first
			string oldLogDirectoryPath = DDebugLogging.LogFileDirectory + Path.DirectorySeparatorChar + 
			                                   oldLogDirectoryName;
			// Make the old log directory if it does not exist
			if (!Directory.Exists (oldLogDirectoryPath))
				Directory.CreateDirectory (oldLogDirectoryPath);

			// Only the log files are shared, and with none there is nothing to share; listing
			// order comes from the file system.
			String[] LogFiles = Directory.GetFiles (DDebugLogging.LogFileDirectory, "*.log");
			if (LogFiles.Length == 0)
				return;
			// Takes the 10 characters that end 13 characters before the end of the first file
			// path, for use in the zip name. For a 60-character path, that is indices 37 to 46. A
			// path shorter than 23 characters makes Substring throw ArgumentOutOfRangeException.
			var CurDebugLoggingTime = LogFiles[0].Substring (LogFiles[0].Length - 23, 10);
			var SendLogFilesFileName = "LogFiles (" +  CurDebugLoggingTime + " " + UIDevice.CurrentDevice.Name + ").zip";
			string SendLogFilesFilePath = DDebugLogging.LogFileDirectory + Path.DirectorySeparatorChar + SendLogFilesFileName;

			GzipCompression gzip = new GzipCompression ();
			// The zip is written into the log directory itself. Its .zip extension keeps it out of
			// the *.log listing on the next share.
			gzip.CompressFiles( false, SendLogFilesFilePath, LogFiles );

			// Delete logs directory
			if (Directory.Exists (oldLogDirectoryPath))
			{
				Directory.Delete (oldLogDirectoryPath, true);
			}

			// The subject combines the app version, unique ID, device name and user name. The
			// recipient comes from the server's support email config value.
			String encodedSubj = MFMailSharing.getSubjectString (PlatformServices.Current.GetServer().AppVersion, 
			                                                     Config.UserInterfaceOptions.UniqueID,
			                                                     UIDevice.CurrentDevice.Name,
			                                                     Config.UserInterfaceOptions.MyUserName);
			
			MFMailSharing.SendMail (PlatformServices.Current.GetServer().GetConfigValue(DTCPConstants.PRXPROP_SupportEmail),
			                        encodedSubj,
			                        SendLogFilesFilePath,
			                        SendLogFilesFileName);
		}

		/// <summary>
		/// The sender's Tag picks the list entry to change. The refresh that follows then resets
		/// every visible module switch from the list.
		/// </summary>
		void EnableStateChange (object sender, bool NewState)
		{
			// Set
			Config.UserInterfaceOptions.DebugModuleEnableList [((DebugModulesTableViewCell)sender).Tag] = NewState;

			// Update
			UpdatingSwitches = false;
		}
		#endregion

		#region DebugType Methods
		void SelectDebugTypeEntryByFlags (ulong flags)
		{
		}

		/// <summary>
		/// NewDebugType is stored as it is in LoggingType. Redrawing from the options then also
		/// sets the type cell to the stored value.
		/// </summary>
		void DebugTypeEntry_SelectedIndexChanged (object sender, nint NewDebugType)
		{
			// Called when the user selects a new debug type
			Config.UserInterfaceOptions.LoggingType = NewDebugType;
		
			// Update
			UpdatingLoggingType = false;
		}
		#endregion
	}
}
