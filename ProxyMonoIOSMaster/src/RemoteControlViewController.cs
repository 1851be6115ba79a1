using Foundation;
using UIKit;

namespace Proxy.Mono.IOS.Master
{
	/// <summary>
	/// Shows a session's screen and sends what is typed to its host.
	/// </summary>
	[Register("RemoteControlViewController")]
	public class RemoteControlViewController : UIViewController
	{
		RemoteControlClientSession remoteControlSession;
		KeyboardSender keySender;
		KeyMapper keyMapper;
		KeyboardIntercepter keyIntercepter;
		UITextView keyboardInput;

		/// <summary>
		/// The session shown; without one set, the active session.
		/// </summary>
		public RemoteControlClientSession RemoteControlSession
		{
			get { return remoteControlSession ?? AppDelegate.ActiveRemoteControlSession; }
			set { remoteControlSession = value; }
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			View.AddSubview(RemoteControlSession.View);

			// Typing goes into a hidden text view, whose delegate maps each character to a key and
			// sends it; the accessory view above the keyboard holds the chosen modifier keys.
			keySender = new KeyboardSender(RemoteControlSession.Outbound);
			keyMapper = new KeyMapper();
			keyIntercepter = new KeyboardIntercepter(keySender, keyMapper);
			KeyboardAccessoryView.KeyMapper = keyMapper;
			KeyboardAccessoryView.OutboundMgr = RemoteControlSession.Outbound;

			keyboardInput = new UITextView();
			keyboardInput.Hidden = true;
			keyboardInput.Delegate = keyIntercepter;
			keyboardInput.InputAccessoryView = KeyboardAccessoryView;
			View.AddSubview(keyboardInput);
			keyboardInput.BecomeFirstResponder();
		}

		[Outlet]
		KeyboardAccessoryView KeyboardAccessoryView { get; set; }
	}
}
