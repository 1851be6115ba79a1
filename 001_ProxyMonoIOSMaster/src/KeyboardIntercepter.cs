using System.Collections.Generic;
using UIKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Proxy.Mono.IOS.Master
{
	/// <summary>
	/// Registers itself with the sender so that ClearModifierKeys also reaches this container.
	/// </summary>
	public class KeyboardIntercepter : UITextViewDelegate, IModifierKeyContainer
	{
		KeyboardSender keySender;
		KeyMapper keyMapper;

		List<KeyInfo> modifierKeys;

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public KeyboardIntercepter(KeyboardSender KeySender, KeyMapper KeyMapperObj)
		{
			keySender = KeySender;
			keyMapper = KeyMapperObj;

			modifierKeys = new List<KeyInfo>();

			keySender.AddModifierContainer (this);
		}
			
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void ClearSelectedKeys()
		{
			keySender.ClearModifierKeys ();
		}
	}
}
