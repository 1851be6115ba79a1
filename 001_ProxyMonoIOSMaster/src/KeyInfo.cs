using System;

namespace Proxy.Mono.IOS.Master
{
	/// <summary>
	/// One key, given as a scan code and a Windows key code, plus any modifier keys sent with it.
	/// </summary>
	public struct KeyInfo
	{
		public Int32 ScanCode;
		public Int32 WinKeyCode;
		public KeyInfo[] Modifiers;
	}
}
