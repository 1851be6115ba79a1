using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Proxy.Mono.ClientSDK.Security
{
	public static class IOSTrustManager
	{
		/// <summary>
		/// Accepts a server certificate only when its chain shows no policy errors.
		/// </summary>
		public static bool ServerCertificateValidationCallback(object Sender, X509Certificate Certificate, X509Chain Chain, SslPolicyErrors PolicyErrors)
		{
			return PolicyErrors == SslPolicyErrors.None;
		}
	}
}
