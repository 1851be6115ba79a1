using Foundation;
using MessageUI;
using UIKit;

namespace Proxy.Mono.IOS.HelperClasses
{
	public static class MFMailSharing
	{
		/// <summary>
		/// Subject of a log files mail, naming the app version, the installation, the device and
		/// the user.
		/// </summary>
		public static string getSubjectString(string AppVersion, string UniqueID, string DeviceName, string UserName)
		{
			return "Log files: version " + AppVersion + ", ID " + UniqueID + ", device " + DeviceName + ", user " + UserName;
		}

		/// <summary>
		/// Opens the mail composer over the app with the file attached; it closes when the user
		/// sends or cancels.
		/// </summary>
		public static void SendMail(string To, string Subject, string FilePath, string FileName)
		{
			MFMailComposeViewController MailController = new MFMailComposeViewController();
			MailController.SetToRecipients(new string[] { To });
			MailController.SetSubject(Subject);
			MailController.AddAttachmentData(NSData.FromFile(FilePath), "application/zip", FileName);
			MailController.Finished += (sender, e) => e.Controller.DismissViewController(true, null);

			UIApplication.SharedApplication.KeyWindow.RootViewController.PresentViewController(MailController, true, null);
		}
	}
}
