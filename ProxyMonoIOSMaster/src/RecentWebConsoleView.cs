/*
 * Flips a table view vertically and pads its top so that a short list sits at one end.
 */
using System;
using System.CodeDom.Compiler;
using Foundation;
using UIKit;
using System.Runtime.CompilerServices;

namespace Proxy.Mono.IOS.Master
{
	[Register ("RecentWebConsoleView")]
	public class RecentWebConsoleView : UITableView
	{
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
        public RecentWebConsoleView ()
        {
        }

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
        public RecentWebConsoleView (IntPtr handle) : base (handle)
        {
        }

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public override void LayoutSubviews()
		{
			// The insets use the updated ContentSize: a 600-point frame with 200 points of rows
			// gives a 400-point top inset.
			base.LayoutSubviews ();

			// Fix Bottom-Up TableView
			//  flip vertically
			ContentInset = new UIEdgeInsets(Frame.Height - ContentSize.Height, 0, 0, 0);
			// The scale is absolute, not appended, so repeated layouts never stack flips.
			Transform = CoreGraphics.CGAffineTransform.MakeScale(1, -1);
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		void ReleaseDesignerOutlets ()
		{
		}
	}
}
