using System;

using UIKit;
using Foundation;
using CoreGraphics;
using Xamarin;

using System.Net.Sockets;

using ProxyPort.IOS.Configuration;
using System.Diagnostics;

namespace Proxy.Mono.IOS.Master
{
	[Register("GeneralSettingsViewController")]
	public class GeneralSettingsViewController : UITableViewController
	{
		/// <summary>
		/// Loads stored values into the controls before drawing the size label, so the label shows
		/// the stored size.
		/// </summary>
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
            ReadConfig();
            UpdateDisplay();
        }

        private void ReadConfig()
        {
            Debug.WriteLine("MOBILE: Loading config");
            // The controls only mirror ConfigurationModel.Current; any change is written back at
            // once by WriteConfig.
            FormsAuthAutoLogonEntry.On = ConfigurationModel.Current.Credentials.FormsAuthAutoSsoEnabled;
            ManageVisualEffectsEntry.On = ConfigurationModel.Current.ManageVisualEffects;

            // The stepper's own minimum, maximum and step bound the list size that can be chosen
            // here.
            MaximumListSizeStepper.Value = ConfigurationModel.Current.MaximumListSize;
        }

        private void WriteConfig()
        {
            Debug.WriteLine("MOBILE: Storing config");
            // All three settings are written on any single change, so the controls must already
            // hold the loaded values, as ReadConfig ensures in ViewDidLoad.
            ConfigurationModel.Current.Credentials.FormsAuthAutoSsoEnabled = FormsAuthAutoLogonEntry.On;
            ConfigurationModel.Current.ManageVisualEffects = ManageVisualEffectsEntry.On;

            // The stepper value is a double and is cut to int, so a value of 25.0 is stored as 25.
            ConfigurationModel.Current.MaximumListSize = (int)MaximumListSizeStepper.Value;
        }

        private void UpdateDisplay()
        {
            // Shows the stored size, not the stepper value, so the label reflects what was
            // actually saved.
            MaximumListSizeDisplay.Text = ConfigurationModel.Current.MaximumListSize.ToString();
        }

        [Outlet]
        UISwitch FormsAuthAutoLogonEntry { get; set; }

        [Outlet]
        UISwitch ManageVisualEffectsEntry { get; set; }

        [Outlet]
        UILabel MaximumListSizeDisplay { get; set; }

        [Outlet]
        UIStepper MaximumListSizeStepper { get; set; }

        [Action("FormsAuthAutoLogonValueChanged:")]
        void FormsAuthAutoLogonValueChanged(NSObject sender)
        {
            WriteConfig();
        }

        [Action("ManageVisualEffectsValueChanged:")]
        void ManageVisualEffectsValueChanged(NSObject sender)
        {
            WriteConfig();
        }

        [Action("MaximumListSizeChanged:")]
        void MaximumListSizeChanged(NSObject sender)
        {
            WriteConfig();
            // Write comes first so the label reads back the new size.
            UpdateDisplay();
        }

        void ReleaseDesignerOutlets()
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
