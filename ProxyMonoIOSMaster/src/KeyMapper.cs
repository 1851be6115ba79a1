using System.Collections.Generic;
using System.Windows.Forms;

namespace Proxy.Mono.IOS.Master
{
	/// <summary>
	/// Turns typed characters into keys, and holds the modifier keys chosen on the keyboard
	/// accessory view.
	/// </summary>
	public class KeyMapper
	{
		public KeyMapper()
		{
			PressedModifierKeys = new List<KeyInfo>();
		}

		public List<KeyInfo> PressedModifierKeys { get; private set; }

		/// <summary>
		/// Letters, digits, space, return ('\n') and backspace ('\b') have a key; an upper-case
		/// letter carries Shift as its modifier. Returns false for any other character.
		/// </summary>
		public bool MapCharacter(char Character, out KeyInfo Key)
		{
			char Upper = char.ToUpperInvariant(Character);
			Keys Code;
			if ((Upper >= 'A' && Upper <= 'Z') || (Upper >= '0' && Upper <= '9') || Upper == ' ')
				Code = (Keys)Upper;
			else if (Character == '\n')
				Code = Keys.Return;
			else if (Character == '\b')
				Code = Keys.Back;
			else
			{
				Key = new KeyInfo();
				return false;
			}

			Key = new KeyInfo(Code);
			if (Character >= 'A' && Character <= 'Z')
				Key.Modifiers = new KeyInfo[] { new KeyInfo(Keys.Shift) };
			return true;
		}
	}
}
