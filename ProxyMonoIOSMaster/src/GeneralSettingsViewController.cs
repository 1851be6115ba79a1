/*
 * Binds the general settings screen's switches and list-size stepper to
 * Config.UserInterfaceOptions. ReadConfig copies the stored values into the controls once, when
 * the view loads. Every control action calls WriteConfig, which copies all five control values
 * back at once rather than only the one that changed. The list-size label is filled from the
 * stored option, so it is refreshed after the write whenever the stepper moves.
 */
using System;

using UIKit;
using Foundation;
using CoreGraphics;

using System.Net.Sockets;

using Proxy.Mono.IOS.Globals;
using System.Diagnostics;

namespace Proxy.Mono.IOS.Master
{
	public partial class GeneralSettingsViewController : UITableViewController
	{
		#region Override Methods
		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			// Show the current settings
			ReadConfig ();
		}
		#endregion

		#region Private Methods
		private void ReadConfig()
		{
			System.Diagnostics.Debug.WriteLine("MOBILE: Loading config");
			// Update the screen objects
			FormsAuthAutoLogonEntry.On = Config.UserInterfaceOptions.FormsAuthAutoLogon;
			BlankHostScreenEntry.On = Config.UserInterfaceOptions.BlankHostScreen;
			SuppressHostInputEntry.On = Config.UserInterfaceOptions.SuppressHostInput;
			ManageVisualEffectsEntry.On = Config.UserInterfaceOptions.ManageVisualEffects;
			// The stepper value is a double, and WriteConfig casts it back to int, dropping any
			// fraction.
			MaximumListSizeStepper.Value = Config.UserInterfaceOptions.MaximumListSize;

			// Update the display
			UpdateDisplay ();
		}

		private void WriteConfig()
		{
			System.Diagnostics.Debug.WriteLine("MOBILE: Storing config");
			Config.UserInterfaceOptions.FormsAuthAutoLogon = FormsAuthAutoLogonEntry.On;
			Config.UserInterfaceOptions.BlankHostScreen = BlankHostScreenEntry.On;
			Config.UserInterfaceOptions.SuppressHostInput = SuppressHostInputEntry.On;
			Config.UserInterfaceOptions.ManageVisualEffects = ManageVisualEffectsEntry.On;
			Config.UserInterfaceOptions.MaximumListSize = (int)MaximumListSizeStepper.Value;
		}

		/// <summary>
		/// Reads the option rather than the stepper, so it must run after WriteConfig to show a new
		/// stepper value; for example, stepping from 50 to 60 shows 60 only once the write has
		/// happened.
		/// </summary>
		private void UpdateDisplay()
		{
			MaximumListSizeDisplay.Text = Config.UserInterfaceOptions.MaximumListSize.ToString ();
		}
		#endregion

		#region UI Actions
		partial void BlankHostScreenChanged (Foundation.NSObject sender)
		{
			WriteConfig ();
		}

		partial void FormsAuthAutoLogonValueChanged (Foundation.NSObject sender)
		{
			WriteConfig ();
		}

		partial void ManageVisualEffectsValueChanged (Foundation.NSObject sender)
		{
			WriteConfig ();
		}

		partial void MaximumListSizeChanged (Foundation.NSObject sender)
		{
			WriteConfig ();
			UpdateDisplay ();
		}

		partial void SuppressHostInputChanged (Foundation.NSObject sender)
		{
			WriteConfig ();
		}
		#endregion
	}
}
