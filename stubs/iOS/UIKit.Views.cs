// Stand-in for the Xamarin.iOS UIKit namespace, part 1: the application, views and controls.
// Views and controls keep what is set on them; control events are C# events. There is no screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using CoreAnimation;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// The host program: Main creates the registered delegate, loads the Info.plist storyboard's
	/// initial controller into a window, finishes launching, shows the root and returns.
	/// </summary>
	public class UIApplication : NSObject
	{
		public static UIApplication SharedApplication { get; private set; }

		public UIApplicationDelegate Delegate { get; private set; }
		public UIWindow KeyWindow { get; internal set; }

		/// <summary>
		/// UIKit's Main runs the event loop and does not return; this one returns once launching is
		/// done, and it ignores the principal class name.
		/// </summary>
		public static void Main(string[] args, string principalClassName, string delegateClassName)
		{
			UIApplication application = SharedApplication = new UIApplication();
			Notifications.DidBecomeActive.Clear();
			application.Delegate = (UIApplicationDelegate)Activator.CreateInstance(Registrar.Find(delegateClassName));
			string storyboard = NSBundle.MainBundle.ObjectForInfoDictionary("UIMainStoryboardFile").ToString();
			application.Delegate.Window = new UIWindow { RootViewController = UIStoryboard.FromName(storyboard, null).InstantiateInitialViewController() };
			application.Delegate.FinishedLaunching(application, new NSDictionary());
			application.Delegate.Window.MakeKeyAndVisible();
			foreach (Action<NSNotification> observer in Notifications.DidBecomeActive.ToArray())
				observer(new NSNotification("UIApplicationDidBecomeActiveNotification"));
		}

		public static class Notifications
		{
			internal static readonly List<Action<NSNotification>> DidBecomeActive = new List<Action<NSNotification>>();

			public static NSObject ObserveDidBecomeActive(Action<NSNotification> handler)
			{
				DidBecomeActive.Add(handler);
				return new Observer(handler);
			}

			// Disposing the token ends the observation.
			sealed class Observer : NSObject
			{
				readonly Action<NSNotification> handler;
				public Observer(Action<NSNotification> handler) { this.handler = handler; }
				protected override void Dispose(bool disposing) { DidBecomeActive.Remove(handler); }
			}
		}
	}

	public class UIApplicationDelegate : NSObject
	{
		public virtual UIWindow Window { get; set; }
		public virtual bool FinishedLaunching(UIApplication application, NSDictionary launchOptions) { return true; }
		public virtual void OnResignActivation(UIApplication application) { }
		public virtual void DidEnterBackground(UIApplication application) { }
		public virtual void WillEnterForeground(UIApplication application) { }
		public virtual void WillTerminate(UIApplication application) { }
	}

	public class UIDevice : NSObject
	{
		public static UIDevice CurrentDevice { get; } = new UIDevice();

		// The device is the machine this runs on.
		public string Name { get { return Environment.MachineName; } }
		/// <summary>
		/// Gives the host's platform and architecture names, not iOS values such as the system name
		/// and device model.
		/// </summary>
		public string SystemName { get { return Environment.OSVersion.Platform.ToString(); } }
		public string SystemVersion { get { return Environment.OSVersion.Version.ToString(); } }
		public string Model { get { return RuntimeInformation.OSArchitecture.ToString(); } }
	}

	public class UIColor : NSObject
	{
		readonly nfloat red, green, blue, alpha;
		readonly UIImage pattern;

		UIColor(nfloat red, nfloat green, nfloat blue, nfloat alpha, UIImage pattern)
		{
			this.red = red;
			this.green = green;
			this.blue = blue;
			this.alpha = alpha;
			this.pattern = pattern;
		}

		public static UIColor Black { get { return new UIColor(0, 0, 0, 1, null); } }
		public static UIColor White { get { return new UIColor(1, 1, 1, 1, null); } }
		public static UIColor Blue { get { return new UIColor(0, 0, 1, 1, null); } }

		public static UIColor FromPatternImage(UIImage image) { return new UIColor(0, 0, 0, 1, image); }

		public UIColor ColorWithAlpha(nfloat alpha) { return new UIColor(red, green, blue, alpha, pattern); }

		public CGColor CGColor { get { return new CGColor(red, green, blue, alpha, pattern?.CGImage); } }
	}

	public class UIImage : NSObject
	{
		public UIImage(CGImage image) { CGImage = image; }
		public CGImage CGImage { get; }
	}

	public struct UIEdgeInsets
	{
		public UIEdgeInsets(nfloat top, nfloat left, nfloat bottom, nfloat right)
		{
			Top = top;
			Left = left;
			Bottom = bottom;
			Right = right;
		}

		public nfloat Top, Left, Bottom, Right;
	}

	public class UIView : NSObject
	{
		static UIView firstResponder;
		readonly List<UIView> subviews = new List<UIView>();
		CALayer layer;

		public UIView() { }
		public UIView(IntPtr handle) : base(handle) { }

		public CGRect Frame { get; set; }
		public bool Hidden { get; set; }
		public nint Tag { get; set; }
		public bool UserInteractionEnabled { get; set; } = true;
		public UIColor BackgroundColor { get; set; }
		public CGAffineTransform Transform { get; set; }
		public CALayer Layer { get { return layer ?? (layer = new CALayer()); } }
		public UIView[] Subviews { get { return subviews.ToArray(); } }

		/// <summary>
		/// UIKit first takes the view out of any former superview and links it to this one; here it
		/// is only appended to the list.
		/// </summary>
		public void AddSubview(UIView view) { subviews.Add(view); }

		public virtual void LayoutSubviews() { }

		public bool IsFirstResponder { get { return firstResponder == this; } }

		/// <summary>
		/// Always succeeds here; UIKit refuses unless the view can become first responder, which a
		/// plain UIView cannot.
		/// </summary>
		public bool BecomeFirstResponder()
		{
			firstResponder = this;
			return true;
		}

		/// <summary>
		/// Clears the responder wherever it is; UIKit resigns it only when it lies inside this
		/// view.
		/// </summary>
		public bool EndEditing(bool force)
		{
			firstResponder = null;
			return true;
		}
	}

	public class UIWindow : UIView
	{
		public UIViewController RootViewController { get; set; }

		public void MakeKeyAndVisible()
		{
			UIApplication.SharedApplication.KeyWindow = this;
			RootViewController.Appear();
		}
	}

	public class UIImageView : UIView
	{
		public UIImage Image { get; set; }
	}

	public class UILabel : UIView
	{
		public string Text { get; set; }
		public NSAttributedString AttributedText { get; set; }
	}

	public class UITextViewDelegate : NSObject
	{
		public virtual bool ShouldChangeText(UITextView textView, NSRange range, string text) { return true; }
	}

	/// <summary>
	/// Typing is InsertText and DeleteBackward, as the keyboard sends them; the delegate may refuse
	/// each change.
	/// </summary>
	public class UITextView : UIView
	{
		public string Text { get; set; } = "";
		public UITextViewDelegate Delegate { get; set; }
		public UIView InputAccessoryView { get; set; }

		/// <summary>
		/// Text is always appended at the end; UIKit inserts at the current selection.
		/// </summary>
		public void InsertText(string text)
		{
			if (Delegate == null || Delegate.ShouldChangeText(this, new NSRange(Text.Length, 0), text))
				Text += text;
		}

		public void DeleteBackward()
		{
			if (Text.Length > 0 && (Delegate == null || Delegate.ShouldChangeText(this, new NSRange(Text.Length - 1, 1), "")))
				Text = Text.Substring(0, Text.Length - 1);
		}
	}

	public class UIWebView : UIView
	{
		public NSUrlRequest Request { get; private set; }
		// As the binding, it takes no null request.
		public void LoadRequest(NSUrlRequest r) { Request = r ?? throw new ArgumentNullException(nameof(r)); }
		public void StopLoading() { }
	}

	[Flags]
	public enum UIControlEvent : ulong
	{
		ValueChanged = 1 << 12
	}

	public class UIControl : UIView
	{
		public bool Selected { get; set; }

		public event EventHandler ValueChanged;

		public void SendActionForControlEvents(UIControlEvent events)
		{
			if (events.HasFlag(UIControlEvent.ValueChanged))
				ValueChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	public class UIButton : UIControl
	{
	}

	public class UITextField : UIControl
	{
		public string Text { get; set; } = "";
	}

	public class UISwitch : UIControl
	{
		public bool On { get; set; }
	}

	public class UIStepper : UIControl
	{
		public double Value { get; set; }
	}

	public class UISegmentedControl : UIControl
	{
		readonly List<string> segments = new List<string>();

		public nint SelectedSegment { get; set; } = -1;
		public nint NumberOfSegments { get { return segments.Count; } }

		public string TitleAt(nint segment) { return segments[(int)segment]; }
		/// <summary>
		/// UIKit pins a position past the end to the segment count; here such a position throws.
		/// </summary>
		public void InsertSegment(string title, nint pos, bool animated) { segments.Insert((int)pos, title); }

		public void RemoveAllSegments()
		{
			segments.Clear();
			SelectedSegment = -1;
		}
	}

	public class UIAlertViewDelegate : NSObject
	{
	}

	/// <summary>
	/// Show puts the alert into the key window, where it stays to be read.
	/// </summary>
	public class UIAlertView : UIView
	{
		public UIAlertView(string title, string message, UIAlertViewDelegate del, string cancelButtonTitle, params string[] otherButtons)
		{
			Title = title;
			Message = message;
		}

		public string Title { get; }
		public string Message { get; }

		public void Show() { UIApplication.SharedApplication.KeyWindow.AddSubview(this); }
	}

	public enum UITableViewCellEditingStyle
	{
		None,
		Delete,
		Insert
	}

	public enum UITableViewScrollPosition
	{
		None
	}

	public class UITableViewCell : UIView
	{
		internal XElement Segue;
	}

	/// <summary>
	/// Asks its table view controller for sections, rows and cells on ReloadData; those cells are
	/// the visible ones. Prototype cells come from the storyboard.
	/// </summary>
	public class UITableView : UIView
	{
		readonly List<UITableViewCell> cells = new List<UITableViewCell>();
		internal UITableViewController Controller;
		internal UIStoryboard Storyboard;
		internal Dictionary<string, XElement> Prototypes = new Dictionary<string, XElement>();
		internal List<List<UITableViewCell>> StaticSections;
		internal bool Loaded;

		public UITableView() { }
		public UITableView(IntPtr handle) : base(handle) { }

		public bool Editing { get; set; }
		public UIEdgeInsets ContentInset { get; set; }
		public CGSize ContentSize { get; set; }
		public NSIndexPath IndexPathForSelectedRow { get; private set; }
		public UITableViewCell[] VisibleCells { get { return cells.ToArray(); } }

		public void SetEditing(bool editing, bool animated) { Editing = editing; }

		public void SelectRow(NSIndexPath indexPath, bool animated, UITableViewScrollPosition scrollPosition) { IndexPathForSelectedRow = indexPath; }

		/// <summary>
		/// Builds a fresh cell on every call, and an unknown identifier throws, where UIKit reuses
		/// cells and returns null.
		/// </summary>
		public UITableViewCell DequeueReusableCell(string identifier) { return (UITableViewCell)Storyboard.Build(Prototypes[identifier]); }

		public void ReloadData()
		{
			cells.Clear();
			Loaded = true;
			if (Controller == null)
				return;
			for (int section = 0; section < Controller.NumberOfSections(this); section++)
				for (int row = 0; row < Controller.RowsInSection(this, section); row++)
					cells.Add(Controller.GetCell(this, NSIndexPath.FromRowSection(row, section)));
		}
	}
}
