using System.Net;
using System.Net.Security;

namespace Proxy.Mono.ClientSDK.Net
{
	public static class Validator
	{
		/// <summary>
		/// Makes the callback the check of every server certificate this process meets.
		/// </summary>
		public static void InitExternalValidation(RemoteCertificateValidationCallback ValidationCallback)
		{
			ServicePointManager.ServerCertificateValidationCallback = ValidationCallback;
		}
	}
}
