/*
 * Measures and clears the folder that DDebugLogging writes its logs to. DeleteAllLogs raises
 * OnLogFileDeleted so listeners can refresh, for example a shown size summary.
 */
using System;
using System.IO;
using System.Linq;

namespace Logging
{
	public static class DLogFileManagement
	{
		/// <summary>
		/// Raised after DeleteAllLogs has removed the log files.
		/// </summary>
		public static event Action OnLogFileDeleted;

		public static string LogFileSizeSummaryString()
		{
			// Only files directly in the folder count; with 3 files of 2048 bytes in all, the
			// result is "3 files, 2.0 KB".
			string[] LogFiles = Directory.GetFiles(DDebugLogging.LogFileDirectory);
			long Bytes = LogFiles.Sum(f => new FileInfo(f).Length);
			return LogFiles.Length + " files, " + (Bytes / 1024.0).ToString("0.0") + " KB";
		}

		public static void DeleteAllLogs()
		{
			// Removes the folder with everything in it; the next read of LogFileDirectory creates
			// it again empty.
			Directory.Delete(DDebugLogging.LogFileDirectory, true);

			if (OnLogFileDeleted != null)
				OnLogFileDeleted();
		}
	}
}
