using Foundation;
using UIKit;

namespace Proxy.Mono.IOS.Master
{
	public partial class ConfigurationSplitViewController : UISplitViewController
	{
		#region Overides
		public override void ViewDidLoad ()
		{
			// Pass along
			base.ViewDidLoad ();
		}
		#endregion

		#region Protected/Private Methods
		/// <summary>
		/// Defined but never assigned to the split view, so it has no effect.
		/// </summary>
		private class SplitViewDelegate : UISplitViewControllerDelegate
		{
			public SplitViewDelegate ()
			{

			}
		}
		#endregion
	}
}
