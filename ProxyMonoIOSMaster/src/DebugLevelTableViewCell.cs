using System;
using Foundation;
using UIKit;

using Languages;
using PortableSystemConsoleCommon;

using Proxy.Mono.IOS.Globals;

namespace Proxy.Mono.IOS.Master
{
	public partial class DebugLevelTableViewCell : UITableViewCell
	{
		#region UITableViewCell Override Methods
		public override void AwakeFromNib ()
		{
			// Pass along
			base.AwakeFromNib ();

			// Set up the levels
			SetupDebugLevelDisplay ();

			// Handle events
			DebugLevelEntry.ValueChanged += DebugLevelEntryValueChanged;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// The segment index is the debug level, so this array must stay in ascending level order,
		/// from absent (0) through trace (5).
		/// </summary>
		private void SetupDebugLevelDisplay()
		{
			// Build the debug levels
			String[] DebugLevels = new String[] {
				Languages.Proxy.NameAbsentText,
				Languages.Proxy.NameCriticalText,
				Languages.Proxy.NameErrorText,
				Languages.Proxy.NameWarningText,
				Languages.Proxy.NameInformationText,
				Languages.Proxy.NameTraceText
			};

			// Clean out any previous
			DebugLevelEntry.RemoveAllSegments ();

			// Set them
			for (nint i = 0; i < DebugLevels.Length; i++)
				DebugLevelEntry.InsertSegment (DebugLevels [i], i, false);

			// Select the configured level
			DebugLevelEntry.SelectedSegment = Config.UserInterfaceOptions.DebugLevel;
		}
		#endregion

		#region UI Event Handlers
		private void DebugLevelEntryValueChanged(Object sender, EventArgs e)
		{
			// Called when the user selects a new debug level
			Config.UserInterfaceOptions.DebugLevel = (int)DebugLevelEntry.SelectedSegment;
		}
		#endregion
	}
}
