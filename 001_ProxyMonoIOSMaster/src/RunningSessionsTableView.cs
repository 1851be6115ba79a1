using System;
using System.CodeDom.Compiler;
using Foundation;
using UIKit;
using System.Runtime.CompilerServices;

namespace Proxy.Mono.IOS.Master
{
	/// <summary>
	/// Registered under this name so the storyboard can instantiate it through the handle
	/// constructor.
	/// </summary>
	[Register ("RunningSessionsTableView")]
	public class RunningSessionsTableView : UITableView
	{
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public RunningSessionsTableView (IntPtr handle) : base (handle)
		{
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		void ReleaseDesignerOutlets ()
		{
		}
	}
}
