/*
 * Checks what a first start sets up: the analytics start message, the TLS certificate callback,
 * the tab layout and the two web consoles seeded and saved. Console output is redirected only
 * around `App.Start` and restored in a `finally`, so a failed start does not leave the writer
 * swapped.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using UIKit;
using Xunit;
using Proxy.Mono.IOS.Master;
using Proxy.Mono.ClientSDK.Launcher;

namespace ProxyMono.Tests
{
	public class LaunchTests
	{
		[Fact]
		public void FirstStartShowsTheTabsAndSeedsTheDefaultWebConsoles()
		{
			StringWriter Output = new StringWriter();
			TextWriter Standard = Console.Out;
			Console.SetOut(Output);
			MainTabBarController Tabs;
			try
			{
				Tabs = App.Start();
			}
			finally
			{
				Console.SetOut(Standard);
			}

			Assert.Contains("AppCenter: started Analytics, Crashes", Output.ToString());
			// The callback rejects a certificate with chain errors and accepts one with
			// `SslPolicyErrors.None`; the other arguments are null because only the error flags
			// are checked.
			Assert.False(ServicePointManager.ServerCertificateValidationCallback(null, null, null, SslPolicyErrors.RemoteCertificateChainErrors));
			Assert.True(ServicePointManager.ServerCertificateValidationCallback(null, null, null, SslPolicyErrors.None));
			Assert.IsType<AppDelegate>(UIApplication.SharedApplication.Delegate);

			Assert.Equal(new[] { typeof(RecentHostsTableViewController), typeof(RecentRecordingsTableViewController), typeof(RunningSessionsViewController), typeof(RecentWebConsoleViewController) },
				Tabs.ViewControllers.Take(4).Select(Tab => ((UINavigationController)Tab).TopViewController.GetType()));
			Assert.IsType<ConfigurationSplitViewController>(Tabs.ViewControllers[4]);
			// Only the selected tab's first screen is required to have its view loaded.
			Assert.True(((UINavigationController)Tabs.SelectedViewController).TopViewController.IsViewLoaded);

			Assert.Equal(new[] { "Proxy Management Console", "Online Access Portal" }, AppDelegate.WebConsoles.Select(Console => Console.Name));
			// The two default consoles are saved to storage as well as held in memory.
			Assert.Equal(2, WebConsoleManager.LoadSavedWebConsoleList().Count);
		}
	}
}
