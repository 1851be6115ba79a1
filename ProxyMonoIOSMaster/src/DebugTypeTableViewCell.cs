/*
 * Table cell wrapping a segmented control for choosing the logging type. The owner preselects a
 * segment through the write-only DebugType property and receives the user's choice, as a segment
 * index, through DebugTypeEntryChanged.
 */
using System;
using Foundation;
using UIKit;

using Logging;
using PortableSystemConsoleCommon;

using Languages;

using Proxy.Mono.IOS.Globals;

namespace Proxy.Mono.IOS.Master
{
	public partial class DebugTypeTableViewCell : UITableViewCell
	{
		#region Public Events
		public event EventHandler<nint> DebugTypeEntryChanged;
		#endregion

		#region UITableViewCell Override Methods
		/// <summary>
		/// The handler is attached here, once per nib load, when the outlet is already connected.
		/// </summary>
		public override void AwakeFromNib ()
		{
			// Pass along
			base.AwakeFromNib ();
			
			// Handle events
			DebugTypeEntry.ValueChanged += DebugTypeEntry_ValueChanged;
		}
		#endregion

		#region UI Event Handlers
		private void DebugTypeEntry_ValueChanged(Object sender, EventArgs e)
		{
			// Called when the user selects a new logging type
			NotifyDebugTypeEntryChanged(DebugTypeEntry.SelectedSegment);
		}
		#endregion

		#region Public Events
		private void NotifyDebugTypeEntryChanged (nint NewDebugType)
		{
			// Did anyone register?
			if (DebugTypeEntryChanged != null)
				DebugTypeEntryChanged (this, NewDebugType);
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Selecting a segment from code does not fire ValueChanged, so setting this raises no
		/// event.
		/// </summary>
		public nint DebugType
		{
			set
			{
				// Select the specified one
				DebugTypeEntry.SelectedSegment = value;
			}
		}
		#endregion
	}
}
