/*
 * Holds the app-wide static lists of active sessions, recent hosts, recent recordings and web
 * consoles, and every method here locks the list object itself before touching it. At launch it
 * restores the user interface options and the two recent lists from an XML settings file in the
 * user's Documents directory. It then rebuilds WebConsoles from WebConsoleManager's saved list.
 * SaveSettings writes the same data back when the app enters the background and after each recent
 * entry is removed. Recent lists are kept newest-first and capped by
 * Config.UserInterfaceOptions.MaximumListSize, and changes to ActiveSessions raise
 * ActiveSessionsChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Foundation;
using UIKit;
using WebViewControl;

using Proxy.Mono.ClientSDK.Launcher;
using Proxy.Mono.Utility.PrxLog;
using Proxy.Mono.IOS.Globals;

namespace Proxy.Mono.IOS.Master
{
	/// <summary>
	/// The name "AppDelegate" must match the delegate class name passed to UIApplication.Main in
	/// Application.
	/// </summary>
	[Register ("AppDelegate")]
	public class AppDelegate : UIApplicationDelegate
	{
		/// <summary>
		/// What SaveSettings writes to the settings file.
		/// </summary>
		public class SavedSettings
		{
			/// <summary>
			/// Public fields are what XmlSerializer reads and writes; an element missing from the
			/// file leaves the initialized default in place.
			/// </summary>
			public UserInterfaceOptions UserInterfaceOptions = new UserInterfaceOptions();
			public List<RemoteControlSessionInfo> RecentHosts = new List<RemoteControlSessionInfo>();
			public List<RemoteControlSessionInfo> RecentRecordings = new List<RemoteControlSessionInfo>();
		}

		public static RemoteControlClientSession ActiveRemoteControlSession;
		/// <summary>
		/// These lists are readonly and never reassigned, so locking on them stays valid; Replace
		/// refills them in place instead.
		/// </summary>
		public static readonly List<RemoteControlSessionInfo> ActiveSessions = new List<RemoteControlSessionInfo>();
		public static readonly List<RemoteControlSessionInfo> RecentHosts = new List<RemoteControlSessionInfo>();
		public static readonly List<RemoteControlSessionInfo> RecentRecordings = new List<RemoteControlSessionInfo>();
		public static readonly List<WebConsoleInfo> WebConsoles = new List<WebConsoleInfo>();

		/// <summary>
		/// Raised after a session joins or leaves ActiveSessions.
		/// </summary>
		public static event EventHandler ActiveSessionsChanged;

		static string SettingsFile
		{
			// Resolved on every read from the first Documents URL in the user domain.
			get { return Path.Combine(NSFileManager.DefaultManager.GetUrls(NSSearchPathDirectory.DocumentDirectory, NSSearchPathDomain.User)[0].Path, "Settings.xml"); }
		}

		private UIWindow window;
		public override UIWindow Window
		{
			get { return window; }
			[MethodImpl (MethodImplOptions.NoInlining)]
			set { window = value; }
		}

		/// <summary>
		/// Reads the saved settings, then the saved web consoles; on a first start WebConsoleList
		/// saves the two default consoles.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		public override bool FinishedLaunching (UIApplication application, NSDictionary launchOptions)
		{
			SavedSettings Settings = new SavedSettings();
			// With no file yet, the freshly built SavedSettings supplies the defaults.
			if (File.Exists(SettingsFile))
			{
				using (FileStream Stream = File.OpenRead(SettingsFile))
					Settings = (SavedSettings)new XmlSerializer(typeof(SavedSettings)).Deserialize(Stream);
			}
			// AddFirst reads MaximumListSize from these options, so they are in place before any
			// session is added.
			Config.UserInterfaceOptions = Settings.UserInterfaceOptions;
			Replace(RecentHosts, Settings.RecentHosts);
			Replace(RecentRecordings, Settings.RecentRecordings);

			// The instance is discarded; only its constructor matters, and it must run before
			// LoadSavedWebConsoleList below so a first start already sees the seeded consoles.
			new WebConsoleList();
			lock (WebConsoles)
			{
				WebConsoles.Clear();
				foreach (Dictionary<string, string> SavedWebConsole in WebConsoleManager.LoadSavedWebConsoleList())
					WebConsoles.Add(new WebConsoleInfo(SavedWebConsole));
			}
			return true;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public static void SaveSettings()
		{
			// Each list is copied under its own lock, and the file is written after both locks are
			// released; File.Create truncates an existing file.
			SavedSettings Settings = new SavedSettings();
			Settings.UserInterfaceOptions = Config.UserInterfaceOptions;
			lock (RecentHosts)
				Settings.RecentHosts.AddRange(RecentHosts);
			lock (RecentRecordings)
				Settings.RecentRecordings.AddRange(RecentRecordings);

			using (FileStream Stream = File.Create(SettingsFile))
				new XmlSerializer(typeof(SavedSettings)).Serialize(Stream, Settings);
		}

		/// <summary>
		/// Keeps the same list instance, so anyone holding a reference sees the new contents.
		/// </summary>
		static void Replace(List<RemoteControlSessionInfo> List, List<RemoteControlSessionInfo> Sessions)
		{
			lock (List)
			{
				List.Clear();
				List.AddRange(Sessions);
			}
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public static void AddConnectionToActive(RemoteControlClientSession Session)
		{
			// A session already present is not added twice, but the event below still fires; it is
			// raised outside the lock with the session as sender.
			lock (ActiveSessions)
			{
				if (!ActiveSessions.Contains(Session.Info))
					ActiveSessions.Add(Session.Info);
			}
			ActiveSessionsChanged?.Invoke(Session, EventArgs.Empty);
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public static void RemoveConnectionFromActive(RemoteControlClientSession Session)
		{
			// Removing an info that is not in the list changes nothing, yet listeners are still
			// notified.
			lock (ActiveSessions)
				ActiveSessions.Remove(Session.Info);
			ActiveSessionsChanged?.Invoke(Session, EventArgs.Empty);
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public static void AddConnectionToRecent(RemoteControlClientSession Session)
		{
			AddFirst(RecentHosts, Session.Info);
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public static void AddConnectionToRecordings(RemoteControlClientSession Session)
		{
			AddFirst(RecentRecordings, Session.Info);
		}

		/// <summary>
		/// The newest session comes first, once; the list keeps at most MaximumListSize sessions.
		/// </summary>
		static void AddFirst(List<RemoteControlSessionInfo> List, RemoteControlSessionInfo Info)
		{
			// With MaximumListSize 3 and [A,B,C], adding B gives [B,A,C]; adding D gives
			// [D,B,A,C], trimmed to [D,B,A]. A size of 0 leaves the list empty.
			lock (List)
			{
				List.Remove(Info);
				List.Insert(0, Info);
				if (List.Count > Config.UserInterfaceOptions.MaximumListSize)
					List.RemoveRange(Config.UserInterfaceOptions.MaximumListSize, List.Count - Config.UserInterfaceOptions.MaximumListSize);
			}
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public static void RemoveRecentHost(RemoteControlSessionInfo Session)
		{
			// Removals are saved at once, while additions wait for SaveSettings in
			// DidEnterBackground.
			lock (RecentHosts)
				RecentHosts.Remove(Session);
			SaveSettings();
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public static void RemoveRecentRecording(RemoteControlSessionInfo Session)
		{
			lock (RecentRecordings)
				RecentRecordings.Remove(Session);
			SaveSettings();
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public static void RemoveWebConsole(WebConsoleInfo WebConsole)
		{
			// Dropped from memory first, then from WebConsoleManager's stored list.
			lock (WebConsoles)
				WebConsoles.Remove(WebConsole);
			WebConsoleManager.RemoveWebConsole(WebConsole.SavedWebConsole);
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public override void OnResignActivation (UIApplication application)
		{
			InternalResource.DoNativeCleanupSync();
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public override void DidEnterBackground (UIApplication application)
		{
			SaveSettings();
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
