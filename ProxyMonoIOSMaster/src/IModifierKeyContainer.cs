using System.Collections.Generic;

//This is the common interface that controls the modifier keys within ProxyPort
namespace Proxy.Mono.IOS.Master
{
	/// <summary>
	/// Contract for modifier keys the user has selected; clearing should empty what GetSelectedKeys
	/// returns.
	/// </summary>
	public interface IModifierKeyContainer
	{
		List<KeyInfo> GetSelectedKeys();
		void ClearSelectedKeys();
	}
}
