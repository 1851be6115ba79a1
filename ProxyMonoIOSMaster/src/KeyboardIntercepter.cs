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
			
		/// <summary>
		/// Each typed character goes to the host as a key press; an empty change is a backspace.
		/// </summary>
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public override bool ShouldChangeText(UITextView textView, NSRange range, string text)
		{
			foreach (char Character in text.Length == 0 ? "\b" : text)
			{
				KeyInfo Key;
				if (keyMapper.MapCharacter (Character, out Key))
					keySender.KeyPress (Key);
			}
			return true;
		}

		/// <summary>
		/// The modifier keys chosen on the keyboard accessory view.
		/// </summary>
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public List<KeyInfo> GetSelectedKeys()
		{
			return keyMapper.PressedModifierKeys;
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void ClearSelectedKeys()
		{
			keyMapper.PressedModifierKeys.Clear ();
		}
	}
}
