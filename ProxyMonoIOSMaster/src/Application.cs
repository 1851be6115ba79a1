/*
 * Starts App Center analytics and crash reporting, records OS details, installs the certificate
 * validation callback, and then hands control to UIKit with the AppDelegate class as its delegate.
 */
using System.Runtime.CompilerServices;
using Foundation;
using UIKit;
using CoreGraphics;

using Proxy.Mono.Utility.PrxLog;
using Proxy.Mono.ClientSDK.Net;
using Proxy.Mono.ClientSDK.Utility;
using Proxy.Mono.ClientSDK.PrxRC;
using Proxy.Mono.ClientSDK.Security;
using Proxy.Mono.HostInterfaces.Services;

using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace Proxy.Mono.IOS.Master
{
	public class Application
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		static void Main(string[] args)
		{
            // UIApplication.Main does not return while the app runs, so all setup has to come
            // before it.
            SetupDiagnostics();
			Validator.InitExternalValidation(IOSTrustManager.ServerCertificateValidationCallback);
			UIApplication.Main (args, null, "AppDelegate");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static void SetupDiagnostics()
		{
            AppCenter.Start("APP_CENTER_APP_SECRET", typeof(Analytics), typeof(Crashes));
            DiagnosticServices.SetOSInformation(new IOSInformation());
        }
	}
		
}
