// Stand-in for the Microsoft.AppCenter SDK (Analytics, Crashes), which NuGet does not serve here:
// starting it and each tracked event write one line to standard output; nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
	public static class AppCenter
	{
		public static void Start(string appSecret, params Type[] services)
		{
			Console.WriteLine("AppCenter: started " + string.Join(", ", services.Select(s => s.Name)));
		}
	}
}

namespace Microsoft.AppCenter.Analytics
{
	public class Analytics
	{
		public static void TrackEvent(string name, IDictionary<string, string> properties = null)
		{
			Console.WriteLine("AppCenter: event " + name + (properties == null ? "" : " " + string.Join(" ", properties.Select(p => p.Key + "=" + p.Value))));
		}
	}
}

namespace Microsoft.AppCenter.Crashes
{
	public class Crashes
	{
	}
}
