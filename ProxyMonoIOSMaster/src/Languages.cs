/*
 * Holds the user interface's English texts as read-only static strings, so every screen takes its
 * labels and alert wording from one place.
 */
namespace Languages
{
	/// <summary>
	/// The texts the user interface shows.
	/// </summary>
	public static class Proxy
	{
		/// <summary>
		/// The two states shown for whether sign-in credentials are stored for a host.
		/// </summary>
		public static readonly string CredentialsCached = "Credentials cached";
		public static readonly string CredentialsNoneCached = "No credentials cached";
		/// <summary>
		/// Prompt and button texts of the alert that asks before deleting all log files.
		/// </summary>
		public static readonly string Alert_PromptText = "Delete all log files?";
		public static readonly string Alert_DeleteLogsUIText = "Delete";
		public static readonly string Alert_DontDeleteLogsUIText = "Cancel";
		/// <summary>
		/// Display names of the debug levels; LogAppEvent writes nothing at DebugLevel 0 or below.
		/// </summary>
		public static readonly string NameAbsentText = "Absent";
		public static readonly string NameCriticalText = "Critical";
		public static readonly string NameErrorText = "Error";
		public static readonly string NameWarningText = "Warning";
		public static readonly string NameInformationText = "Information";
		public static readonly string NameTraceText = "Trace";
	}
}
