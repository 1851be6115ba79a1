using System;
using Foundation;
using UIKit;
using WebKit;

using Proxy.Mono.IOS.PlatFormInfo;
using Languages;

namespace Proxy.Mono.IOS.Master
{
	public partial class HelpScreen : UIViewController
	{
		#region Public Events
		/// <summary>
		/// Raised after the dismiss animation completes and the web view has been cleared, never on
		/// load.
		/// </summary>
		public event EventHandler Closed;
		#endregion

		public override void DidReceiveMemoryWarning ()
		{
			// Releases the view if it doesn't have a superview.
			base.DidReceiveMemoryWarning ();
		}

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			// Have to set these here because the designer destroys these
			// when a new controller is shown
			WebContentView.BackgroundColor = UIColor.White;

			// The help page is read from the app's bundled resources, so a missing
			// Helpfiles/Index.html shows a blank view rather than throwing here.
			WebContentView.LoadRequest( 
				new NSUrlRequest(
					NSUrl.FromFilename(HostPlatformInfo.Current.ResourcePath + "Helpfiles/Index.html")
				) 
			);
		}

		#region ControllerDismissed handler 
		// Called when the controller is dismissed, for whatever reason
		private void ControllerDismissed()
		{
			// Have to clear this to avoid field corruption
			WebContentView.LoadRequest (new NSUrlRequest (new NSUrl ("about:blank")));
			// Runs as the dismissal completion, so the page is unloaded only after the controller
			// is off screen.
			WebContentView.StopLoading ();

			// Notify anyone that cares that we have closed
			NotifyClosed ();
		}
		#endregion

		#region Private Methods
		private void NotifyClosed()
		{
			// Did anyone register?
			if (Closed != null)
				Closed (this, EventArgs.Empty);
		}
		#endregion

		#region UI Actions
		/// <summary>
		/// Dismissal and the Closed notification go through ControllerDismissed; anything that must
		/// happen on close belongs there.
		/// </summary>
		partial void CloseButton (Foundation.NSObject sender)
		{
			// Close the controller and lose it
			DismissViewController (true, ControllerDismissed);
		}
		#endregion
	}
}
