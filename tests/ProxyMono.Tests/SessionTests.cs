/*
 * Session tests against a `RemoteHost` run in-process, fed a tiny PPM screen written to a temp
 * file. Each test starts the app, opens a session by loading a prx20 or wspx20 link in the first
 * web console, and checks the session lists in `AppDelegate`, the tabs and what reaches the host.
 * The host's text output goes to `hostOutput` through a synchronized writer, since the host writes
 * from its own threads. `Dispose` closes the host and waits until no session is active, so each
 * test starts with none.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using UIKit;
using Xunit;
using Proxy.Mono.IOS.Globals;
using Proxy.Mono.IOS.Master;
using Proxy.Mono.IOS.WebViewControl;

namespace ProxyMono.Tests
{
	/// <summary>
	/// Sessions against the stand-in remote host, in this process on a free loopback port.
	/// </summary>
	public class SessionTests : IDisposable
	{
		// A 4x2 screen.
		static readonly byte[] Pixels = Enumerable.Range(0, 24).Select(i => (byte)(i * 10)).ToArray();
		/// <summary>
		/// Collects the host's output lines, which the typing test compares against the expected
		/// key events.
		/// </summary>
		readonly StringWriter hostOutput = new StringWriter();
		readonly RemoteHost.RemoteHost host;

		public SessionTests()
		{
			string Screen = Path.GetTempFileName();
			// The header is written as "P6", "4 2", "255" with newline and space separators, then
			// the 24 pixel bytes: 4 × 2 pixels of 3 bytes each.
			File.WriteAllBytes(Screen, new byte[] { (byte)'P', (byte)'6', 10, (byte)'4', 32, (byte)'2', 10, (byte)'2', (byte)'5', (byte)'5', 10 }.Concat(Pixels).ToArray());
			// Port 0 leaves the port choice to the host; tests read the chosen one from
			// `host.Port`.
			host = new RemoteHost.RemoteHost(0, Screen, TextWriter.Synchronized(hostOutput));
		}

		public void Dispose()
		{
			host.Close();
			// Closing the host ends its sessions asynchronously, so the wait keeps a session from
			// leaking into the next test.
			WaitFor(() => AppDelegate.ActiveSessions.Count == 0);
		}

		static void WaitFor(Func<bool> Condition)
		{
			// Polls up to 100 times, 50 ms apart, about 5 seconds in all, then asserts once more
			// so a timeout fails the test instead of passing silently.
			for (int Wait = 0; Wait < 100 && !Condition(); Wait++)
				Thread.Sleep(50);
			Assert.True(Condition());
		}

		static UINavigationController Tab(MainTabBarController Tabs, int Index)
		{
			// Selects the tab as a user tap would, and returns it as a navigation controller; the
			// cast fails for tab 4.
			Tabs.SelectedViewController = Tabs.ViewControllers[Index];
			return (UINavigationController)Tabs.ViewControllers[Index];
		}

		/// <summary>
		/// Opens the first web console and follows a link in it.
		/// </summary>
		static void FollowLink(MainTabBarController Tabs, string Link)
		{
			// Tab 3 holds the web console list; row 0 opens the first console's
			// `WebViewController`.
			RecentWebConsoleViewController Consoles = (RecentWebConsoleViewController)Tab(Tabs, 3).ViewControllers[0];
			Consoles.RowSelected(Consoles.TableView, NSIndexPath.FromRowSection(0, 0));
			((WebViewController)Consoles.NavigationController.TopViewController).WebView.LoadRequest(new NSUrlRequest(new NSUrl(Link)));
		}

		string Link(string User = "alice", string Scheme = "prx20")
		{
			return Scheme + "://" + User + "@localhost:" + host.Port;
		}

		static RemoteControlViewController Shown(MainTabBarController Tabs, int Index = 0)
		{
			// Throws if the tab's top screen is not a remote control screen, so a failed session
			// open shows up as a cast error.
			return (RemoteControlViewController)((UINavigationController)Tabs.ViewControllers[Index]).TopViewController;
		}

		[Fact]
		public void AConsoleLinkOpensASessionThatShowsTheHostScreen()
		{
			StringWriter Output = new StringWriter();
			TextWriter Standard = Console.Out;
			MainTabBarController Tabs = App.Start();
			// Redirected after `App.Start` so only the analytics event from opening the session is
			// captured.
			Console.SetOut(Output);
			try
			{
				FollowLink(Tabs, Link());
			}
			finally
			{
				Console.SetOut(Standard);
			}

			RemoteControlClientSession Session = AppDelegate.ActiveRemoteControlSession;
			Assert.Equal("alice", Session.Info.Username);
			Assert.Same(Session, Shown(Tabs).RemoteControlSession);
			Assert.Same(Tabs.ViewControllers[0], Tabs.SelectedViewController);
			Assert.Equal(new[] { Session.Info }, AppDelegate.ActiveSessions);
			Assert.Equal(new[] { Session.Info }, AppDelegate.RecentHosts);
			// One link fills all three lists with the same info object.
			Assert.Equal(new[] { Session.Info }, AppDelegate.RecentRecordings);
			Assert.True(DateTime.Now - Session.Info.LastConnect < TimeSpan.FromMinutes(1));
			Assert.Contains("AppCenter: event OpenSession Protocol=PRX20", Output.ToString());
			// The session is persisted to Settings.xml at once.
			Assert.Contains("<Hostname>localhost</Hostname>", File.ReadAllText(Path.Combine(App.Documents, "Settings.xml")));

			RCLayer Layer = Session.View.RCLayer;
			// Waits for the pointer position sent by the host; the screen data arrives
			// asynchronously after connecting.
			WaitFor(() => Layer.CurrentPointerPosition.X == 2);
			Assert.Equal(1, (double)Layer.CurrentPointerPosition.Y);
			Assert.Equal(4, (double)Layer.Frame.Width);
			// Each 3-byte RGB pixel from the PPM becomes 4 bytes with 255 added as the fourth, for
			// 8 × 4 = 32 bytes.
			Assert.Equal(Enumerable.Range(0, 8).SelectMany(Pixel => Pixels.Skip(Pixel * 3).Take(3).Concat(new byte[] { 255 })),
				Layer.BackgroundColor.PatternImage.DataProvider.CopyData().ToArray());
		}

		[Fact]
		public void AFailedConnectionAlertsAndChangesNoList()
		{
			// Binding to port 0 and stopping at once yields a port with nothing listening, so the
			// connection is refused.
			TcpListener Free = new TcpListener(IPAddress.Loopback, 0);
			Free.Start();
			int Port = ((IPEndPoint)Free.LocalEndpoint).Port;
			Free.Stop();

			MainTabBarController Tabs = App.Start();
			FollowLink(Tabs, "prx20://alice@localhost:" + Port);
			// Failure shows an alert and leaves every list and the active session empty.
			Assert.Equal("Connection to host failed.", UIApplication.SharedApplication.KeyWindow.Subviews.OfType<UIAlertView>().Single().Message);
			Assert.Null(AppDelegate.ActiveRemoteControlSession);
			Assert.Empty(AppDelegate.ActiveSessions);
			Assert.Empty(AppDelegate.RecentHosts);
		}

		[Fact]
		public void TypingReachesTheHostWithShiftAndTheChosenModifiers()
		{
			MainTabBarController Tabs = App.Start();
			FollowLink(Tabs, Link());
			RemoteControlViewController Screen = Shown(Tabs);
			UITextView Input = App.Get<UITextView>(Screen, "keyboardInput");
			KeyboardAccessoryView Accessory = App.Get<KeyboardAccessoryView>(Screen, "KeyboardAccessoryView");
			Assert.True(Input.IsFirstResponder);
			// The keyboard accessory view is attached to the hidden text view, which takes focus
			// once the session opens.
			Assert.Same(Accessory, Input.InputAccessoryView);

			Input.InsertText("aB");
			Accessory.PerformSelector(new Selector("KeyPressAction:"), App.Get<UIButton>(Accessory, "ControlButton"));
			Input.InsertText("x");
			Accessory.PerformSelector(new Selector("CloseAction:"), null);
			Input.DeleteBackward();
			Assert.False(Input.IsFirstResponder);

			string[] Expected = { "key 0 65 down", "key 0 65 up", "key 0 16 down", "key 0 66 down", "key 0 16 up", "key 0 66 up",
				"key 0 17 down", "key 0 88 down", "key 0 17 up", "key 0 88 up", "key 0 8 down", "key 0 8 up" };
			// Each event ends in a newline, so 12 lines split on '\n' into 13 parts; waiting for
			// more than 12 waits for all of them.
			WaitFor(() => hostOutput.ToString().Split('\n').Length > Expected.Length);
			Assert.Equal(Expected, hostOutput.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
		}

		[Fact]
		public void RecentHostsRecordingsAndRunningSessionsReopenTheirSession()
		{
			MainTabBarController Tabs = App.Start();
			FollowLink(Tabs, Link());
			RemoteControlClientSession First = AppDelegate.ActiveRemoteControlSession;

			// The recent lists come back with the next start.
			Tabs = App.Start(false);
			RecentHostsTableViewController Hosts = (RecentHostsTableViewController)Tab(Tabs, 0).TopViewController;
			Hosts.RowSelected(Hosts.TableView, NSIndexPath.FromRowSection(0, 0));
			// The earlier session's view stops taking touches once another session is opened.
			Assert.False(First.View.UserInteractionEnabled);
			Assert.Same(AppDelegate.ActiveRemoteControlSession, Shown(Tabs).RemoteControlSession);
			Assert.NotSame(First, AppDelegate.ActiveRemoteControlSession);

			Tabs = App.Start(false);
			RecentRecordingsTableViewController Recordings = (RecentRecordingsTableViewController)Tab(Tabs, 1).TopViewController;
			Recordings.RowSelected(Recordings.TableView, NSIndexPath.FromRowSection(0, 0));
			Assert.Same(AppDelegate.ActiveRemoteControlSession, Shown(Tabs).RemoteControlSession);

			RunningSessionsViewController Running = (RunningSessionsViewController)Tab(Tabs, 2).TopViewController;
			Running.RowSelected(Running.TableView, NSIndexPath.FromRowSection(0, 0));
			Assert.Same(AppDelegate.ActiveRemoteControlSession, Shown(Tabs, 2).RemoteControlSession);
			// After three openings only one session remains active.
			Assert.Single(AppDelegate.ActiveSessions);
		}

		[Fact]
		public void RunningSessionsFollowTheHostConnections()
		{
			MainTabBarController Tabs = App.Start();
			RunningSessionsViewController Running = (RunningSessionsViewController)Tab(Tabs, 2).TopViewController;
			Assert.Empty(Running.TableView.VisibleCells);

			FollowLink(Tabs, Link());
			FollowLink(Tabs, Link("bob"));
			Assert.Equal(new[] { "alice", "bob" }, Running.TableView.VisibleCells.Select(Cell => App.Get<UILabel>(Cell, "UsernameDisplay").Text));

			host.Close();
			WaitFor(() => AppDelegate.ActiveSessions.Count == 0);
			// The list refreshes by itself once the host drops its connections; the first wait
			// alone does not prove the cells are gone.
			WaitFor(() => Running.TableView.VisibleCells.Length == 0);
		}

		[Fact]
		public void RecentListsShowDeleteAndCutTheirSessions()
		{
			MainTabBarController Tabs = App.Start();
			// A limit of 2 shows how lists are cut: alice, bob, carol, then bob again leaves bob
			// first and carol second. A repeat moves to the front, and the oldest entry drops out.
			Config.UserInterfaceOptions.MaximumListSize = 2;
			FollowLink(Tabs, Link("alice"));
			FollowLink(Tabs, Link("bob", "wspx20"));
			FollowLink(Tabs, Link("carol"));
			FollowLink(Tabs, Link("bob", "wspx20"));
			Assert.Equal(new[] { "bob", "carol" }, AppDelegate.RecentHosts.Select(Session => Session.Username));
			Assert.Equal(new[] { "bob", "carol" }, AppDelegate.RecentRecordings.Select(Session => Session.Username));

			Tabs = App.Start(false);
			RecentHostsTableViewController Hosts = (RecentHostsTableViewController)Tab(Tabs, 0).TopViewController;
			UITableViewCell Bob = Hosts.TableView.VisibleCells[0];
			// The cell for a wspx20 link shows the protocol in upper case.
			Assert.Equal(new[] { "localhost", "WSPX20", "bob", "gateway.example.com" },
				new[] { "NameDisplay", "ProtocolDisplay", "UsernameDisplay", "GatewayDisplay" }.Select(Outlet => App.Get<UILabel>(Bob, Outlet).Text));

			// Entering edit mode only flips `Editing`; the deletes below go straight through
			// `CommitEditingStyle`.
			Hosts.PerformSelector(new Selector("EnterEditMode:"), null);
			Assert.True(Hosts.TableView.Editing);
			Hosts.CommitEditingStyle(Hosts.TableView, UITableViewCellEditingStyle.Delete, NSIndexPath.FromRowSection(0, 0));
			RecentRecordingsTableViewController Recordings = (RecentRecordingsTableViewController)Tab(Tabs, 1).TopViewController;
			// Row 1 of the recordings is carol, so recordings keep bob while hosts keep carol,
			// showing that the two lists are stored apart.
			Recordings.CommitEditingStyle(Recordings.TableView, UITableViewCellEditingStyle.Delete, NSIndexPath.FromRowSection(1, 0));
			Assert.Equal("carol", App.Get<UILabel>(Hosts.TableView.VisibleCells.Single(), "UsernameDisplay").Text);

			App.Start(false);
			Assert.Equal("carol", AppDelegate.RecentHosts.Single().Username);
			Assert.Equal("bob", AppDelegate.RecentRecordings.Single().Username);
		}
	}
}
