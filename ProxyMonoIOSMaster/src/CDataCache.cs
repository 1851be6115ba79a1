using System.IO;
using System.Linq;
using Foundation;

namespace ProxyPortable
{
	/// <summary>
	/// The credentials cached for sign-in, one line per host in Documents/Credentials.cache: the
	/// host name, a tab, then what was cached for it.
	/// </summary>
	public static class CDataCache
	{
		static string CacheFile
		{
			get { return Path.Combine(NSFileManager.DefaultManager.GetUrls(NSSearchPathDirectory.DocumentDirectory, NSSearchPathDomain.User)[0].Path, "Credentials.cache"); }
		}

		static string[] CachedLines()
		{
			return File.Exists(CacheFile) ? File.ReadAllLines(CacheFile) : new string[0];
		}

		public static bool CredentialsCached(string Hostname)
		{
			return CachedLines().Any(Line => Line.Split('\t')[0] == Hostname);
		}

		public static void ClearCachedCredentialsByHostname(string Hostname)
		{
			File.WriteAllLines(CacheFile, CachedLines().Where(Line => Line.Split('\t')[0] != Hostname));
		}
	}
}
