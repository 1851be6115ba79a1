namespace Proxy.Mono.Utility.PrxLog
{
	/// <summary>
	/// The type of the shared logger that Debug.Log holds.
	/// </summary>
	public class Logger
	{
	}
}
