// WARNING
//
// This file has been generated automatically by Xamarin Studio from the outlets and
// actions declared in your storyboard file.
// Manual changes to this file will not be maintained.
//
using Foundation;
using System;
using System.CodeDom.Compiler;
using UIKit;

namespace Proxy.Mono.IOS.Master
{
	[Register ("DebugModulesTableViewCell")]
	partial class DebugModulesTableViewCell
	{
		[Outlet]
		UIKit.UISwitch ModuleDebugEnableEntry { get; set; }

		[Outlet]
		UIKit.UILabel ModuleNameDisplay { get; set; }

		[Action ("EnableAction:")]
		partial void EnableAction (Foundation.NSObject sender);
		
		void ReleaseDesignerOutlets ()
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
