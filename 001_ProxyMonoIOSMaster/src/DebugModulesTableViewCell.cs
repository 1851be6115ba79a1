using System;

using UIKit;
using Foundation;
using CoreGraphics;
using Xamarin;

using System.Net.Sockets;

namespace Proxy.Mono.IOS.Master
{
	/// <summary>
	/// Table cell with one switch that turns info logging on or off for a single module; the owner
	/// subscribes to the change event.
	/// </summary>
	[Register("DebugModulesTableViewCell")]
	public class DebugModulesTableViewCell : UITableViewCell
	{
		public event EventHandler<bool> DebugModuleEnableStateChanged;
		public string ModuleName { set { ModuleNameDisplay.Text = value; } }
		public bool ModuleEnabled { set { ModuleDebugEnableEntry.On = value; } }

		void NotifyDebugModuleEnableStateChanged(bool NewState)
		{
			// Copying the delegate to a local first means a handler removed between the null check
			// and the call cannot cause a null call.
			EventHandler<bool> EnableStateChanged = DebugModuleEnableStateChanged;
			if (EnableStateChanged != null)
				EnableStateChanged(this, NewState);
		}

		[Outlet]
		UISwitch ModuleDebugEnableEntry { get; set; }

		[Outlet]
		UILabel ModuleNameDisplay { get; set; }

		[Action("EnableAction:")]
		private void EnableAction(NSObject sender)
		{
			// Passes the switch state after the tap, so the event carries the new value rather
			// than a toggle.
			NotifyDebugModuleEnableStateChanged(ModuleDebugEnableEntry.On);
		}

		void ReleaseDesignerOutlets()
		{
			if (ModuleDebugEnableEntry != null)
			{
				ModuleDebugEnableEntry.Dispose();
				ModuleDebugEnableEntry = null;
			}

			if (ModuleNameDisplay != null)
			{
				ModuleNameDisplay.Dispose();
				ModuleNameDisplay = null;
			}
		}
	}
}
