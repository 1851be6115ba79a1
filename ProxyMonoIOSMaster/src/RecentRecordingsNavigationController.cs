/*
 * Navigation controller for the recordings tab that only passes its appearance event on to UIKit.
 */
using UIKit;
using Foundation;

namespace Proxy.Mono.IOS.Master
{
	[Register("RecentRecordingsNavigationController")]
	public class RecentRecordingsNavigationController : UINavigationController
	{
		public override void ViewDidAppear(bool animated)
		{
			base.ViewDidAppear(animated);
		}

		private void ReleaseDesignerOutlets()
		{
		}
	}
}
