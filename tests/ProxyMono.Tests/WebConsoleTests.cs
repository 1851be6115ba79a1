/*
 * Tests for the web console list in tab 3: showing, opening, deleting and editing consoles, adding
 * them from connection links, and a start-up override of the first console. Changes go through the
 * UI or `WebConsoleList`, and restarts with `FirstStart` false show what was saved. `SavedUrls`
 * reads the stored URLs in saved order.
 */
using System;
using System.IO;
using System.Linq;
using Foundation;
using ObjCRuntime;
using UIKit;
using Xunit;
using Proxy.Mono.ClientSDK.Launcher;
using Proxy.Mono.IOS.Master;
using Proxy.Mono.IOS.WebViewControl;

namespace ProxyMono.Tests
{
	public class WebConsoleTests
	{
		static RecentWebConsoleViewController Consoles(bool FirstStart = true)
		{
			MainTabBarController Tabs = App.Start(FirstStart);
			Tabs.SelectedViewController = Tabs.ViewControllers[3];
			return (RecentWebConsoleViewController)((UINavigationController)Tabs.ViewControllers[3]).ViewControllers[0];
		}

		static string[] SavedUrls()
		{
			// Each saved entry is keyed by attribute; only the URL is taken, keeping the stored
			// order.
			return WebConsoleManager.LoadSavedWebConsoleList().Select(Saved => Saved[WebConsoleManager.CONST_ATTRIBUTE_URL]).ToArray();
		}

		[Fact]
		public void TheTabListsTheSavedConsoles()
		{
			UITableViewCell[] Cells = Consoles().TableView.VisibleCells;
			Assert.Equal(new[] { "Proxy Management Console", "Online Access Portal" }, Cells.Select(Cell => App.Get<UILabel>(Cell, "NameDisplay").Text));
			// The description shows the full URL with its scheme, while `WebUrl` holds it without.
			Assert.Equal("https://access-portal.example:8095/users/login", App.Get<UILabel>(Cells[1], "DescriptionDisplay").AttributedText.Value);
		}

		[Fact]
		public void SelectingAConsoleShowsItsPageInTheConsoleTab()
		{
			RecentWebConsoleViewController List = Consoles();
			List.RowSelected(List.TableView, NSIndexPath.FromRowSection(1, 0));
			WebViewController Console = (WebViewController)List.NavigationController.TopViewController;
			Assert.Same(List.NavigationController, ((MainTabBarController)List.TabBarController).SelectedViewController);
			Assert.Equal("https://access-portal.example:8095/users/login", Console.WebView.Url.AbsoluteString);
			// `LastUrlLoaded` follows the web view, updating on each navigation as the next lines
			// check.
			Assert.Equal("https://access-portal.example:8095/users/login", AppDelegate.WebConsoles[1].LastUrlLoaded);

			Console.WebView.LoadRequest(new NSUrlRequest(new NSUrl("http://access-portal.example/hosts")));
			Assert.Equal("http://access-portal.example/hosts", AppDelegate.WebConsoles[1].LastUrlLoaded);

			List.RowSelected(List.TableView, NSIndexPath.FromRowSection(1, 0));
			// Selecting the same row again reuses the cached controller instead of building a new
			// one.
			Assert.Same(Console, AppDelegate.WebConsoles[1].CachedController);
		}

		[Fact]
		public void DeleteRemovesTheConsoleForGood()
		{
			RecentWebConsoleViewController List = Consoles();
			List.CommitEditingStyle(List.TableView, UITableViewCellEditingStyle.Delete, NSIndexPath.FromRowSection(0, 0));
			Assert.Equal("Online Access Portal", AppDelegate.WebConsoles.Single().Name);
			Assert.Equal("Online Access Portal", App.Get<UILabel>(List.TableView.VisibleCells.Single(), "NameDisplay").Text);

			Consoles(false);
			Assert.Equal("Online Access Portal", AppDelegate.WebConsoles.Single().Name);
			// The deletion is saved, so a restart brings back only one console.
			Assert.Single(SavedUrls());
		}

		static EditSavedWebConsoleViewController Edit(RecentWebConsoleViewController List, int Row)
		{
			// The row is selected as a tap would, and its cell is then passed as the segue sender.
			List.TableView.SelectRow(NSIndexPath.FromRowSection(Row, 0), false, UITableViewScrollPosition.None);
			List.PerformSegue("EditConsoleSegue", List.TableView.VisibleCells[Row]);
			return (EditSavedWebConsoleViewController)((UINavigationController)List.PresentedViewController).TopViewController;
		}

		[Fact]
		public void EditSavesTheNewNameAndUrlAndCancelKeepsThem()
		{
			RecentWebConsoleViewController List = Consoles();
			EditSavedWebConsoleViewController Editor = Edit(List, 1);
			Assert.Equal("Online Access Portal", App.Get<UITextField>(Editor, "NameEntry").Text);
			App.Get<UITextField>(Editor, "NameEntry").Text = "Portal";
			App.Get<UITextField>(Editor, "UrlEntry").Text = "https://portal.example/login";
			Editor.PerformSelector(new Selector("CancelAction:"), null);
			// Cancel dismisses the editor and keeps the old name.
			Assert.Null(List.PresentedViewController);
			Assert.Equal("Online Access Portal", AppDelegate.WebConsoles[1].Name);

			Editor = Edit(List, 1);
			App.Get<UITextField>(Editor, "NameEntry").Text = "Portal";
			App.Get<UITextField>(Editor, "UrlEntry").Text = "https://portal.example/login";
			Editor.PerformSelector(new Selector("SaveAction:"), null);
			Assert.Null(List.PresentedViewController);
			Assert.Equal("portal.example/login", AppDelegate.WebConsoles[1].WebUrl);

			Consoles(false);
			Assert.Equal(new[] { "Proxy Management Console", "Portal" }, AppDelegate.WebConsoles.Select(Console => Console.Name));
		}

		[Fact]
		public void ConnectionLinksAddAConsoleOnce()
		{
			App.Start();
			WebConsoleList List = new WebConsoleList();
			List.AddByConnectionUrl(new NSUrl("proxyconsole:/consoles.example/login"));
			List.AddByConnectionUrl(new NSUrl("proxyconsole:/consoles.example/login"));
			List.AddByConnectionUrl(new NSUrl("proxyconsole#secure.example/login"));
			// Two defaults plus two new links make 4; the repeated link adds nothing.
			Assert.Equal(4, List.Count);
			// A "proxyconsole:/" link is saved as http and a "proxyconsole#" link as https, each
			// with the path after the separator.
			Assert.Equal(new[] { "http://consoles.example/login", "https://secure.example/login" }, SavedUrls().Skip(2));

			// An unparsable link throws a plain `Exception` rather than a subtype.
			Exception Failed = Assert.Throws<Exception>(() => List.AddByConnectionUrl(new NSUrl("proxyconsole:/:x")));
			Assert.Equal("Failed to parse Connection URI", Failed.Message);

			List.Remove("Online Access Portal");
			List.Remove(0);
			List.Remove(7);
			// Removing by name and by index 0 takes 4 down to 2; index 7 is past the end and
			// removes nothing.
			Assert.Equal(2, List.Count);
			Assert.Equal(new[] { "http://consoles.example/login", "https://secure.example/login" }, SavedUrls());

			List.Update(0, "Consoles", "http://consoles.example/start", null);
			// An update moves the entry to the end of the saved list.
			Assert.Equal(new[] { "https://secure.example/login", "http://consoles.example/start" }, SavedUrls());
			List.Remove("Consoles");
			Assert.Equal(new[] { "https://secure.example/login" }, SavedUrls());
		}

		[Fact]
		public void ASetLocalConsolePathReplacesTheLocalConsole()
		{
			string Plist = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Info.plist");
			string Original = File.ReadAllText(Plist);
			// Adds the `LocalWebConsolePath` key to the copy of Info.plist that the app reads at
			// start.
			File.WriteAllText(Plist, Original.Replace("<dict>", "<dict>\n\t<key>LocalWebConsolePath</key>\n\t<string>https://console.example/users/login</string>"));
			try
			{
				App.Start();
			}
			finally
			{
				// Restores Info.plist even when the start fails, so other tests see the file
				// unchanged.
				File.WriteAllText(Plist, Original);
			}
			// The first console takes the configured path, stored without its scheme.
			Assert.Equal("console.example/users/login", AppDelegate.WebConsoles[0].WebUrl);
		}
	}
}
