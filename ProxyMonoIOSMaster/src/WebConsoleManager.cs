using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Foundation;

namespace Proxy.Mono.ClientSDK.Launcher
{
	/// <summary>
	/// Keeps the saved web consoles in Documents/WebConsoles.txt, one line each: name, URL and
	/// version, separated by tabs.
	/// </summary>
	public static class WebConsoleManager
	{
		public const string CONST_ATTRIBUTE_NAME = "Name";
		public const string CONST_ATTRIBUTE_URL = "Url";
		public const string CONST_ATTRIBUTE_VERSION = "Version";

		static string ListFile
		{
			get { return Path.Combine(NSFileManager.DefaultManager.GetUrls(NSSearchPathDirectory.DocumentDirectory, NSSearchPathDomain.User)[0].Path, "WebConsoles.txt"); }
		}

		static string Line(Dictionary<string, string> WebConsole)
		{
			return WebConsole[CONST_ATTRIBUTE_NAME] + "\t" + WebConsole[CONST_ATTRIBUTE_URL] + "\t" + WebConsole[CONST_ATTRIBUTE_VERSION];
		}

		public static List<Dictionary<string, string>> LoadSavedWebConsoleList()
		{
			if (!File.Exists(ListFile))
				return new List<Dictionary<string, string>>();

			return File.ReadAllLines(ListFile).Select(Line => Line.Split('\t')).Select(Fields => new Dictionary<string, string>
			{
				[CONST_ATTRIBUTE_NAME] = Fields[0],
				[CONST_ATTRIBUTE_URL] = Fields[1],
				[CONST_ATTRIBUTE_VERSION] = Fields[2]
			}).ToList();
		}

		/// <summary>
		/// Adds the console at the end of the saved list.
		/// </summary>
		public static void SaveWebConsole(Dictionary<string, string> WebConsole)
		{
			File.AppendAllText(ListFile, Line(WebConsole) + Environment.NewLine);
		}

		/// <summary>
		/// Removes the first saved console with the same name, URL and version.
		/// </summary>
		public static void RemoveWebConsole(Dictionary<string, string> WebConsole)
		{
			List<string> Lines = File.ReadAllLines(ListFile).ToList();
			Lines.Remove(Line(WebConsole));
			File.WriteAllLines(ListFile, Lines);
		}
	}
}
