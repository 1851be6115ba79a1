// Stand-in for the remote host program that a remote control session connects to. It serves one
// screen, read from a binary PPM (P6) file, to each client on a loopback port, and prints each key
// message it receives. Messages are little-endian. Host to client: 1 width,height (int32); 2
// x,y,w,h (int32) then w*h*4 RGBA bytes; 3 x,y,hotX,hotY (int32), the pointer. Client to host: 4
// scanCode,winKeyCode (int32) then 1 for down or 0 for up.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RemoteHost
{
	public class RemoteHost
	{
		readonly TcpListener listener;
		readonly List<TcpClient> clients = new List<TcpClient>();
		readonly TextWriter output;
		int width, height;
		byte[] screen;

		/// <summary>
		/// Reads the screen and listens on the loopback port; port 0 takes any free one.
		/// </summary>
		public RemoteHost(int port, string ppmPath, TextWriter output)
		{
			ReadPpm(File.ReadAllBytes(ppmPath));
			this.output = output;
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

		/// <summary>
		/// Stops listening and closes every connection.
		/// </summary>
		public void Close()
		{
			listener.Stop();
			lock (clients)
				clients.ForEach(c => c.Close());
		}

		public static void Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: RemoteHost.exe PORT SCREEN.ppm");
				Environment.Exit(2);
			}
			RemoteHost host = new RemoteHost(int.Parse(args[0]), args[1], Console.Out);
			Console.WriteLine("Serving a " + host.width + "x" + host.height + " screen on 127.0.0.1:" + host.Port);
			Thread.Sleep(Timeout.Infinite);
		}

		void ReadPpm(byte[] file)
		{
			// Header: P6, width, height, maximum value, separated by white space, with # comments;
			// then one white space and 3 bytes a pixel.
			string[] header = new string[4];
			int at = 0;
			for (int field = 0; field < 4; field++)
			{
				while (char.IsWhiteSpace((char)file[at]) || file[at] == '#')
					at = file[at] == '#' ? Array.IndexOf(file, (byte)'\n', at) : at + 1;
				int start = at;
				while (!char.IsWhiteSpace((char)file[at]))
					at++;
				header[field] = Encoding.ASCII.GetString(file, start, at - start);
			}
			if (header[0] != "P6" || header[3] != "255")
				throw new InvalidDataException("not a binary PPM (P6) file with 8-bit samples");
			width = int.Parse(header[1]);
			height = int.Parse(header[2]);
			screen = new byte[width * height * 4];
			for (int pixel = 0; pixel < width * height; pixel++)
			{
				Buffer.BlockCopy(file, at + 1 + pixel * 3, screen, pixel * 4, 3);
				screen[pixel * 4 + 3] = 255;
			}
		}

		void Accept()
		{
			try
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					lock (clients)
						clients.Add(client);
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			}
			catch (SocketException)
			{
				// The listener was stopped.
			}
		}

		void Serve(TcpClient client)
		{
			try
			{
				BinaryWriter writer = new BinaryWriter(client.GetStream());
				writer.Write((byte)1);
				writer.Write(width);
				writer.Write(height);
				writer.Write((byte)2);
				foreach (int value in new[] { 0, 0, width, height })
					writer.Write(value);
				writer.Write(screen);
				writer.Write((byte)3);
				foreach (int value in new[] { width / 2, height / 2, 0, 0 })
					writer.Write(value);
				writer.Flush();

				BinaryReader reader = new BinaryReader(client.GetStream());
				while (reader.ReadByte() == 4)
				{
					int scanCode = reader.ReadInt32();
					int winKeyCode = reader.ReadInt32();
					output.WriteLine("key " + scanCode + " " + winKeyCode + (reader.ReadByte() == 1 ? " down" : " up"));
				}
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException)
			{
				// The connection was closed.
			}
			client.Close();
		}
	}
}
