using Foundation;

namespace Proxy.Mono.IOS.Globals
{
	/// <summary>
	/// The app's settings: the user interface options, which AppDelegate.SaveSettings writes and
	/// the next start reads back, and the shared cookie store.
	/// </summary>
	public static class Config
	{
		public static UserInterfaceOptions UserInterfaceOptions = new UserInterfaceOptions();

		public static NSHttpCookieStorage HttpCookieStore
		{
			get { return NSHttpCookieStorage.SharedStorage; }
		}
	}
}
