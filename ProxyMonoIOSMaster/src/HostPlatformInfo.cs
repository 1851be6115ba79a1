using Foundation;

namespace Proxy.Mono.IOS.PlatFormInfo
{
	public class HostPlatformInfo
	{
		public static readonly HostPlatformInfo Current = new HostPlatformInfo();

		/// <summary>
		/// The app bundle's folder, ending in a separator so file names can follow.
		/// </summary>
		public string ResourcePath
		{
			get { return NSBundle.MainBundle.ResourcePath + "/"; }
		}
	}
}
