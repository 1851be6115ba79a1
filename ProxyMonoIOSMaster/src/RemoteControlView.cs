using UIKit;

namespace Proxy.Mono.IOS.Master
{
	/// <summary>
	/// The view of a session: its layer holds the RCLayer that shows the remote screen.
	/// </summary>
	public class RemoteControlView : UIView
	{
		public RemoteControlView()
		{
			RCLayer = new RCLayer();
			Layer.AddSublayer(RCLayer);
		}

		public RCLayer RCLayer { get; private set; }
	}
}
