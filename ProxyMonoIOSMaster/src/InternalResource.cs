using System;

namespace WebViewControl
{
	public static class InternalResource
	{
		/// <summary>
		/// Releases the objects that hold native peers now rather than later: collects, then waits
		/// for their finalizers.
		/// </summary>
		public static void DoNativeCleanupSync()
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}
	}
}
