// Stand-in for the Xamarin.iOS CoreGraphics namespace (and its nfloat): bitmaps keep real RGBA
// pixels, 4 bytes a pixel, so what the app draws can be read back.
using System;
using Foundation;

namespace System
{
	/// <summary>
	/// Always a double here, while Xamarin's nfloat is 32 bits on 32-bit devices and 64 bits on
	/// 64-bit ones.
	/// </summary>
	public struct nfloat
	{
		readonly double value;
		public nfloat(double v) { value = v; }
		public static implicit operator nfloat(double v) { return new nfloat(v); }
		public static implicit operator double(nfloat v) { return v.value; }
		public override string ToString() { return value.ToString(); }
	}
}

namespace CoreGraphics
{
	public struct CGPoint
	{
		public CGPoint(nfloat x, nfloat y) { X = x; Y = y; }
		public nfloat X { get; set; }
		public nfloat Y { get; set; }
	}

	public struct CGSize
	{
		public CGSize(nfloat width, nfloat height) { Width = width; Height = height; }
		public nfloat Width { get; set; }
		public nfloat Height { get; set; }
	}

	public struct CGRect
	{
		public static readonly CGRect Empty = new CGRect();

		public CGRect(nfloat x, nfloat y, nfloat width, nfloat height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		public nfloat X { get; set; }
		public nfloat Y { get; set; }
		public nfloat Width { get; set; }
		public nfloat Height { get; set; }

		public bool Contains(CGRect rect)
		{
			return rect.X >= X && rect.Y >= Y && rect.X + rect.Width <= X + Width && rect.Y + rect.Height <= Y + Height;
		}
	}

	public struct CGAffineTransform
	{
		public nfloat xx, yx, xy, yy, x0, y0;

		public static CGAffineTransform MakeScale(nfloat sx, nfloat sy) { return new CGAffineTransform { xx = sx, yy = sy }; }
	}

	[Flags]
	public enum CGBitmapFlags
	{
		None = 0,
		PremultipliedLast = 1,
		ByteOrderDefault = 0
	}

	public enum CGImageAlphaInfo
	{
		PremultipliedLast = 1
	}

	public enum CGColorRenderingIntent
	{
		Default
	}

	public class CGColorSpace : NSObject
	{
		public static CGColorSpace CreateDeviceRGB() { return new CGColorSpace(); }
		public static CGColorSpace CreateDeviceCMYK() { return new CGColorSpace(); }
	}

	/// <summary>
	/// A colour, or, for a pattern colour, the image that it repeats.
	/// </summary>
	public class CGColor : NSObject
	{
		public CGColor(nfloat red, nfloat green, nfloat blue, nfloat alpha, CGImage patternImage)
		{
			Components = new nfloat[] { red, green, blue, alpha };
			PatternImage = patternImage;
		}

		public nfloat[] Components { get; }
		public CGImage PatternImage { get; }
	}

	public class CGDataProvider : NSObject
	{
		internal readonly byte[] Bytes;
		public CGDataProvider(byte[] buffer) { Bytes = buffer; }
		public NSData CopyData() { return NSData.FromBytes(Bytes); }
	}

	public class CGImage : NSObject
	{
		readonly int bytesPerRow;

		/// <summary>
		/// Keeps only width, height, bytes per row and the provider, so pixels are always read as 4
		/// bytes each; CoreGraphics honours the given bit depths, colour space and flags.
		/// </summary>
		public CGImage(nint width, nint height, nint bitsPerComponent, nint bitsPerPixel, nint bytesPerRow, CGColorSpace colorSpace, CGBitmapFlags bitmapFlags, CGDataProvider provider, nfloat[] decode, bool shouldInterpolate, CGColorRenderingIntent intent)
		{
			Width = width;
			Height = height;
			this.bytesPerRow = (int)bytesPerRow;
			DataProvider = provider;
		}

		public nint Width { get; }
		public nint Height { get; }
		public CGDataProvider DataProvider { get; }

		/// <summary>
		/// The part of the image inside the rectangle, or null when none of it is.
		/// </summary>
		public CGImage WithImageInRect(CGRect rect)
		{
			// Fractional edges are truncated; CoreGraphics first rounds the rectangle outward to
			// whole pixels.
			int left = Math.Max(0, (int)rect.X), top = Math.Max(0, (int)rect.Y);
			int right = Math.Min((int)Width, (int)(rect.X + rect.Width)), bottom = Math.Min((int)Height, (int)(rect.Y + rect.Height));
			if (right <= left || bottom <= top)
				return null;
			byte[] pixels = new byte[(right - left) * (bottom - top) * 4];
			for (int row = top; row < bottom; row++)
				Buffer.BlockCopy(DataProvider.Bytes, row * bytesPerRow + left * 4, pixels, (row - top) * (right - left) * 4, (right - left) * 4);
			return new CGImage(right - left, bottom - top, 8, 32, (right - left) * 4, CGColorSpace.CreateDeviceRGB(), CGBitmapFlags.PremultipliedLast, new CGDataProvider(pixels), null, false, CGColorRenderingIntent.Default);
		}
	}

	public class CGContext : NSObject
	{
	}

	/// <summary>
	/// Draws into the caller's byte array, which it keeps.
	/// </summary>
	public class CGBitmapContext : CGContext
	{
		readonly byte[] data;
		readonly nint bytesPerRow;

		public CGBitmapContext(byte[] data, nint width, nint height, nint bitsPerComponent, nint bytesPerRow, CGColorSpace colorSpace, CGImageAlphaInfo bitmapInfo)
		{
			this.data = data;
			this.bytesPerRow = bytesPerRow;
			Width = width;
			Height = height;
		}

		public nint Width { get; }
		public nint Height { get; }

		public CGImage ToImage()
		{
			return new CGImage(Width, Height, 8, 32, bytesPerRow, CGColorSpace.CreateDeviceRGB(), CGBitmapFlags.PremultipliedLast, new CGDataProvider((byte[])data.Clone()), null, false, CGColorRenderingIntent.Default);
		}
	}
}

namespace CoreAnimation
{
	using CoreGraphics;
	using System.Collections.Generic;

	/// <summary>
	/// Keeps its geometry, colour and sublayers; with no renderer, SetNeedsDisplay only marks it.
	/// </summary>
	public class CALayer : NSObject
	{
		readonly List<CALayer> sublayers = new List<CALayer>();

		/// <summary>
		/// Frame and Position are stored apart, whereas in Core Animation setting one moves the
		/// other.
		/// </summary>
		public CGRect Frame { get; set; }
		public CGPoint Position { get; set; }
		public CGColor BackgroundColor { get; set; }
		public bool NeedsDisplay { get; private set; }
		public CALayer[] Sublayers { get { return sublayers.ToArray(); } }
		public CALayer SuperLayer { get; private set; }

		/// <summary>
		/// Core Animation first removes the layer from any former superlayer; this stub does not.
		/// </summary>
		public void AddSublayer(CALayer layer) { sublayers.Add(layer); layer.SuperLayer = this; }
		public void RemoveFromSuperLayer() { SuperLayer?.sublayers.Remove(this); SuperLayer = null; }
		public void SetNeedsDisplay() { NeedsDisplay = true; }
		public void SetNeedsDisplayInRect(CGRect r) { NeedsDisplay = true; }
		public virtual void DrawInContext(CGContext ctx) { }
	}
}
