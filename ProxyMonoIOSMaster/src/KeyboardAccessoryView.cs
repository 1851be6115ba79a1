/*
 * A designer-bound view whose Control, Shift, Alt and Windows buttons act as latching modifiers
 * for the on-screen keyboard. Tapping a button flips its selected look and adds or removes a
 * KeyInfo in the shared KeyMapper.PressedModifierKeys list. A KeyboardIntercepter built with the
 * same KeyMapper returns that same list from GetSelectedKeys, and that is how the modifiers reach
 * KeyboardSender. KeyMapper has to be set before any tap or Clear, because every modifier setter
 * writes through it.
 */
using System;
using System.CodeDom.Compiler;
using Foundation;
using UIKit;
using System.Runtime.CompilerServices;

using Proxy.Mono.ClientSDK.PrxRC;

namespace Proxy.Mono.IOS.Master
{
	[Register ("KeyboardAccessoryView")]
	public class KeyboardAccessoryView : UIView
	{
		OutboundManager outboundMgr;
		bool altSelected;
		bool controlSelected;
		bool shiftSelected;
		bool windowsSelected;
		KeyMapper keyMapper;

		public OutboundManager OutboundMgr
		{
			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			set { outboundMgr = value; }
		}

		public KeyMapper KeyMapper
		{
			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			set { keyMapper = value; }
		}

		/// <summary>
		/// Each modifier is reset on both sides, the button highlight and the key list; setting a
		/// button's Selected alone would leave its key in PressedModifierKeys.
		/// </summary>
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void Clear()
		{
			ControlButton.Selected = false;
			ControlSelected = false;
			ShiftButton.Selected = false;
			ShiftSelected = false;
			AltButton.Selected = false;
			AltSelected = false;
			WindowsButton.Selected = false;
			WindowsSelected = false;
		}

		/// <summary>
		/// This property is write-only: true adds a Control KeyInfo and false removes one. Removal
		/// depends on KeyInfo equality matching a newly built instance, and adding twice leaves two
		/// entries because a List allows duplicates.
		/// </summary>
		public bool ControlSelected
		{
			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			set
			{
				if(value == true)
				{
					keyMapper.PressedModifierKeys.Add (new KeyInfo(System.Windows.Forms.Keys.Control));
				}
				else
				{
					keyMapper.PressedModifierKeys.Remove(new KeyInfo(System.Windows.Forms.Keys.Control));
				}
			}
		}

		public bool ShiftSelected
		{
			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			set
			{
				if(value == true)
				{
					keyMapper.PressedModifierKeys.Add (new KeyInfo(System.Windows.Forms.Keys.Shift));
				}
				else
				{
					keyMapper.PressedModifierKeys.Remove(new KeyInfo(System.Windows.Forms.Keys.Shift));
				}
			}
		}

		public bool AltSelected
		{
			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			set
			{
				if(value == true)
				{
					keyMapper.PressedModifierKeys.Add (new KeyInfo(System.Windows.Forms.Keys.Alt));
				}
				else
				{
					keyMapper.PressedModifierKeys.Remove(new KeyInfo(System.Windows.Forms.Keys.Alt));
				}
			}
		}

		public bool WindowsSelected
		{
			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			set
			{
				if(value == true)
				{
					keyMapper.PressedModifierKeys.Add (new KeyInfo(System.Windows.Forms.Keys.Cancel));
				}
				else
				{
					keyMapper.PressedModifierKeys.Remove(new KeyInfo(System.Windows.Forms.Keys.Cancel));
				}
			}
		}

		/// <summary>
		/// The designer binds these outlets by name; they are null until the view is loaded and
		/// again after ReleaseDesignerOutlets.
		/// </summary>
		[Outlet]
		UIButton AltButton { get; [MethodImplAttribute (MethodImplOptions.NoInlining)] set; }

		[Outlet]
		UIButton ControlButton { get; [MethodImplAttribute (MethodImplOptions.NoInlining)] set; }

		[Outlet]
		UIButton MenuButton { get; [MethodImplAttribute (MethodImplOptions.NoInlining)] set; }

		[Outlet]
		UIButton ShiftButton { get; [MethodImplAttribute (MethodImplOptions.NoInlining)] set; }

		[Outlet]
		UIButton WindowsButton { get; [MethodImplAttribute (MethodImplOptions.NoInlining)] set; }

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public KeyboardAccessoryView () {}

		/// <summary>
		/// Used when the native view already exists, as when the view is loaded from its interface
		/// file; the handle goes to UIView unchanged.
		/// </summary>
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public KeyboardAccessoryView (IntPtr Handle) :
			base (Handle) {}

		/// <summary>
		/// Modifiers are cleared before dismissing so that no latched key carries over to later
		/// typing; EndEditing(true) forces whichever field in the key window is editing to resign.
		/// </summary>
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		[Action ("CloseAction:")]
		void CloseAction (Foundation.NSObject sender)
		{
			Clear ();
			UIApplication.SharedApplication.KeyWindow.EndEditing (true);
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		[Action ("KeyPressAction:")]
		void KeyPressAction (Foundation.NSObject sender)
		{
			// The tapped modifier button flips, and its key joins or leaves the pressed modifiers.
			if (sender == ControlButton)
				ControlSelected = ControlButton.Selected = !ControlButton.Selected;
			else if (sender == ShiftButton)
				ShiftSelected = ShiftButton.Selected = !ShiftButton.Selected;
			else if (sender == AltButton)
				AltSelected = AltButton.Selected = !AltButton.Selected;
			else if (sender == WindowsButton)
				WindowsSelected = WindowsButton.Selected = !WindowsButton.Selected;
		}

		/// <summary>
		/// Disposes and nulls each outlet; the null checks let this run more than once.
		/// </summary>
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		void ReleaseDesignerOutlets ()
		{
			if (MenuButton != null) {
				MenuButton.Dispose ();
				MenuButton = null;
			}

			if (AltButton != null) {
				AltButton.Dispose ();
				AltButton = null;
			}

			if (ControlButton != null) {
				ControlButton.Dispose ();
				ControlButton = null;
			}

			if (ShiftButton != null) {
				ShiftButton.Dispose ();
				ShiftButton = null;
			}

			if (WindowsButton != null) {
				WindowsButton.Dispose ();
				WindowsButton = null;
			}
		}
	}
}
