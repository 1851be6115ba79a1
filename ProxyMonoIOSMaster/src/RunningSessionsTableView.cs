/*
 * A designer-registered table view whose only behavior is subscribing a refresh handler to the
 * app-wide session change event.
 */
using System;
using System.CodeDom.Compiler;
using Foundation;
using UIKit;
using System.Runtime.CompilerServices;

namespace Proxy.Mono.IOS.Master
{
	[Register ("RunningSessionsTableView")]
	public class RunningSessionsTableView : UITableView
	{
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public RunningSessionsTableView (IntPtr handle) : base (handle)
		{
		}

		/// <summary>
		/// The handler runs each time a session joins or leaves AppDelegate.ActiveSessions.
		/// </summary>
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void AttachRefreshHandler (EventHandler RefreshHandler)
		{
			// The event is static, so every call adds one more subscription, and the handler stays
			// referenced beyond this view.
			AppDelegate.ActiveSessionsChanged += RefreshHandler;
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		void ReleaseDesignerOutlets ()
		{
		}
	}
}
