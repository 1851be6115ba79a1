namespace ProxyPortable
{
	public static class DConstants
	{
		// Markers a cached cookie carries in its port list to tell its kind of sign-in.
		public const string FormsAuthTypeString = "Forms";
		public const string TOTPTypeString = "TOTP";
	}
}

namespace PortableSystemConsoleCommon
{
	public static class DCommonConstants
	{
		public const string LOGFILES_ArchiveDirName = "Archive";
	}
}

namespace ProxyPortableLibrary
{
	public static class DTCPConstants
	{
		// The server setting that holds the support e-mail address.
		public const string PRXPROP_SupportEmail = "SupportEmail";
	}
}

namespace Proxy.Mono.ClientSDK.Common
{
	public static class WebConsoleCryptoKeys
	{
		public const string CurrentVersion = "v1";
	}
}
