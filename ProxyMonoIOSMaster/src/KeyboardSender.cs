/*
 * Sends key presses to an OutboundManager and wraps each key in modifier state changes gathered
 * from registered IModifierKeyContainer objects such as KeyboardIntercepter. Containers register
 * themselves, and ClearModifierKeys resets every one of them.
 */
using System;
using System.Collections.Generic;
using UIKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using Proxy.Mono.ClientSDK.PrxRC;

namespace Proxy.Mono.IOS.Master
{
	public class KeyboardSender
	{
		OutboundManager outboundManager;
		List<IModifierKeyContainer> modifierKeyContainers;

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public KeyboardSender(OutboundManager OutboundManagerObj)
		{
			outboundManager = OutboundManagerObj;
			modifierKeyContainers = new List<IModifierKeyContainer>();
		}

		/// <summary>
		/// Four submissions go out in a fixed order: the modifiers with flag true, the key with
		/// true, the modifiers with false, then the key with false. A null OutboundManager sends
		/// nothing.
		/// </summary>
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void KeyPress(KeyInfo Key)
		{
			if (outboundManager == null)
				return;

			SendModifierKeys (true, Key.Modifiers);
			outboundManager.SubmitKeyPress (Key, true, false, this);
			SendModifierKeys (false, Key.Modifiers);
			outboundManager.SubmitKeyPress (Key, false, false, this);
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void AddModifierContainer(IModifierKeyContainer ModifierKeyContainer)
		{
			modifierKeyContainers.Add (ModifierKeyContainer);
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void SendModifierKeys(Boolean KeyUp, KeyInfo[] ExplicitModifiers = null)
		{
			// Key-specific modifiers replace the containers' selections entirely. Otherwise every
			// container's keys are joined in registration order, so a key held by two containers
			// appears twice.
			var modifierKeys = new List<KeyInfo> ();

			// Usually global control sequences
			if (ExplicitModifiers != null && ExplicitModifiers.Length > 0) {
				modifierKeys.AddRange (ExplicitModifiers);
			} else {
				foreach (var container in modifierKeyContainers)
					modifierKeys.AddRange (container.GetSelectedKeys ());
			}

			outboundManager.SubmitKeyStateChange(modifierKeys, KeyUp, this);
		}
			
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void ClearModifierKeys()
		{
			foreach (var container in modifierKeyContainers)
				container.ClearSelectedKeys ();
		}
	}
}
