using System;

using UIKit;
using Foundation;
using CoreGraphics;
using Xamarin;

using System.Net.Sockets;

using ProxyPort.Diagnostics;
using ProxyPort.IOS.Configuration;

namespace Proxy.Mono.IOS.Master
{
	[Register("CredentialsManagementViewController")]
	partial class CredentialsManagementViewController : UITableViewController
	{
		/// <summary>
		/// Fills the two sign-in labels once; the full credential list is refreshed on each
		/// appearance instead.
		/// </summary>
		public override void ViewDidLoad()
		{
            UpdateDisplay();
        }

		public override void ViewDidAppear(bool animated)
		{
            base.ViewDidAppear(animated);
            // Runs on every appearance, so credentials added on another screen show up when
            // returning here.
            DumpCredentials();
		}

		private void DumpCredentials()
        {
            // Cleared first because the loop appends, otherwise entries from the previous visit
            // would repeat.
            CredentialsDisplay.Text = "";

            CredentialCollection Diagnose = CurrentCredentialSet.DumpCredentials();

            foreach (Credential Current in Diagnose)
            {
                // One line per credential in the form "id (type)"; an empty collection leaves the
                // view blank.
                CredentialsDisplay.Text += Current.CredentialId + " (" + Current.CredentialType + ")\n";
            }
            // Asks for the redraw on the main thread, where UIKit views must be updated.
            CredentialsDisplay.PerformSelector(new ObjCRuntime.Selector("setNeedsDisplay"), Foundation.NSThread.MainThread, null, false);
        }

        private void UpdateDisplay()
        {
            // Guid.Empty marks "no sign-in stored" and shows as an empty label instead of a row of
            // zeros.
            if (GatewayCredentialId != Guid.Empty)
            {
                GatewayCredentialsInfoDisplay.Text = GatewayCredentialId.ToString();
            }
            else
            {
                GatewayCredentialsInfoDisplay.Text = "";
            }

            if (WebConsoleCredentialId != Guid.Empty)
            {
                WebConsoleCredentialsInfoDisplay.Text = WebConsoleCredentialId.ToString();
            }
            else
            {
                WebConsoleCredentialsInfoDisplay.Text = "";
            }
        }

        [Outlet]
        UITextView CredentialsDisplay { get; set; }

        [Outlet]
        UILabel GatewayCredentialsInfoDisplay { get; set; }

        [Outlet]
        UILabel WebConsoleCredentialsInfoDisplay { get; set; }
        
        [Action("ClearGatewayCredentialsAction:")]
        void ClearGatewayCredentialsAction(NSObject sender)
        {
            // Clearing means setting the id to Guid.Empty; the label is refreshed right away to
            // match.
            GatewayCredentialId = Guid.Empty;
            UpdateDisplay();
        }

        [Action("ClearWebConsoleCredentialsAction:")]
        void ClearWebConsoleCredentialsAction(NSObject sender)
        {
            WebConsoleCredentialId = Guid.Empty;
            UpdateDisplay();
        }

        void ReleaseDesignerOutlets()
        {
            if (CredentialsDisplay != null)
            {
                CredentialsDisplay.Dispose();
                CredentialsDisplay = null;
            }

            if (GatewayCredentialsInfoDisplay != null)
            {
                GatewayCredentialsInfoDisplay.Dispose();
                GatewayCredentialsInfoDisplay = null;
            }

            if (WebConsoleCredentialsInfoDisplay != null)
            {
                WebConsoleCredentialsInfoDisplay.Dispose();
                WebConsoleCredentialsInfoDisplay = null;
            }
        }
	}
}
