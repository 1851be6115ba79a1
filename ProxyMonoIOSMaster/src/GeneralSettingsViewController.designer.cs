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
	[Register ("GeneralSettingsViewController")]
	partial class GeneralSettingsViewController
	{
		[Outlet]
		UIKit.UISwitch BlankHostScreenEntry { get; set; }

		[Outlet]
		UIKit.UISwitch FormsAuthAutoLogonEntry { get; set; }

		[Outlet]
		UIKit.UISwitch ManageVisualEffectsEntry { get; set; }

		[Outlet]
		UIKit.UILabel MaximumListSizeDisplay { get; set; }

		[Outlet]
		UIKit.UIStepper MaximumListSizeStepper { get; set; }

		[Outlet]
		UIKit.UISwitch SuppressHostInputEntry { get; set; }

		[Action ("BlankHostScreenChanged:")]
		partial void BlankHostScreenChanged (Foundation.NSObject sender);

		[Action ("FormsAuthAutoLogonValueChanged:")]
		partial void FormsAuthAutoLogonValueChanged (Foundation.NSObject sender);

		[Action ("ManageVisualEffectsValueChanged:")]
		partial void ManageVisualEffectsValueChanged (Foundation.NSObject sender);

		[Action ("MaximumListSizeChanged:")]
		partial void MaximumListSizeChanged (Foundation.NSObject sender);

		[Action ("SuppressHostInputChanged:")]
		partial void SuppressHostInputChanged (Foundation.NSObject sender);
		
		void ReleaseDesignerOutlets ()
		{
			if (FormsAuthAutoLogonEntry != null)
			{
				FormsAuthAutoLogonEntry.Dispose();
				FormsAuthAutoLogonEntry = null;
			}

			if (ManageVisualEffectsEntry != null)
			{
				ManageVisualEffectsEntry.Dispose();
				ManageVisualEffectsEntry = null;
			}

			if (MaximumListSizeDisplay != null)
			{
				MaximumListSizeDisplay.Dispose();
				MaximumListSizeDisplay = null;
			}

			if (MaximumListSizeStepper != null)
			{
				MaximumListSizeStepper.Dispose();
				MaximumListSizeStepper = null;
			}
		}
	}
}
