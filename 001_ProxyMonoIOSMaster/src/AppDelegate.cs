using System.Runtime.CompilerServices;
using Foundation;
using UIKit;
using WebViewControl;

using Proxy.Mono.ClientSDK.Launcher;
using Proxy.Mono.Utility.PrxLog;

namespace Proxy.Mono.IOS.Master
{
	/// <summary>
	/// The name "AppDelegate" must match the delegate class name passed to UIApplication.Main in
	/// Application.
	/// </summary>
	[Register ("AppDelegate")]
	public class AppDelegate : UIApplicationDelegate
	{
		private UIWindow window;
		public override UIWindow Window
		{
			get { return window; }
			[MethodImpl (MethodImplOptions.NoInlining)]
			set { window = value; }
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public override void OnResignActivation (UIApplication application)
		{
			InternalResource.DoNativeCleanupSync();
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public override void DidEnterBackground (UIApplication application)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public override void WillEnterForeground (UIApplication application)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public override void WillTerminate (UIApplication application)
		{
		}
	}
}
