using System;
using System.Windows.Forms;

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

		/// <summary>
		/// A modifier flag stands for its own key: Control for ControlKey, Shift for ShiftKey and
		/// Alt for Menu. Any other key keeps its code.
		/// </summary>
		public KeyInfo(Keys Key)
		{
			switch (Key)
			{
				case Keys.Control:
					WinKeyCode = (Int32)Keys.ControlKey;
					break;
				case Keys.Shift:
					WinKeyCode = (Int32)Keys.ShiftKey;
					break;
				case Keys.Alt:
					WinKeyCode = (Int32)Keys.Menu;
					break;
				default:
					WinKeyCode = (Int32)Key;
					break;
			}
			ScanCode = 0;
			Modifiers = null;
		}
	}
}
