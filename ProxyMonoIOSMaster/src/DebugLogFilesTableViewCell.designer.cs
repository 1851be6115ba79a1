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
	[Register ("DebugLogFilesTableViewCell")]
	partial class DebugLogFilesTableViewCell
	{
		[Outlet]
		UIKit.UITextField LogFilesSize { get; set; }

		[Action ("DeleteLogsAction:")]
		partial void DeleteLogsAction (Foundation.NSObject sender);

		[Action ("ShareLogsAction:")]
		partial void ShareLogsAction (Foundation.NSObject sender);
		
		void ReleaseDesignerOutlets ()
		{
		}
	}
}
