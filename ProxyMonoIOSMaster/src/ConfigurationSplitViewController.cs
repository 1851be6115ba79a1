/*
 * Attaches a delegate of a nested type to the split view before the base view-loading work runs.
 * The delegate type declares only an empty constructor, so default split-view behavior applies.
 */
using System;

using UIKit;
using Foundation;
using CoreGraphics;
using ObjCRuntime;

using System.Net.Sockets;

namespace Proxy.Mono.IOS.Master
{
	public partial class ConfigurationSplitViewController : UISplitViewController
	{
		#region Overides
		public override void ViewDidLoad ()
		{
			Delegate = new SplitViewDelegate();
			// Pass along
			base.ViewDidLoad ();
		}
		#endregion

		#region Protected/Private Methods
		/// <summary>
		/// Assigned to the split view in ViewDidLoad.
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
