using UIKit;

namespace Proxy.Mono.ClientSDK.Utility
{
	/// <summary>
	/// The system the app runs on, as UIDevice tells it.
	/// </summary>
	public class IOSInformation
	{
		public override string ToString()
		{
			return UIDevice.CurrentDevice.SystemName + " " + UIDevice.CurrentDevice.SystemVersion + " (" + UIDevice.CurrentDevice.Model + ")";
		}
	}
}
