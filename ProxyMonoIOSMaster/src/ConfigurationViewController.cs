/*
 * Table view controller that refreshes the About version label from the main bundle's info
 * dictionary each time the view appears.
 */
using System;
using Foundation;
using UIKit;

namespace Proxy.Mono.IOS.Master
{
	public partial class ConfigurationViewController : UITableViewController
	{
		#region Override Methods
		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();
		}

		public override void ViewDidAppear (Boolean animated)
		{
			// Pass along
			base.ViewDidAppear (animated);

			// Show the version
			NSObject Version = NSBundle.MainBundle.ObjectForInfoDictionary ("CFBundleShortVersionString");
			// A missing version key yields null, which shows as an empty label.
			AboutVersionDisplay.Text = Version != null ? Version.ToString () : String.Empty;
		}
		#endregion
	}
}
