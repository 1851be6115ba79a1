/*
 * Shows and clears the cached credentials for the current server. Each time the view appears,
 * UpdateDisplay writes a fixed-width text table of the cookies in Config.HttpCookieStore. It also
 * reports whether credentials are cached for the remote proxy hostname and for the web console
 * hostname. Each clear action logs an app event, asks CDataCache to drop the credentials for one
 * of those two hostnames, and then refreshes the display so the labels match the cache.
 */
using System;
using Foundation;
using UIKit;
using Languages;
using Logging;
using System.Text;
using ProxyPortable;

using Proxy.Mono.IOS.Globals;

namespace Proxy.Mono.IOS.Master
{
	public partial class CredentialsManagementViewController : UITableViewController
	{
		#region Override Methods
		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();
		}

		public override void ViewDidAppear (Boolean animated)
		{
			// Pass along
			base.ViewDidAppear (animated);

			// Update the display
			UpdateDisplay ();
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Builds the whole dump in one StringBuilder and assigns it to the text view once, so each
		/// call replaces the previous dump rather than adding to it.
		/// </summary>
		private void DumpCredentials()
		{
			// Add the header
			StringBuilder Credentials = new StringBuilder();
			Credentials.AppendLine("Cached cookies:");
			Credentials.AppendLine("   Type         Hostname                   Domain/Path                         Name");
			Credentials.AppendLine("---------------------------------------------------------------------------------------------------------");
			foreach(NSHttpCookie Cookie in Config.HttpCookieStore.Cookies)
			{
				// The cookie's port list string is read as a type tag. A null or unmatched value
				// keeps "Basic", and the two constants select Forms or TOTP. Every label is
				// exactly 12 characters, so the hostname column starts at the same place on each
				// row.
				string Type = "Basic       ";
				if(Cookie.PortListString != null)
				{
					switch(Cookie.PortListString)
					{
						case DConstants.FormsAuthTypeString:
							Type = "Forms       ";
							break;
						case DConstants.TOTPTypeString:
							Type = "TOTP        ";
							break;

					}
				}

				string Hostname;
				// An empty domain or path is shown as "(none)" so that column is never blank in
				// the table.
				if(Cookie.Domain == String.Empty)
				{
					Hostname = "(none)";
				}
				else
				{
					Hostname = Cookie.Domain;
				}

				string DomainOrPath;
				if(Cookie.Path == String.Empty)
				{
					DomainOrPath = "(none)";
				}
				else
				{
					DomainOrPath = Cookie.Path;
				}

				// PadRight only widens short values. For example, the 11-character domain
				// "example.com" gets 18 spaces to reach 29, while a 40-character domain is written
				// in full and pushes the later columns to the right.
				Credentials.AppendLine(Type + Hostname.PadRight(29) + DomainOrPath.PadRight(36) + Cookie.Name);
			}

			// Display it
			CredentialsDisplay.Text = Credentials.ToString();
		}

		// Updates the UI to show what is cached in memory
		private void UpdateDisplay()
		{
			// Dump the credentials
			DumpCredentials();

			// See if we have gateway credentials
			GatewayCredentialsInfoDisplay.Text = CDataCache.CredentialsCached(PlatformServices.Current.GetServer().RemoteProxyHostname)?
				Languages.Proxy.CredentialsCached : Languages.Proxy.CredentialsNoneCached;

			// See if we have web console credentials
			WebConsoleCredentialsInfoDisplay.Text = CDataCache.CredentialsCached(PlatformServices.Current.GetServer().WebConsoleHostname)?
				Languages.Proxy.CredentialsCached : Languages.Proxy.CredentialsNoneCached;
		}
		#endregion

		#region Property Actions
		/// <summary>
		/// Logs the event before clearing, then clears only the remote proxy hostname's entry, so
		/// web console credentials stay cached. The refresh afterwards makes the gateway label show
		/// the new state.
		/// </summary>
		partial void ClearGatewayCredentialsAction (Foundation.NSObject sender)
		{
			// Capture the event
			DDebugLogging.LogAppEvent (
				PlatformServices.Current.GetServer().ServerHostname, 
				PlatformServices.Current.GetServer().AppProtocolInterface, 
				GetType().Name, DDebugLogging.LOGGING_ClearGatewayCredentials, null, 
				PlatformServices.Current.GetServer().ActiveAccessProfileID, String.Empty, 
				PlatformServices.Current.GetServer().TunnelXID, String.Empty); 
	
			// Clear cached credentials
			CDataCache.ClearCachedCredentialsByHostname(PlatformServices.Current.GetServer().RemoteProxyHostname);

			// Update the display
			UpdateDisplay();
		}

		/// <summary>
		/// Mirrors the gateway action, but for the web console hostname, leaving gateway
		/// credentials untouched.
		/// </summary>
		partial void ClearWebConsoleCredentialsAction (Foundation.NSObject sender)
		{
			// Capture the event
			DDebugLogging.LogAppEvent (
				PlatformServices.Current.GetServer().ServerHostname, 
				PlatformServices.Current.GetServer().AppProtocolInterface, 
				GetType().Name, DDebugLogging.LOGGING_ClearWebConsoleCredentials, null, 
				PlatformServices.Current.GetServer().ActiveAccessProfileID, String.Empty, 
				PlatformServices.Current.GetServer().TunnelXID, String.Empty); 
		
			// Clear cached credentials
			CDataCache.ClearCachedCredentialsByHostname(PlatformServices.Current.GetServer().WebConsoleHostname);

			// Update the display
			UpdateDisplay();
		}
		#endregion
	}
}
