namespace Proxy.Mono.IOS.Globals
{
	/// <summary>
	/// Reaches the settings of the server this installation works with.
	/// </summary>
	public class PlatformServices
	{
		public static readonly PlatformServices Current = new PlatformServices();

		public ServerSettings GetServer()
		{
			return new ServerSettings();
		}
	}
}
