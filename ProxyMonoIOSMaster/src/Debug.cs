/*
 * Holds one shared Logger; the field stays null until something assigns it.
 */
using Foundation;
using UIKit;

using Proxy.Mono.Utility.PrxLog;

namespace Proxy.Mono.IOS.Master
{
	static class Debug
	{
		public static Logger Log;
	}
}
