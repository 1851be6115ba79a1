/*
 * Shows a remote screen from an offscreen bitmap context inside a Core Animation layer, and tracks
 * a pointer position. SetOffscreenContext must run first, because drawing, rendering and pointer
 * moves all return early while no context is set. Changed regions are cut from a snapshot of the
 * context and painted as pattern backgrounds. They go on this layer itself while no cursor image
 * is set, and on new sublayers once SetPointer has supplied one.
 */
using System;
using System.Collections.Generic;
using CoreAnimation;
using CoreGraphics;
using UIKit;

namespace Proxy.Mono.IOS.Master
{
	public class RCLayer : CALayer, IRemoteControlSurface
	{
		bool ex = false;
		CGImage blackImage = null;

		CGBitmapContext offscreen = null;
		CGImage cursorImageNoMask = null;
		CGImage maskImage = null;
		CGPoint pointerHotPoint;

		CGDataProvider offscreenRawData;

		/// <summary>
		/// Starts as a 20 by 20 layer at the origin; InternalRender resizes it to each region it
		/// paints while no cursor image is set.
		/// </summary>
		public RCLayer()
		{
			Frame = new CGRect(0, 0, 20, 20);
		}

		/// <summary>
		/// Setting true tints the layer translucent blue; setting false clears any background,
		/// including a region painted into it.
		/// </summary>
		public bool ViewOnlyMode
		{
			set
			{
				if (value)
				{
					BackgroundColor = UIColor.Blue.ColorWithAlpha(0.1f).CGColor;
				}
				else
				{
					BackgroundColor = null;
				}
			}
		}

		public override void DrawInContext(CGContext context)
		{
			if (offscreen == null)
			{
				return;
			}

			// Repaints the region covered by the current frame from a fresh snapshot of the
			// offscreen context.
			InternalRender(Frame);
		}

		public void SetOffscreenContext(CGBitmapContext OffscreenContext)
		{
			offscreen = OffscreenContext;
		}

		/// <summary>
		/// The images are stored before UpdatePosition runs, so a non-null CursorImage keeps it
		/// from moving the layer.
		/// </summary>
		public void SetPointer(CGPoint NewPointerPosition, bool FlagSameAsMaster, CGImage CursorImage, CGImage MaskImage, int HotX, int HotY)
		{
			maskImage = MaskImage;
			cursorImageNoMask = CursorImage;
			UpdatePosition(NewPointerPosition, FlagSameAsMaster, HotX, HotY);
		}

		public void RenderDisplay(List<CGRect> ChangedRegions)
		{
			for(int RectIndex = 0; RectIndex < ChangedRegions.Count; RectIndex++)
			{
				InternalRender(ChangedRegions[RectIndex]);
			}
		}

		public void ClearPointer()
		{
			cursorImageNoMask = null;
			maskImage = null;
			pointerHotPoint = new CGPoint(0, 0);
		}

		private void InternalRender(CGRect Rect)
		{
			if(offscreen == null)
			{
				return;
			}
			
			// Grows the region by one point each way, then clips it to the context. For a context
			// 100 wide and a region at X 95 with width 10, the width becomes 11 and is cut back to
			// 5. A region starting at X 120 ends with width 0 and is skipped.
			CGRect DrawRect = new CGRect(Rect.X, Rect.Y, Rect.Width + 1, Rect.Height + 1);

			if ((DrawRect.X + DrawRect.Width) > offscreen.Width)
			{
				DrawRect.Width = (offscreen.Width - DrawRect.X);
				if (DrawRect.Width < 0)
				{
					DrawRect.Width = 0;
				}
			}

			if ((DrawRect.Y + DrawRect.Height) > offscreen.Height)
			{
				DrawRect.Height = (offscreen.Height - DrawRect.Y);
				if (DrawRect.Height < 0)
				{
					DrawRect.Height = 0;
				}
			}

			if ((DrawRect.Width <= 0) || (DrawRect.Height <= 0))
			{
				return;
			}

			CGImage OffscreenImage = offscreen.ToImage();
			CGImage SubImage = OffscreenImage.WithImageInRect(DrawRect);

			if(SubImage == null)
			{
				return;
			}

			// With no cursor image, this layer itself takes the region. Otherwise the region goes
			// into a new sublayer, which replaces the sublayers it wholly covers.
			if (cursorImageNoMask == null)
			{
				this.Frame = DrawRect;
				this.BackgroundColor = UIColor.FromPatternImage(new UIImage(SubImage)).CGColor;
				this.SetNeedsDisplay();
				ex = false;
			}
			else
			{
				CALayer layer = new CALayer();
				layer.Frame = DrawRect;
				layer.SetNeedsDisplay();
				layer.BackgroundColor = UIColor.FromPatternImage(new UIImage(SubImage)).CGColor;
				foreach (CALayer Covered in Sublayers ?? new CALayer[0])
				{
					if (DrawRect.Contains(Covered.Frame))
					{
						Covered.RemoveFromSuperLayer();
					}
				}
				this.AddSublayer(layer);
			}
		}

		public CGPoint CurrentPointerPosition
		{
			get
			{
				return Position;
			}
		}

		/// <summary>
		/// With FlagSameAsMaster set, the point moves by how far the hot spot shifted since the
		/// last call. A previous hot spot of (0,0) and a new one of (4,6) move it by 4 and 6. The
		/// new hot spot is stored in both cases.
		/// </summary>
		private void UpdatePosition(CGPoint NewPointerPosition, bool FlagSameAsMaster, int HotX, int HotY)
		{
			if(offscreen == null)
			{
				return;
			}

			nfloat PositionX = NewPointerPosition.X;
			nfloat PositionY = NewPointerPosition.Y;

			if(FlagSameAsMaster)
			{
				PositionX += (HotX - pointerHotPoint.X);
				PositionY += (HotY - pointerHotPoint.Y);
			}

			pointerHotPoint.X = HotX;
			pointerHotPoint.Y = HotY;

			// The layer moves, and its old and new areas are marked for redraw, only while no
			// cursor image is set.
			if (cursorImageNoMask == null)
			{
				CGRect OldRect = new CGRect(Position.X, Position.Y, Frame.Width, Frame.Height);
				CGRect NewRect = new CGRect(PositionX, PositionY, Frame.Width, Frame.Height);

				Position = new CGPoint(PositionX, PositionY);
				SetNeedsDisplayInRect(OldRect);
				SetNeedsDisplayInRect(NewRect);
			}
		}

		private void GenerateBlackImage()
		{
			if(offscreen == null)
			{
				return;
			}

			CGColorSpace colorSpace = CGColorSpace.CreateDeviceCMYK();

			byte[] Pixels = new byte[20 * 20 * 4];
			for (Int32 PixelByte = 0; PixelByte < (20 * 20 * 4); PixelByte += 4)
			{
				Pixels[PixelByte] = 255;
				Pixels[PixelByte + 1] = 255;
				Pixels[PixelByte + 2] = 0;
				Pixels[PixelByte + 3] = 255;
			}

			CGDataProvider PixelsData = new CGDataProvider(Pixels);
			blackImage = new CGImage(20, 20, 8, 32, 80, colorSpace, CGBitmapFlags.ByteOrderDefault | CGBitmapFlags.None, PixelsData, null, false, CGColorRenderingIntent.Default);
		}
	}
}
