/*
 * UI tests for the settings tab. `Settings` starts the app and reaches the
 * `ConfigurationViewController` inside tab 4. `Open<T>` taps one of its rows and returns the
 * screen that row brings up, and `Tap` fires Objective-C action selectors as a control would. Each
 * test then drives outlets through `App.Get` and checks both the shown text and the values in
 * `Config`. Some tests restart with `FirstStart` false to check what survives. The logging tests
 * first raise `DebugLevel` to 1 or more, because without that `LogAppEvent` writes no file.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Foundation;
using MessageUI;
using ObjCRuntime;
using UIKit;
using Xunit;
using Logging;
using Proxy.Mono.IOS.Globals;
using Proxy.Mono.IOS.Master;

namespace ProxyMono.Tests
{
	public class ConfigurationTests
	{
		/// <summary>
		/// Starts the app, goes to the settings tab and selects one of its rows.
		/// </summary>
		static ConfigurationViewController Settings(bool FirstStart = true)
		{
			// Tab 4 is selected before reading the controller so the settings screen is the
			// visible one, as after a user tap.
			MainTabBarController Tabs = App.Start(FirstStart);
			Tabs.SelectedViewController = Tabs.ViewControllers[4];
			// Tab 4 is a split view controller whose first child is a navigation controller; the
			// cast chain throws if that layout changes.
			return (ConfigurationViewController)((UINavigationController)((UISplitViewController)Tabs.ViewControllers[4]).ViewControllers[0]).TopViewController;
		}

		/// <summary>
		/// Rows used in this file: 0 general, 1 credentials, 2 debug, 3 help.
		/// </summary>
		static T Open<T>(int Row, bool FirstStart = true) where T : UIViewController
		{
			ConfigurationViewController List = Settings(FirstStart);
			List.RowSelected(List.TableView, NSIndexPath.FromRowSection(Row, 0));
			// A row may present its screen modally or push it. The modal one is preferred when
			// present; otherwise the navigation stack's top is returned, and the cast fails on any
			// other type.
			return (T)(List.PresentedViewController ?? List.NavigationController.TopViewController);
		}

		static void Tap(NSObject Owner, string Action, NSObject Sender = null)
		{
			// Calls the action method by its selector string, such as "BlankHostScreenChanged:",
			// so the string must match the exported name exactly, colon included.
			Owner.PerformSelector(new Selector(Action), Sender);
		}

		[Fact]
		public void AboutShowsTheBundleVersion()
		{
			// The version label is expected to show "1.0", the same version the share-logs subject
			// expects.
			Assert.Equal("1.0", App.Get<UILabel>(Settings(), "AboutVersionDisplay").Text);
		}

		[Fact]
		public void GeneralSettingsAreWrittenAtOnceAndKeptAcrossARestart()
		{
			GeneralSettingsViewController General = Open<GeneralSettingsViewController>(0);
			Assert.False(App.Get<UISwitch>(General, "BlankHostScreenEntry").On);
			// Defaults on a first start: blank-host-screen off and a list size of 10.
			Assert.Equal("10", App.Get<UILabel>(General, "MaximumListSizeDisplay").Text);

			App.Get<UISwitch>(General, "BlankHostScreenEntry").On = true;
			// Setting `On` alone fires no action, so each change is followed by its action
			// selector to make the controller store it.
			Tap(General, "BlankHostScreenChanged:");
			App.Get<UISwitch>(General, "SuppressHostInputEntry").On = true;
			Tap(General, "SuppressHostInputChanged:");
			App.Get<UIStepper>(General, "MaximumListSizeStepper").Value = 3;
			Tap(General, "MaximumListSizeChanged:");
			// The new values are checked in `Config` at once, before any save point.
			Assert.True(Config.UserInterfaceOptions.BlankHostScreen);
			Assert.Equal("3", App.Get<UILabel>(General, "MaximumListSizeDisplay").Text);

			// Sending the app to the background comes before the restart, so the values read after
			// it are the ones persisted by then.
			UIApplication.SharedApplication.Delegate.DidEnterBackground(UIApplication.SharedApplication);
			General = Open<GeneralSettingsViewController>(0, false);
			Assert.True(App.Get<UISwitch>(General, "BlankHostScreenEntry").On);
			Assert.True(App.Get<UISwitch>(General, "SuppressHostInputEntry").On);
			// Never touched above, so it must still read off after the restart.
			Assert.False(App.Get<UISwitch>(General, "FormsAuthAutoLogonEntry").On);
			Assert.Equal(3, App.Get<UIStepper>(General, "MaximumListSizeStepper").Value);
		}

		[Fact]
		public void CredentialsShowCookiesAndClearTheCachedHost()
		{
			Directory.CreateDirectory(App.Documents);
			// `PortListString` "Forms" is what shows as the first column of the cookie row
			// asserted below.
			NSHttpCookie Forms = new NSHttpCookie("session", "1", "", "gateway.example.com") { PortListString = "Forms" };
			Config.HttpCookieStore.SetCookie(Forms);
			try
			{
				CredentialsManagementViewController Credentials = Open<CredentialsManagementViewController>(1);
				// The spacing matches the fixed-width columns of the credentials display: kind,
				// domain, "(none)" for the missing path or value column, then the cookie name.
				Assert.Contains("Forms       gateway.example.com          (none)                              session", App.Get<UITextView>(Credentials, "CredentialsDisplay").Text);
				Assert.Equal("No credentials cached", App.Get<UILabel>(Credentials, "GatewayCredentialsInfoDisplay").Text);

				// Each cache line is host, a tab, then user. One gateway line and one web-console
				// line give both labels something to show.
				File.WriteAllText(Path.Combine(App.Documents, "Credentials.cache"), "gateway.example.com\tuser\n127.0.0.1\tadmin\n");
				// Level 5 makes the clear action write the log line checked at the end.
				Config.UserInterfaceOptions.DebugLevel = 5;
				// Called by hand so the controller reads the cache file written after the view
				// first appeared.
				Credentials.ViewDidAppear(true);
				Assert.Equal("Credentials cached", App.Get<UILabel>(Credentials, "GatewayCredentialsInfoDisplay").Text);
				Assert.Equal("Credentials cached", App.Get<UILabel>(Credentials, "WebConsoleCredentialsInfoDisplay").Text);

				Tap(Credentials, "ClearGatewayCredentialsAction:");
				Assert.Equal("No credentials cached", App.Get<UILabel>(Credentials, "GatewayCredentialsInfoDisplay").Text);
				Assert.Equal("Credentials cached", App.Get<UILabel>(Credentials, "WebConsoleCredentialsInfoDisplay").Text);
				Assert.Equal(new[] { "127.0.0.1\tadmin" }, File.ReadAllLines(Path.Combine(App.Documents, "Credentials.cache")));
				// `Single` also requires that exactly one log file exists, so earlier tests must
				// leave none.
				Assert.Contains("\tClearGatewayCredentials\t", File.ReadAllText(Directory.GetFiles(DDebugLogging.LogFileDirectory).Single()));
			}
			finally
			{
				// The cookie store outlives this test, so the cookie is removed even when an
				// assertion fails.
				Config.HttpCookieStore.DeleteCookie(Forms);
			}
		}

		static DebugConfigurationViewController OpenDebug(out UITableViewCell[] Cells)
		{
			DebugConfigurationViewController Debug = Open<DebugConfigurationViewController>(2);
			// Only the visible cells are taken, so every cell the tests look for must fit on
			// screen.
			Cells = Debug.TableView.VisibleCells;
			return Debug;
		}

		[Fact]
		public void DebugCellsStoreLevelTypeAndModules()
		{
			UITableViewCell[] Cells;
			OpenDebug(out Cells);
			UISegmentedControl Level = App.Get<UISegmentedControl>(Cells.OfType<DebugLevelTableViewCell>().Single(), "DebugLevelEntry");
			// Six levels in order, index 0 "Absent"; a first start selects 0.
			Assert.Equal(new[] { "Absent", "Critical", "Error", "Warning", "Information", "Trace" }, Enumerable.Range(0, (int)Level.NumberOfSegments).Select(i => Level.TitleAt(i)));
			Assert.Equal(0, (int)Level.SelectedSegment);
			Level.SelectedSegment = 4;
			// Changing `SelectedSegment` in code fires no event, so `ValueChanged` is sent as a
			// user change would.
			Level.SendActionForControlEvents(UIControlEvent.ValueChanged);
			Assert.Equal(4, Config.UserInterfaceOptions.DebugLevel);

			UISegmentedControl Type = App.Get<UISegmentedControl>(Cells.OfType<DebugTypeTableViewCell>().Single(), "DebugTypeEntry");
			Type.SelectedSegment = 1;
			Type.SendActionForControlEvents(UIControlEvent.ValueChanged);
			Assert.Equal(1, (int)Config.UserInterfaceOptions.LoggingType);

			DebugModulesTableViewCell Keyboard = Cells.OfType<DebugModulesTableViewCell>().Single(Cell => App.Get<UILabel>(Cell, "ModuleNameDisplay").Text == "Keyboard");
			App.Get<UISwitch>(Keyboard, "ModuleDebugEnableEntry").On = true;
			Tap(Keyboard, "EnableAction:");
			// Keyboard is the third module, so only index 2 turns true.
			Assert.Equal(new[] { false, false, true }, Config.UserInterfaceOptions.DebugModuleEnableList);
		}

		[Fact]
		public void DeleteLogsAsksFirstAndCancelDeletesNothing()
		{
			UITableViewCell[] Cells;
			DebugConfigurationViewController Debug = OpenDebug(out Cells);
			Config.UserInterfaceOptions.DebugLevel = 1;
			DDebugLogging.LogAppEvent("server", "iOS", "Test", "Event", null, "0", "", "0", "");
			DebugLogFilesTableViewCell LogFiles = Cells.OfType<DebugLogFilesTableViewCell>().Single();
			LogFiles.ShowLogsSize();
			// One event at level 1 gives exactly one log file.
			Assert.StartsWith("1 files", App.Get<UITextField>(LogFiles, "LogFilesSize").Text);

			Tap(LogFiles, "DeleteLogsAction:");
			UIAlertController Alert = (UIAlertController)Debug.PresentedViewController;
			Assert.Equal(new[] { "Delete", "Cancel" }, Alert.Actions.Select(Action => Action.Title));
			// Cancel has no handler, so picking it leaves the log file in place, as the next
			// assertion checks.
			Assert.Null(App.Get<Action<UIAlertAction>>(Alert.Actions[1], "handler"));
			Assert.Single(Directory.GetFiles(DDebugLogging.LogFileDirectory));

			// Runs the Delete button's handler directly, as a tap on it would; it empties the
			// directory and refreshes the size text to "0 files".
			App.Get<Action<UIAlertAction>>(Alert.Actions[0], "handler")(Alert.Actions[0]);
			Assert.Empty(Directory.GetFiles(DDebugLogging.LogFileDirectory));
			Assert.StartsWith("0 files", App.Get<UITextField>(LogFiles, "LogFilesSize").Text);
		}

		[Fact]
		public void ShareLogsMailsTheZippedLogsToSupport()
		{
			UITableViewCell[] Cells;
			OpenDebug(out Cells);
			Tap(Cells.OfType<DebugLogFilesTableViewCell>().Single(), "ShareLogsAction:");
			// With no log files, sharing presents nothing.
			Assert.Null(UIApplication.SharedApplication.KeyWindow.RootViewController.PresentedViewController);

			Config.UserInterfaceOptions.DebugLevel = 1;
			DDebugLogging.LogAppEvent("server", "iOS", "Test", "Event", null, "0", "", "0", "");
			Tap(Cells.OfType<DebugLogFilesTableViewCell>().Single(), "ShareLogsAction:");
			MFMailComposeViewController Mail = (MFMailComposeViewController)UIApplication.SharedApplication.KeyWindow.RootViewController.PresentedViewController;
			Assert.Equal(new[] { "support@example.com" }, App.Get<string[]>(Mail, "recipients"));
			// The subject carries the bundle version and the per-install `UniqueID`.
			Assert.StartsWith("Log files: version 1.0, ID " + Config.UserInterfaceOptions.UniqueID, App.Get<string>(Mail, "subject"));
			Tuple<NSData, string, string> Attachment = App.Get<System.Collections.Generic.List<Tuple<NSData, string, string>>>(Mail, "attachments").Single();
			// The attachment's file name (`Item3`) starts with today's date in yyyy-MM-dd form, so
			// the test can fail if run across midnight.
			Assert.StartsWith("LogFiles (" + DateTime.Now.ToString("yyyy-MM-dd"), Attachment.Item3);
			// The attachment is a zip archive holding the one log file written above.
			using (ZipArchive Zip = new ZipArchive(new MemoryStream(Attachment.Item1.ToArray())))
				Assert.StartsWith("ProxyLog_", Zip.Entries.Single().Name);
		}

		[Fact]
		public void NoLogLineAtLevelAbsent()
		{
			App.Start();
			DDebugLogging.LogAppEvent("server", "iOS", "Test", "Event", null, "0", "", "0", "");
			// A fresh start leaves the level at 0 ("Absent"), so the event writes no file at all.
			Assert.Empty(Directory.GetFiles(DDebugLogging.LogFileDirectory));
		}

		[Fact]
		public void HelpLoadsTheBundledPageAndCloses()
		{
			HelpScreen Help = Open<HelpScreen>(3);
			NSUrlRequest Request = App.Get<UIWebView>(Help, "WebContentView").Request;
			// The web view's request points to a local file, read here straight from disk.
			Assert.Contains("<h1>Help</h1>", File.ReadAllText(Request.Url.Path));

			bool Closed = false;
			Help.Closed += (sender, e) => Closed = true;
			// Closing raises `Closed` and dismisses the screen, leaving no presenting controller.
			Tap(Help, "CloseButton:");
			Assert.True(Closed);
			Assert.Null(Help.PresentingViewController);
		}
	}
}
