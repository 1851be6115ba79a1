/*
 * Table cell showing one module name next to a debug switch. The owner sets the name and the
 * switch state through write-only properties and hears back through an event that carries the
 * switch's new on/off value.
 */
using System;

using Foundation;
using UIKit;

using Proxy.Mono.IOS.Globals;

namespace Proxy.Mono.IOS.Master
{
	public partial class DebugModulesTableViewCell : UITableViewCell
	{
		#region Public Events
		public event EventHandler<bool> DebugModuleEnableStateChanged;
		#endregion

		#region Private Methods
		private void NotifyDebugModuleEnableStateChanged(bool NewState)
		{
			// Did anyone register?
			if (DebugModuleEnableStateChanged != null)
				DebugModuleEnableStateChanged (this, NewState);
		}
		#endregion

		#region Public Properties
		public string ModuleName
		{
			set
			{
				ModuleNameDisplay.Text = value;
			}
		}

		public bool ModuleEnabled
		{
			set
			{
				ModuleDebugEnableEntry.On = value;
			}
		}
		#endregion

		#region UI Events handler
		/// <summary>
		/// Only a user toggle reaches here; setting ModuleEnabled from code raises no event.
		/// </summary>
		partial void EnableAction (Foundation.NSObject sender)
		{
			// Notify anyone that cares
			NotifyDebugModuleEnableStateChanged(ModuleDebugEnableEntry.On);
		}
		#endregion
	}
}
