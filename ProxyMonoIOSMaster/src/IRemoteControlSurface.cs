using CoreAnimation;
using CoreGraphics;

//This is the common interface that allows communication with the Remote Control surface
namespace Proxy.Mono.IOS.Master
{
	/// <summary>
	/// What a session needs from the drawing surface: the offscreen source, pointer updates and the
	/// pointer position.
	/// </summary>
	public interface IRemoteControlSurface
	{
		void SetOffscreenContext(CGBitmapContext OffscreenContext);
		void SetPointer(CGPoint NewPointerPosition, bool FlagSameAsMaster, CGImage CursorImage, CGImage MaskImage, int HotX, int HotY);
		CGPoint CurrentPointerPosition { get; }
		void ClearPointer();
	}
}
