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
	[Register ("CredentialsManagementViewController")]
	partial class CredentialsManagementViewController
	{
		[Outlet]
		UIKit.UITextView CredentialsDisplay { get; set; }

		[Outlet]
		UIKit.UILabel GatewayCredentialsInfoDisplay { get; set; }

		[Outlet]
		UIKit.UILabel WebConsoleCredentialsInfoDisplay { get; set; }

		[Action ("ClearGatewayCredentialsAction:")]
		partial void ClearGatewayCredentialsAction (Foundation.NSObject sender);

		[Action ("ClearWebConsoleCredentialsAction:")]
		partial void ClearWebConsoleCredentialsAction (Foundation.NSObject sender);
		
		void ReleaseDesignerOutlets ()
		{
			if (CredentialsDisplay != null)
			{
				CredentialsDisplay.Dispose();
				CredentialsDisplay = null;
			}

			if (GatewayCredentialsInfoDisplay != null)
			{
				GatewayCredentialsInfoDisplay.Dispose();
				GatewayCredentialsInfoDisplay = null;
			}

			if (WebConsoleCredentialsInfoDisplay != null)
			{
				WebConsoleCredentialsInfoDisplay.Dispose();
				WebConsoleCredentialsInfoDisplay = null;
			}
		}
	}
}
