using System.Collections.Generic;
using System.IO;

using Proxy.Mono.IOS.Master;

namespace Proxy.Mono.ClientSDK.PrxRC
{
	/// <summary>
	/// Writes key messages to the remote host: the byte 4, the scan code and the Windows key code
	/// (little-endian int32), then 1 for down or 0 for up.
	/// </summary>
	public class OutboundManager
	{
		readonly BinaryWriter writer;

		public OutboundManager(Stream HostStream)
		{
			writer = new BinaryWriter(HostStream);
		}

		public void SubmitKeyPress(KeyInfo Key, bool Down, bool Repeat, object Sender)
		{
			lock (writer)
			{
				writer.Write((byte)4);
				writer.Write(Key.ScanCode);
				writer.Write(Key.WinKeyCode);
				writer.Write((byte)(Down ? 1 : 0));
				writer.Flush();
			}
		}

		public void SubmitKeyStateChange(List<KeyInfo> Keys, bool Down, object Sender)
		{
			foreach (KeyInfo Key in Keys)
				SubmitKeyPress(Key, Down, false, Sender);
		}
	}
}
