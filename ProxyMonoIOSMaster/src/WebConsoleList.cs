/*
 * Keeps an in-memory list of web consoles and mirrors each change into WebConsoleManager's
 * storage. The constructor and Refresh replace the list with a fresh load, seeding two default
 * consoles when storage is empty. Add only writes to storage, so the in-memory list misses the new
 * entry until the next load; AddByConnectionUrl reloads for that reason. Remove deletes from both
 * storage and memory. Update removes the stored entry and saves the edited dictionary. Entries are
 * matched by URL when adding from a link and by name when removing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using UIKit;
using Foundation;

using Proxy.Mono.ClientSDK.Launcher;
using Proxy.Mono.ClientSDK.Common;

namespace Proxy.Mono.IOS.Master
{
	/// <summary>
	/// In-memory copy of the saved web console list; each entry is a dictionary keyed by the
	/// WebConsoleManager attribute names.
	/// </summary>
	public class WebConsoleList
	{
		/// <summary>
		/// Replaced on every load, so a reference taken earlier keeps the old list.
		/// </summary>
		List<Dictionary<string, string>> webConsoles;

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public WebConsoleList ()
		{
			LoadWebConsoleList ();
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void Refresh()
		{
			LoadWebConsoleList ();
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void Add(String Name, String Url, String Version)
		{
			// Only storage gets this entry; Count and the index-based Remove and Update do not see
			// it until LoadWebConsoleList runs again.
			Dictionary<string, string> newWebConsole = new Dictionary<string, string>();

			newWebConsole[WebConsoleManager.CONST_ATTRIBUTE_NAME] = Name;
			newWebConsole[WebConsoleManager.CONST_ATTRIBUTE_URL] = Url;
			newWebConsole[WebConsoleManager.CONST_ATTRIBUTE_VERSION] = Version;

			WebConsoleManager.SaveWebConsole(newWebConsole);
		}

		/// <summary>
		/// Name is fixed by the constructor; Url and Version may be set afterwards.
		/// </summary>
		public class WebConsoleParams
		{
			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			public WebConsoleParams(string name) 
			{
				Name = name;
			}

			public String Name { [MethodImplAttribute (MethodImplOptions.NoInlining)] private set; get; }
			public String Url { [MethodImplAttribute (MethodImplOptions.NoInlining)] set; get; }
			public String Version { [MethodImplAttribute (MethodImplOptions.NoInlining)] set; get; }
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void AddByConnectionUrl(NSUrl ConnectionUrl)
		{
			NSUrl webConsoleUrl;
			// ParseConnectionUrl throws on a bad link, so nothing is saved in that case.
			ParseConnectionUrl (ConnectionUrl, out webConsoleUrl);
			string connectionUrlString = webConsoleUrl.ToString ();

			// The match is an exact string comparison, so a URL already stored returns here
			// without saving; differing case or a trailing slash counts as a new console.
			foreach(var consoleDict in webConsoles)
			{
				var consoleUrl = consoleDict [WebConsoleManager.CONST_ATTRIBUTE_URL];

				if (consoleUrl == connectionUrlString)
					return;
			}

			// Doesn't already exist so add
			Add ("New Console", connectionUrlString, WebConsoleCryptoKeys.CurrentVersion);

			// Reloaded so the in-memory list includes the console just saved.
			LoadWebConsoleList ();
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void Remove(String Name)
		{
			// An unknown name leaves -1, which Remove(int) ignores; only the first console with
			// that name is removed.
			int index = -1;

			for (int i = 0; i < webConsoles.Count; i++) 
			{
				if(webConsoles[i] [WebConsoleManager.CONST_ATTRIBUTE_NAME] == Name)
				{
					index = i;
					break;
				}
			}

			Remove (index);
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void Remove(int Index)
		{
			// An index out of range is ignored; a valid one is removed from storage before the
			// in-memory list.
			if (Index >= 0 && Index < webConsoles.Count) 
			{
				Dictionary<string, string> consoleDict = webConsoles [Index];
				WebConsoleManager.RemoveWebConsole (consoleDict);
				webConsoles.RemoveAt (Index);
			}
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void Update(int Index, string Name, String Url, String Version)
		{
			if (Index >= 0 && Index < webConsoles.Count) 
			{
				// Storage first drops the old entry, then saves the edited dictionary; each null
				// argument keeps the existing value.
				WebConsoleManager.RemoveWebConsole (webConsoles [Index]);

				if (Name != null) 
				 	webConsoles [Index] [WebConsoleManager.CONST_ATTRIBUTE_NAME] = Name;

				if (Url != null) 
					webConsoles [Index] [WebConsoleManager.CONST_ATTRIBUTE_URL] = Url;

				if (Version != null) 
					webConsoles [Index] [WebConsoleManager.CONST_ATTRIBUTE_VERSION] = Version;

				WebConsoleManager.SaveWebConsole (webConsoles [Index]);
			}
		}

		public int Count { [MethodImplAttribute (MethodImplOptions.NoInlining)] get { return webConsoles.Count; } }

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		void LoadWebConsoleList() {
			webConsoles = WebConsoleManager.LoadSavedWebConsoleList ();

			// An empty or missing saved list is seeded with the two default consoles, then read
			// back so the list holds the stored copies.
			if (webConsoles == null || webConsoles.Count == 0) 
			{
				// An empty LocalWebConsolePath selects the built-in address; otherwise the
				// configured path becomes the first default console.
				if(Settings.LocalWebConsolePath == "")
					Add("Proxy Management Console", "https://127.0.0.1:33080/users/login", "v1");
				else
					Add("Proxy Management Console", Settings.LocalWebConsolePath, "v1");
				Add("Online Access Portal", "https://access-portal.example:8095/users/login", "v1");

				// Reload
				webConsoles = WebConsoleManager.LoadSavedWebConsoleList ();
			}
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		private void ParseConnectionUrl(NSUrl ConnectionUrl, out NSUrl WebConsoleUrl)
		{
			// A link with a fragment (proxyconsole#...) maps to https; one without
			// (proxyconsole:/...) maps to http.
			var prefix = ConnectionUrl.Fragment == null ? "http://" : "https://";

			string url = null;

			if(ConnectionUrl.Fragment == null)
				url = ConnectionUrl.AbsoluteString.Replace("proxyconsole:/", "");
			else
				url = ConnectionUrl.AbsoluteString.Replace("proxyconsole#", "");

			try
			{
				WebConsoleUrl = new NSUrl(prefix + url);
			}
			catch(Exception e)
			{
				// Any failure while building the URL is wrapped so callers see a single parse
				// error.
				throw new Exception("Failed to parse Connection URI", e);
			}
		}
	}
}
