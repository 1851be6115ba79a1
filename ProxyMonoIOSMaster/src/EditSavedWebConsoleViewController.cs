using System.Collections.Generic;
using Foundation;
using UIKit;

using Proxy.Mono.ClientSDK.Launcher;

namespace Proxy.Mono.IOS.Master
{
	/// <summary>
	/// Edits the name and URL of a saved web console. Save stores the change through
	/// WebConsoleManager; both buttons close the screen.
	/// </summary>
	[Register("EditSavedWebConsoleViewController")]
	public class EditSavedWebConsoleViewController : UIViewController
	{
		public WebConsoleInfo WebConsoleInfo { get; set; }

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			NameEntry.Text = WebConsoleInfo.Name;
			UrlEntry.Text = WebConsoleInfo.UrlScheme + "://" + WebConsoleInfo.WebUrl;
		}

		[Action("SaveAction:")]
		private void SaveAction(NSObject sender)
		{
			Dictionary<string, string> ChangedWebConsole = new Dictionary<string, string>(WebConsoleInfo.SavedWebConsole);
			ChangedWebConsole[WebConsoleManager.CONST_ATTRIBUTE_NAME] = NameEntry.Text;
			ChangedWebConsole[WebConsoleManager.CONST_ATTRIBUTE_URL] = UrlEntry.Text;

			WebConsoleManager.RemoveWebConsole(WebConsoleInfo.SavedWebConsole);
			WebConsoleManager.SaveWebConsole(ChangedWebConsole);

			// The list takes the console as saved; a page opened before belongs to the old URL.
			lock (AppDelegate.WebConsoles)
			{
				AppDelegate.WebConsoles[AppDelegate.WebConsoles.IndexOf(WebConsoleInfo)] = new WebConsoleInfo(ChangedWebConsole);
			}

			DismissViewController(true, null);
		}

		[Action("CancelAction:")]
		private void CancelAction(NSObject sender)
		{
			DismissViewController(true, null);
		}

		[Outlet]
		UITextField NameEntry { get; set; }

		[Outlet]
		UITextField UrlEntry { get; set; }
	}
}
