/*
 * Builds an on-screen keyboard from a resource dictionary. A settings dictionary sets sizes,
 * colors and flags, and a Keys array yields one button per definition: a latching ToggleButton for
 * toggle keys and a KeyButton for the rest. A tap looks its definition up again by the button's
 * tag, turns it into a KeyInfo and passes it to the shared KeyboardSender, which then clears every
 * registered modifier container. As an accessory view it registers itself as such a container and
 * reloads when the device rotates. ToggleButton keeps its latched state and colors across touches,
 * and KeyButton keeps one background color per control state.
 */
using System;
using System.Collections.Generic;
using UIKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using System.Runtime.CompilerServices;

using Proxy.Mono.ClientSDK;
using Proxy.Mono.ClientSDK.PrxRC;
using Proxy.Mono.ClientSDK.Launcher;

namespace Proxy.Mono.IOS.Master
{
	public partial class DataDrivenKeyboardView : UIView, IModifierKeyContainer, IUIInputViewAudioFeedback
	{
		/// <summary>
		/// Holds the value half of the pair from KeyboardView.ExtractFromResource and tags log and
		/// debug messages.
		/// </summary>
		private String resourceName;

		private NSDictionary rootDef;
		/// <summary>
		/// Set by ParseKeyDefinitions and may be null. KeyPressAction and GetKeyPosition index it
		/// with a button tag, which is the key's Id, so each Id must equal its definition's
		/// position in the array.
		/// </summary>
		private NSArray keyDefinitions;
		private NSDictionary keyboardSettings;

		/// <summary>
		/// Holds only toggle buttons, so ClearSelectedKeys can reset them; allButtons holds every
		/// created button so that Reload can remove them all.
		/// </summary>
		private List<ToggleButton> toggleButtons;
		EventHandler<int> contextButtonActionEvent;
		private UISegmentedControl contextControl;
		private UIButton dismissButton;
		EventHandler dismissEvent;
		/// <summary>
		/// When true, the context control's selection is cleared after each notification, so
		/// tapping the same segment again fires again.
		/// </summary>
		bool enableProgrammaticControl;

		/// <summary>
		/// DoInit supplies built-in defaults, and ParseSettings overwrites each one with a resource
		/// value or a UIKeys default.
		/// </summary>
		private int buttonWidth;
		private int buttonHeight;
		private int buttonSpacing;
		private int buttonSpacingVertical;
		private int leftMargin;
		private int topMarginSpacing;

		private int viewHeight;
		private bool autoCenter;

		private UIColor buttonTextColor;
		private UIColor buttonBackgroundColor;

		private int maxRow;
		private int maxColumn;

		private KeyboardSender keySender;

		private List<UIButton> allButtons;

		public event EventHandler<int> ContextButtonActionEvent
		{
			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			add { contextButtonActionEvent += value; }

			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			remove { contextButtonActionEvent -= value; }
		}

		public event EventHandler DismissEvent
		{
			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			add { dismissEvent += value; }

			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			remove { dismissEvent -= value; }
		}

		/// <summary>
		/// Starts as FaceUp, which OrientationDidChange never stores, so the first portrait or
		/// landscape notification always differs and triggers a reload.
		/// </summary>
		private UIDeviceOrientation lastDeviceOrientation;

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public DataDrivenKeyboardView (String ResourceName, KeyboardSender KeySender, UIInterfaceOrientation Orientation, bool IsAccessory = false)
			: base()
		{
			// Set before DoInit, which reads it to decide registration, the height warning, and
			// whether LoadResource sizes the frame.
			this.IsAccessory = IsAccessory;

			if (IsAccessory) {
				AutoresizingMask = UIViewAutoresizing.FlexibleHeight | UIViewAutoresizing.FlexibleWidth;
				// Orientation notifications arrive only while the device generates them, and only
				// accessory keyboards subscribe.
				UIDevice.CurrentDevice.BeginGeneratingDeviceOrientationNotifications ();

				NSNotificationCenter.DefaultCenter.AddObserver (
					UIDevice.OrientationDidChangeNotification, 
					OrientationDidChange);

				lastDeviceOrientation = UIDeviceOrientation.FaceUp;
			}

			DoInit (ResourceName, KeySender);
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		void OrientationDidChange (NSNotification Notification)
		{
			// Turning flat and back causes no reload. Portrait, then face up (ignored, so the
			// stored value stays portrait), then portrait again matches and returns.
			if (UIDevice.CurrentDevice.Orientation == lastDeviceOrientation)
				return;

			var orientationType = UIDevice.CurrentDevice.Orientation;

			if (orientationType == UIDeviceOrientation.FaceUp || orientationType == UIDeviceOrientation.FaceDown)
				return; 
			
			lastDeviceOrientation = UIDevice.CurrentDevice.Orientation;

			// Workaround to fix popout shrinking - can't seem to find another way
			// to trigger correct resizing. Layer subview code doesn't work on startup on iPad Air 2 in 7.1
			// not an ideal user experience to recreate the popout but it is what it is. 
			Reload ();
		}
			
		public bool IsAccessory { [MethodImplAttribute (MethodImplOptions.NoInlining)] protected set; get; }

		public Boolean EnableInputClicksWhenVisible { [MethodImplAttribute (MethodImplOptions.NoInlining)] get; }

		/// <summary>
		/// Each toggle is set through DoToggle, which changes only state and image; no Toggled
		/// event fires and no key is sent.
		/// </summary>
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void ClearSelectedKeys()
		{
			toggleButtons.ForEach (b => b.ToggleState = false);
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void SelectContextButton(int Id)
		{
			contextControl.SelectedSegment = Id;
		}

		/// <summary>
		/// Re-pins the context control and dismiss button to the top-right after every layout, so
		/// width changes from rotation move them.
		/// </summary>
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public override void LayoutSubviews ()
		{
			base.LayoutSubviews ();

			UpdateContextControlPosition ();
			UpdateDismissControlPosition ();
		}

		/// <summary>
		/// Each visibility change also re-pins the dismiss button to the current width.
		/// </summary>
		public override bool Hidden
		{
			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			set { base.Hidden = value; UpdateDismissControlPosition (); }
		}
			
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void LoadResource()
		{
			// Only a standalone keyboard takes the full screen bounds; an accessory keeps the size
			// its autoresizing mask gives it.
			if (!IsAccessory) {
				Frame = new CGRect (0, 0, UIScreen.MainScreen.Bounds.Width, UIScreen.MainScreen.Bounds.Height);
			}
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		private void DoInit(String ResourceName, KeyboardSender KeySender)
		{
			buttonWidth = 32;
			buttonHeight = 32;
			buttonSpacing = 0;
			buttonSpacingVertical = 0;
			leftMargin = 1;
			topMarginSpacing = 27;

			viewHeight = 130;
			autoCenter = true;

			buttonTextColor = UIColor.White;
			buttonBackgroundColor = UIColor.DarkGray;

			keySender = KeySender;

			// Only accessory keyboards register, so only they report keys as a container and get
			// cleared by KeyboardSender.ClearModifierKeys.
			if(IsAccessory)
				keySender.AddModifierContainer (this);

			toggleButtons = new List<ToggleButton>();
			allButtons = new List<UIButton> ();

			KeyValuePair<String, String> ResourcePair = KeyboardView.ExtractFromResource (ResourceName);

			this.resourceName = ResourcePair.Value;

			LoadResource ();

			// A short accessory only logs a warning, and initialization continues with the
			// undersized bounds.
			if(IsAccessory && Bounds.Height < CONST_MIN_HEIGHT)
				Log.LogWarning (String.Format ("Accessory view for resource {0} is smaller than minimum height of {1}", resourceName, CONST_MIN_HEIGHT));
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void Reload()
		{
			// allButtons also holds the toggle buttons, so those are removed twice; removing a
			// view that has no superview does nothing. Toggle states are lost because fresh lists
			// replace the old ones.
			allButtons.ForEach (b => b.RemoveFromSuperview ());

			if(toggleButtons != null)
				toggleButtons.ForEach (b => b.RemoveFromSuperview ());

			if (contextControl != null)
				contextControl.RemoveFromSuperview ();

			if(dismissButton != null)
				dismissButton.RemoveFromSuperview ();

			toggleButtons = new List<ToggleButton>();
			allButtons = new List<UIButton> ();
			LoadResource ();
		}

		// Callback from any key
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		private void KeyPressAction(Object sender, EventArgs e)
		{
			// The cast expects the sender to be a button; ParseKeyDefinitions attaches this
			// handler to each key button it creates.
			UIButton button = (UIButton)sender;
			Int32 buttonTag;

			buttonTag = (Int32)UIKeys.KeyboardTag;
			try {
				// Get tag of parent button, which has our data
				buttonTag = (int)button.Tag;
			} catch (Exception ex) {
				System.Diagnostics.Debug.WriteLine ("'{0}' : Non-integer keyboard tag: '{1}'", resourceName, button.Tag);
				return;
			}

			// Context and dismiss use reserved tags and are handled before any definition lookup,
			// so they need no entry in keyDefinitions.
			if (buttonTag == (Int32)UIKeys.ContextButton)
				return;

			if(buttonTag == (Int32)UIKeys.DismissButton)
			{
				// Hiding goes through the Hidden override, which re-pins the dismiss button.
				this.Hidden = true;
				return;
			}

			NSDictionary keyDef;
			bool isToggle = false;
			bool toggleState = false;
			KeyInfo info;

			// Every read from here on returns after a debug message if it fails, so a malformed
			// definition drops the tap without sending anything.
			try {
				keyDef = keyDefinitions.GetItem<NSDictionary>((nuint)buttonTag);
			} catch (Exception ex) {
				System.Diagnostics.Debug.WriteLine ("'{0}' : Unable to parse keyboard definition item {1}", resourceName, buttonTag);
				return;
			}

			int id;

			try {
				id = keyDef.ObjectForKey (UIKeys.Id).ToString ().ToInt ();
			} catch (Exception ex) {
				System.Diagnostics.Debug.WriteLine ("'{0}' : Unable to parse Id for keyboard definition item {1}", resourceName, buttonTag);
				return;
			}

			int row;
			int column;

			// Row and column are parsed only to validate the definition: a bad value aborts the
			// tap, and a missing one becomes -1.
			try {
				if(keyDef.ObjectForKey(UIKeys.Row) != null)
					row = keyDef.ObjectForKey(UIKeys.Row).ToString().ToInt();
				else
					row = -1;
			} catch (Exception ex) {
				System.Diagnostics.Debug.WriteLine ("'{0}' : Unable to parse Row for keyboard definition item {1}", resourceName, buttonTag);
				return;
			}

			try {
				if(keyDef.ObjectForKey(UIKeys.Column) != null)
					column = keyDef.ObjectForKey(UIKeys.Column).ToString().ToInt();
				else
					column = -1;
			} catch (Exception ex) {
				System.Diagnostics.Debug.WriteLine ("'{0}' : Unable to parse Column for keyboard definition item {1}", resourceName, buttonTag);
				return;
			}

			try {
				isToggle = keyDef.ObjectForKey (UIKeys.IsToggle).ToString ().ToBool ();
			} catch (Exception ex) {
				System.Diagnostics.Debug.WriteLine ("'{0}' : Unable to parse Toggle for keyboard definition item {1}", resourceName, buttonTag);
				return;
			}

			String vkCodeStr = keyDef.ObjectForKey (UIKeys.VkCode)?.ToString ();
			String charCode = keyDef.ObjectForKey (UIKeys.CharCode)?.ToString ();

			// Form definition override
			if (vkCodeStr == null) {
				// Without a VkCode, the button title stands in for both codes, so a title-only
				// definition still produces a key.
				vkCodeStr = button.CurrentTitle;
				charCode = button.CurrentTitle;
			}

			// ParseKeyDefinitions makes a ToggleButton exactly when IsToggle is true, so the cast
			// holds for buttons built there.
			if (isToggle) {
				(button as ToggleButton).ToggleState = !(button as ToggleButton).ToggleState;
				toggleState = (button as ToggleButton).ToggleState;
			}

			info = new KeyInfo (id, vkCodeStr, charCode);

			// Traced by case: a toggle going from off to on sends nothing and leaves the modifiers
			// latched. A toggle going from on to off sends its key and then clears every
			// container. A plain key always sends and then clears, so latched modifiers apply to
			// just one key.
			if(!isToggle || !toggleState)
				keySender.KeyPress (info);

			if((isToggle && !toggleState) || !isToggle)
				keySender.ClearModifierKeys ();
		}
			
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		private void OnContextButtonAction (Object sender, EventArgs e)
		{
			UISegmentedControl button = (UISegmentedControl)sender;
			int buttonIndex = (int)button.SelectedSegment;

			// Subscribers receive the zero-based segment index.
			NotifyContextButtonActionEvent (buttonIndex);

			if (enableProgrammaticControl)
				contextControl.SelectedSegment = -1;
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		private void OnDismissButtonAction (Object sender, EventArgs e)
		{
			NotifyDismissEvent ();
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		private void GetKeyPosition(Int32 KeyTag, out Int32 Row, out Int32 Column)
		{
			// Uses the same tag-as-index lookup as KeyPressAction; an absent Row or Column gives
			// -1.
			NSDictionary keyDef = keyDefinitions.GetItem<NSDictionary>((nuint)KeyTag);

			Row = keyDef.ObjectForKey (UIKeys.Row) == null ? -1 : keyDef.ObjectForKey (UIKeys.Row).ToString ().ToInt ();
			Column = keyDef.ObjectForKey (UIKeys.Column) == null ? -1 : keyDef.ObjectForKey (UIKeys.Column).ToString ().ToInt ();
		}

		/// <summary>
		/// Each setting is read as text and converted, falling back to its UIKeys default when
		/// absent; a missing view height falls back to CONST_MIN_HEIGHT.
		/// </summary>
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		private void ParseSettings(NSDictionary PropertyDict)
		{
			// These values can be overriden by resource design

			buttonWidth = (PropertyDict [UIKeys.ButtonWidth] == null ? (Int32)UIKeys.ButtonWidthDefault : PropertyDict [UIKeys.ButtonWidth].ToString ().ToInt ());
			buttonHeight = (PropertyDict [UIKeys.ButtonHeight] == null ? (Int32)UIKeys.ButtonHeightDefault : PropertyDict [UIKeys.ButtonHeight].ToString ().ToInt ());
			buttonSpacing = (PropertyDict [UIKeys.ButtonSpacing] == null ? (Int32)UIKeys.ButtonSpacingDefault : PropertyDict [UIKeys.ButtonSpacing].ToString ().ToInt ());
			buttonSpacingVertical = (PropertyDict [UIKeys.ButtonSpacingVertical] == null ? (Int32)UIKeys.ButtonSpacingVerticalDefault : PropertyDict [UIKeys.ButtonSpacingVertical].ToString ().ToInt ());
			leftMargin = (PropertyDict [UIKeys.LeftMargin] == null ? (Int32)UIKeys.LeftMarginDefault : PropertyDict [UIKeys.LeftMargin].ToString ().ToInt ());
			topMarginSpacing = (PropertyDict [UIKeys.TopMarginSpacing] == null ? (Int32)UIKeys.TopMarginSpacingDefault : PropertyDict [UIKeys.TopMarginSpacing].ToString ().ToInt ());

			viewHeight = (PropertyDict [UIKeys.ViewHeight] == null ? CONST_MIN_HEIGHT : PropertyDict [UIKeys.ViewHeight].ToString ().ToInt ());

			int[] fixedHeightSizes = (int[])UIKeys.FixedHeightValues;

			// The first fixed height not above the current bounds height overrides the setting, so
			// the list order decides. With a list of 200, 150, 100 and bounds of 160, the height
			// becomes 150; if none fits, the parsed value stays.
			foreach (int height in fixedHeightSizes) {
				if (height <= ((int)Bounds.Height)) {
					viewHeight = height;
					break;
				}
			}

			autoCenter = (PropertyDict [UIKeys.AutoCenter] == null ? (Boolean)UIKeys.AutoCenterDefault : PropertyDict [UIKeys.AutoCenter].ToString ().ToBool ());
			enableProgrammaticControl = (PropertyDict [UIKeys.ContextEnableProgrammaticControlName] == null ? (Boolean)UIKeys.ContextEnableProgrammaticControlDefault : PropertyDict [UIKeys.ContextEnableProgrammaticControlName].ToString ().ToBool ());

			ExtractColorSetting (PropertyDict, UIKeys.ButtonTextColorName, UIKeys.ButtonTextColorDefault, out buttonTextColor);
			ExtractColorSetting (PropertyDict, UIKeys.ButtonBackgroundColorName, UIKeys.ButtonBackgroundColorDefault, out buttonBackgroundColor);

			maxRow = -1;
			maxColumn = -1;
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		private void ExtractColorSetting(NSDictionary KeyboardSettings, String KeyName, UIColor DefaultColor, out UIColor OutColor)
		{
			// The default is assigned first so the out value is set even when parsing fails.
			OutColor = DefaultColor;

			String nativeColorString = KeyboardSettings[KeyName] == null ? null : KeyboardSettings[KeyName].ToString();

			if (nativeColorString != null) {
				try {
					// Expects #RRGGBB: character 0 is skipped and three hex pairs follow, so
					// #FF8000 gives 255, 128, 0. A shorter string or a non-hex pair throws, and
					// the default is kept.
					OutColor = UIColor.FromRGB (Convert.ToInt32 (nativeColorString.Substring (1, 2), 16), Convert.ToInt32 (nativeColorString.Substring (3, 2), 16), Convert.ToInt32 (nativeColorString.Substring (5, 2), 16));
				} catch (Exception ex) {
					System.Diagnostics.Debug.WriteLine ("'{0}' : Unable to parse color attribute {1} from settings xml. Defaulting.", resourceName, KeyName);
				}
			}
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		private void ParseKeyDefinitions(NSDictionary PropertyDict)
		{
			// A missing Keys entry leaves keyDefinitions null and creates no buttons.
			keyDefinitions = (NSArray)PropertyDict [UIKeys.Keys];

			if (keyDefinitions == null)
				return;
			
			for(nuint j=0;j<keyDefinitions.Count;j++)
			{
				NSDictionary keyDef = keyDefinitions.GetItem<NSDictionary>(j);

				// Id, IsToggle, VkCode and DefaultToggleState are converted without null checks,
				// and so is CharCode when there is no Label, so each definition must supply them.
				int id = keyDef.ObjectForKey (UIKeys.Id).ToString ().ToInt ();
				bool isToggle = keyDef.ObjectForKey (UIKeys.IsToggle).ToString ().ToBool ();

				String vkCode = keyDef.ObjectForKey (UIKeys.VkCode).ToString ();
				// Default states
				bool defaultToggleState = keyDef.ObjectForKey (UIKeys.DefaultToggleState).ToString ().ToBool ();

				// Coords
				int row;
				int column;

				if (keyDef.ObjectForKey (UIKeys.Row) == null) {
					row = -1;
				} else {
					row = keyDef.ObjectForKey (UIKeys.Row).ToString ().ToInt ();
				}

				if (keyDef.ObjectForKey (UIKeys.Column) == null) {
					column = -1;
				} else {
					column = keyDef.ObjectForKey (UIKeys.Column).ToString ().ToInt ();
				}

				// Form textual key label, unless an override is given in the definition

				NSObject labelObj = keyDef.ObjectForKey (UIKeys.Label);

				String label;

				if (labelObj == null) {
					String labelSuffix = "";
					String charCode = keyDef.ObjectForKey (UIKeys.CharCode).ToString ();
				
					// Skipping here creates no button but leaves the entry in keyDefinitions, so
					// later indices are unchanged.
					if (charCode == "(null?)")
						continue;
					if (charCode.StartsWith ("VK")) {
						if (charCode == "VK0")
							label = "\\1";
						else {
							// The numeric VkCode becomes its VirtualKeyCode enum name, and a name
							// starting with NumPadPrefix has that prefix replaced by NumPadSuffix.
							label = Enum.ToObject (typeof(VirtualKeyCode), vkCode.ToInt ()).ToString ();
							label = label.StartsWith (UIKeys.NumPadPrefix) ? UIKeys.NumPadSuffix + label.Substring (UIKeys.NumPadPrefix.Length) + labelSuffix : label + labelSuffix;
						}
					} else
						label = charCode + labelSuffix;
				} else {
					label = labelObj.ToString ();
				}

				Int32 buttonTag = id;

				UIFont textFont = UIFont.FromName ("Helvetica-Bold", UIKeys.ButtonTextFontSize);
				// These locals hide the fields of the same names, so the buttons use UIKeys colors
				// rather than the parsed settings.
				UIColor buttonBackgroundColor = UIKeys.DefaultBackcolor;
				UIColor buttonTextColor = UIKeys.DefaultTextcolor;
				UIColor buttonTextColorSelected = UIKeys.DefaultHighlight;

				UIButton button;

				// Every button starts at the origin with the parsed width and height.
				CGRect controlRect = new CGRect (0, 0, buttonWidth, buttonHeight);

				if (isToggle) {
					var toggleButton = new ToggleButton (){ Frame = controlRect };
					button = toggleButton;
					// Toggles begin in their defined default state and are collected for
					// ClearSelectedKeys.
					toggleButton.ToggleState = defaultToggleState;
					toggleButtons.Add (toggleButton);
				} else {
					button = new KeyButton () { Frame = controlRect };
				}

				// Taps go to KeyPressAction, which finds this definition again through the tag set
				// below.
				button.TouchUpInside += KeyPressAction;

				button.Layer.CornerRadius = 3;
				button.ClipsToBounds = true;

				button.SetAttributedTitle
				(
					new NSAttributedString
					(
							String.Format(UIKeys.TextSizingFontForSizing, label),
							new UIStringAttributes { Font = textFont, ForegroundColor = buttonTextColor }
					), UIControlState.Normal
				);

				allButtons.Add (button);
				button.Tag = id;
				(button as KeyButton)?.SetBackgroundColor (buttonBackgroundColor, UIControlState.Normal);
				(button as KeyButton)?.SetBackgroundColor (buttonBackgroundColor, UIControlState.Highlighted);
				(button as KeyButton)?.SetBackgroundColor (buttonBackgroundColor, UIControlState.Disabled);
				button.SetTitleColor (buttonTextColorSelected, UIControlState.Highlighted);
				// For a ToggleButton this setter also records the color it returns to after a
				// touch; the per-state calls above skip toggles, which are not KeyButtons.
				button.BackgroundColor = buttonBackgroundColor;
				button.TitleLabel.Font = textFont;

				// The attributed title keeps the sizing delimiter, while the spoken label drops
				// it.
				label = label.Replace (UIKeys.TextSizingDelimiter, "");
				button.AccessibilityLabel = label;
			}
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		private void NotifyContextButtonActionEvent(int Id)
		{
			// With no subscribers nothing is called; otherwise the id reaches handlers as the
			// event argument.
			if (contextButtonActionEvent != null)
				contextButtonActionEvent (this, Id);
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		private void NotifyDismissEvent()
		{
			if (dismissEvent != null)
				dismissEvent (this, null);
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		private void UpdateContextControlPosition()
		{
			if (contextControl == null)
				return;

			// Right-aligned at y 1: in a view 768 points wide, a 200-point control sits at x 568.
			contextControl.Frame = new CGRect (new CGPoint (Frame.Width - contextControl.Frame.Width, 1), contextControl.Frame.Size);
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		private void UpdateDismissControlPosition()
		{
			if (dismissButton == null)
				return;
			
			dismissButton.Frame = new CGRect (new CGPoint (Frame.Width - dismissButton.Frame.Width, 1), dismissButton.Frame.Size);
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		private void UpdateFrameSize()
		{
			// Only marks the minimum-height strip for redraw; the frame itself is not resized.
			if (IsAccessory && (Bounds.Height < CONST_MIN_HEIGHT))
				SetNeedsDisplayInRect(new CGRect(0, Bounds.Y, Frame.Width, CONST_MIN_HEIGHT));
		}
	}

	[Register("ToggleButton")]
	public class ToggleButton : UIButton
	{
		EventHandler toggledEvent;
		private Boolean imageButton;

		public event EventHandler Toggled
		{
			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			add { toggledEvent += value; }

			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			remove { toggledEvent -= value; }
		}
			
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public ToggleButton() 
			: base (UIButtonType.Custom)
		{
			DoInit ();
		}
			
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public ToggleButton(IntPtr Handle)
			: base(Handle)
		{
			DoInit ();
		}

		bool toggleState;
		/// <summary>
		/// Setting goes through DoToggle so the image follows the state; setting does not raise
		/// Toggled.
		/// </summary>
		public Boolean ToggleState {
			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			get
			{
				return toggleState;
			}
			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			set
			{
				DoToggle (value);
			}
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public override void TouchesBegan (NSSet touches, UIEvent evt)
		{
			// base.BackgroundColor bypasses this class's override, so the highlight is not saved
			// as the normal color.
			if(!imageButton)
				base.BackgroundColor = UIColor.FromCGColor (highlightedBackgroundColor);

			// Toggled fires on touch down, and the state is flipped again in TouchesEnded or
			// TouchesCancelled, so a touch leaves it where it started unless something else flips it.
			DoToggle(!toggleState);
			NotifyToggled ();

			base.TouchesBegan (touches, evt);
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public override void TouchesEnded (NSSet touches, UIEvent evt)
		{
			if (!imageButton)
				base.BackgroundColor = UIColor.FromCGColor (normalBackgroundColor);

			// Flipping back before base.TouchesEnded restores the pre-touch state, so a tap
			// handled by KeyPressAction ends up changing the state exactly once.
			DoToggle(!toggleState);
			base.TouchesEnded (touches, evt);
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public override void TouchesCancelled (NSSet touches, UIEvent evt)
		{
			if (!imageButton)
				base.BackgroundColor = UIColor.FromCGColor (normalBackgroundColor);

			// A cancelled touch undoes the flip from TouchesBegan, so an aborted tap changes
			// nothing, though Toggled has already fired.
			DoToggle(!toggleState);
			base.TouchesCancelled(touches, evt);
		}

		CGColor normalBackgroundColor;
		CGColor toggledBackgroundColor;
		CGColor highlightedBackgroundColor;
		UIImage normalImage;
		UIImage toggledImage;

		public override UIColor BackgroundColor
		{
			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			set
			{
				base.BackgroundColor = value;
				// Remembered so the touch handlers can restore it; a null value throws here.
				normalBackgroundColor = value.CGColor;
			}
		}

		public UIColor ToggledColor
		{
			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			set { toggledBackgroundColor = value.CGColor; }
		}

		public UIColor HighlightColor
		{
			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			set { highlightedBackgroundColor = value.CGColor; }
		}
			
		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public override void SetImage(UIImage image, UIControlState forState)
		{
			base.SetImage(image, forState);

			normalImage = image;
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		private void DoToggle(bool newState)
		{
			toggleState = newState;

			// Handle
			if (imageButton) {
				if (newState)
					SetImage (toggledImage, UIControlState.Normal);
				else
					SetImage (normalImage, UIControlState.Normal);
			}
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		private void DoInit()
		{
			Layer.BorderColor = UIKeys.DefaultBorderColor.CGColor;
			// Captures the background present at construction, or clear when there is none, until
			// BackgroundColor is set.
			normalBackgroundColor = (BackgroundColor ?? UIColor.Clear).CGColor;
			toggledBackgroundColor = UIKeys.DefaultHighlight.CGColor;
			ToggledColor = UIKeys.DefaultToggle;
			HighlightColor = UIKeys.DefaultHighlight;
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		private void NotifyToggled()
		{
			// Raised only from TouchesBegan.
			if (toggledEvent != null)
				toggledEvent (this, null);
		}
	}

	/// <summary>
	/// A button whose background follows a per-state color table instead of UIButton's single
	/// background color.
	/// </summary>
	public class KeyButton : UIButton
	{
		#region backgroundColorForState

		Dictionary<UIControlState, UIColor> backgroundColorForState;

		#endregion

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public KeyButton()
			: base()
		{
			DoInit ();
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public KeyButton(UIButtonType Type)
			: base(Type)
		{
			DoInit ();
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public KeyButton(IntPtr Handle)
			: base(Handle)
		{
			DoInit ();
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		private void DoInit()
		{
			// All four single states are seeded, so lookups by those states find a color before
			// any SetBackgroundColor call.
			backgroundColorForState = new Dictionary<UIControlState, UIColor> ();

			backgroundColorForState[UIControlState.Normal] = UIColor.Clear;
			backgroundColorForState[UIControlState.Highlighted] = UIColor.Clear;
			backgroundColorForState[UIControlState.Disabled] = UIColor.Clear;
			backgroundColorForState[UIControlState.Selected] = UIColor.Clear;

			TouchDown += (object sender, EventArgs e) => { };
			TouchUpInside += (object sender, EventArgs e) => { };
		}

		[MethodImplAttribute (MethodImplOptions.NoInlining)]
		public void SetBackgroundColor(UIColor Color, UIControlState TargetState)
		{
			backgroundColorForState[TargetState] = Color;
			// Applies the color for the current State at once. State is looked up as an exact key,
			// so a combined state that is not in the table throws KeyNotFoundException.
			BackgroundColor = backgroundColorForState[State];
		}
			
		public override bool Highlighted {
			[MethodImplAttribute (MethodImplOptions.NoInlining)]
			set {
				// Writes base.BackgroundColor, picking the highlighted color while pressed and the
				// current state's color otherwise, before base.Highlighted changes State.
				if(value)
					base.BackgroundColor = backgroundColorForState[UIControlState.Highlighted];
				else
					base.BackgroundColor = backgroundColorForState[State];

				base.Highlighted = value;
			}
		}
	}
}
