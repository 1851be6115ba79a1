using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using CoreGraphics;

using Proxy.Mono.ClientSDK.PrxRC;

namespace Proxy.Mono.IOS.Master
{
	/// <summary>
	/// One connection to a remote host, made at once. A background thread reads the host's
	/// messages (1: screen size, 2: a changed rectangle of RGBA pixels, 3: the pointer; all
	/// little-endian int32) into the view's layer; key presses go back through Outbound. When the
	/// host closes the connection, the session leaves AppDelegate.ActiveSessions on the main thread.
	/// </summary>
	public class RemoteControlClientSession
	{
		readonly TcpClient connection;
		byte[] screenPixels;
		CGBitmapContext screen;

		public RemoteControlClientSession(RemoteControlSessionInfo SessionInfo, RemoteControlView SessionView)
		{
			Info = SessionInfo;
			View = SessionView;

			try
			{
				connection = new TcpClient(Info.Hostname, Info.Port);
			}
			catch (SocketException)
			{
				Error = true;
				return;
			}

			Outbound = new OutboundManager(connection.GetStream());
			View.UserInteractionEnabled = true;
			new Thread(ReadHostMessages) { IsBackground = true }.Start();
		}

		public RemoteControlSessionInfo Info { get; private set; }
		public RemoteControlView View { get; private set; }
		public OutboundManager Outbound { get; private set; }
		public bool Error { get; private set; }

		/// <summary>
		/// The session stops taking the view's touches, so that another session can.
		/// </summary>
		public void HandBackTouchEvents()
		{
			View.UserInteractionEnabled = false;
		}

		private void ReadHostMessages()
		{
			BinaryReader Reader = new BinaryReader(connection.GetStream());
			try
			{
				while (true)
				{
					switch (Reader.ReadByte())
					{
						case 1:
							int Width = Reader.ReadInt32();
							int Height = Reader.ReadInt32();
							screenPixels = new byte[Width * Height * 4];
							screen = new CGBitmapContext(screenPixels, Width, Height, 8, Width * 4, CGColorSpace.CreateDeviceRGB(), CGImageAlphaInfo.PremultipliedLast);
							View.RCLayer.SetOffscreenContext(screen);
							break;

						case 2:
							CGRect Changed = new CGRect(Reader.ReadInt32(), Reader.ReadInt32(), Reader.ReadInt32(), Reader.ReadInt32());
							for (int Row = 0; Row < (int)Changed.Height; Row++)
							{
								byte[] RowPixels = Reader.ReadBytes((int)Changed.Width * 4);
								System.Buffer.BlockCopy(RowPixels, 0, screenPixels, (((int)Changed.Y + Row) * (int)screen.Width + (int)Changed.X) * 4, RowPixels.Length);
							}
							View.InvokeOnMainThread(() => View.RCLayer.RenderDisplay(new List<CGRect> { Changed }));
							break;

						case 3:
							CGPoint Pointer = new CGPoint(Reader.ReadInt32(), Reader.ReadInt32());
							int HotX = Reader.ReadInt32();
							int HotY = Reader.ReadInt32();
							View.InvokeOnMainThread(() => View.RCLayer.SetPointer(Pointer, true, null, null, HotX, HotY));
							break;
					}
				}
			}
			catch (IOException)
			{
			}

			connection.Close();
			View.InvokeOnMainThread(() => AppDelegate.RemoveConnectionFromActive(this));
		}
	}
}
