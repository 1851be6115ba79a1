// Stand-in for the Xamarin.iOS UIKit namespace, part 2: view controllers, containers, alerts and
// the storyboard reader. A controller's view loads when first asked for; a shown controller gets
// ViewWillAppear and ViewDidAppear, and a container shows its current child.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Foundation;

namespace UIKit
{
	public class UIViewController : NSObject
	{
		internal readonly List<UIViewController> Children = new List<UIViewController>();
		internal XElement Scene;
		UIView view;

		public UIStoryboard Storyboard { get; internal set; }
		public string Title { get; set; }
		public UIViewController ParentViewController { get; private set; }
		public UIViewController PresentedViewController { get; private set; }
		public UIViewController PresentingViewController { get; private set; }
		public bool IsViewLoaded { get { return view != null; } }

		public UIView View
		{
			get
			{
				if (view == null)
				{
					view = (UIView)UIStoryboard.Build(Storyboard, Scene?.Elements().FirstOrDefault(e => (string)e.Attribute("key") == "view"), this is UITableViewController ? typeof(UITableView) : typeof(UIView));
					if (view is UITableView table && this is UITableViewController)
						table.Controller = (UITableViewController)this;
					UIStoryboard.Connect(Storyboard, this, Scene);
					ViewDidLoad();
				}
				return view;
			}
		}

		public UINavigationController NavigationController { get { return Ancestor<UINavigationController>(); } }
		public UITabBarController TabBarController { get { return Ancestor<UITabBarController>(); } }

		T Ancestor<T>() where T : UIViewController
		{
			for (UIViewController parent = ParentViewController; parent != null; parent = parent.ParentViewController)
				if (parent is T found)
					return found;
			return null;
		}

		internal void Adopt(UIViewController child)
		{
			child.ParentViewController = this;
			Children.Add(child);
		}

		internal virtual void Appear()
		{
			_ = View;
			ViewWillAppear(true);
			if (view is UITableView table && !table.Loaded)
				table.ReloadData();
			ViewDidAppear(true);
		}

		public virtual void ViewDidLoad() { }
		public virtual void ViewWillAppear(bool animated) { }
		public virtual void ViewDidAppear(bool animated) { }
		public virtual void DidReceiveMemoryWarning() { }
		public virtual void PrepareForSegue(UIStoryboardSegue segue, NSObject sender) { }

		public void PerformSegue(string identifier, NSObject sender)
		{
			Storyboard.Perform(this, Scene.Descendants("segue").First(s => (string)s.Attribute("identifier") == identifier), sender);
		}

		public void PresentViewController(UIViewController viewControllerToPresent, bool animated, Action completionHandler)
		{
			PresentedViewController = viewControllerToPresent;
			viewControllerToPresent.PresentingViewController = this;
			viewControllerToPresent.Appear();
			completionHandler?.Invoke();
		}

		/// <summary>
		/// Dismisses what this controller presents, or else the presented controller that holds it.
		/// </summary>
		public void DismissViewController(bool animated, Action completionHandler)
		{
			UIViewController presented = PresentedViewController ?? this;
			while (presented.PresentingViewController == null && presented.ParentViewController != null)
				presented = presented.ParentViewController;
			if (presented.PresentingViewController != null)
			{
				presented.PresentingViewController.PresentedViewController = null;
				presented.PresentingViewController = null;
			}
			completionHandler?.Invoke();
		}
	}

	public class UINavigationController : UIViewController
	{
		public bool NavigationBarHidden { get; set; }
		public UIViewController[] ViewControllers { get { return Children.ToArray(); } }
		public UIViewController TopViewController { get { return Children.LastOrDefault(); } }

		/// <summary>
		/// The former top controller gets no disappear calls here, unlike UIKit, which sends it
		/// ViewWillDisappear and ViewDidDisappear.
		/// </summary>
		public void PushViewController(UIViewController viewController, bool animated)
		{
			Adopt(viewController);
			if (IsViewLoaded)
				viewController.Appear();
		}

		internal override void Appear()
		{
			base.Appear();
			TopViewController?.Appear();
		}
	}

	public class UITabBarController : UIViewController
	{
		UIViewController selected;

		public UIViewController[] ViewControllers { get { return Children.ToArray(); } }

		public UIViewController SelectedViewController
		{
			get { return selected ?? Children.FirstOrDefault(); }
			set
			{
				selected = value;
				if (IsViewLoaded)
					value.Appear();
			}
		}

		internal override void Appear()
		{
			base.Appear();
			SelectedViewController?.Appear();
		}
	}

	public class UISplitViewControllerDelegate : NSObject
	{
	}

	public class UISplitViewController : UIViewController
	{
		public UISplitViewControllerDelegate Delegate { get; set; }
		public UIViewController[] ViewControllers { get { return Children.ToArray(); } }

		internal override void Appear()
		{
			base.Appear();
			foreach (UIViewController child in Children)
				child.Appear();
		}
	}

	/// <summary>
	/// A storyboard table with static cells answers with them; a selected static cell performs its
	/// segue.
	/// </summary>
	public class UITableViewController : UIViewController
	{
		public UITableView TableView { get { return (UITableView)View; } }

		public virtual nint NumberOfSections(UITableView tableView) { return tableView.StaticSections?.Count ?? 1; }

		public virtual nint RowsInSection(UITableView tableView, nint section) { return tableView.StaticSections?[(int)section].Count ?? 0; }

		public virtual UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath) { return tableView.StaticSections[indexPath.Section][indexPath.Row]; }

		/// <summary>
		/// A static cell's segue runs only through this method, so an override that skips base
		/// loses it; UIKit performs a cell's storyboard segue on selection either way.
		/// </summary>
		public virtual void RowSelected(UITableView tableView, NSIndexPath indexPath)
		{
			XElement segue = tableView.StaticSections?[indexPath.Section][indexPath.Row].Segue;
			if (segue != null)
				Storyboard.Perform(this, segue, tableView.StaticSections[indexPath.Section][indexPath.Row]);
		}

		public virtual void CommitEditingStyle(UITableView tableView, UITableViewCellEditingStyle editingStyle, NSIndexPath indexPath) { }
	}

	public class UIStoryboardSegue : NSObject
	{
		public UIStoryboardSegue(string identifier, UIViewController source, UIViewController destination)
		{
			Identifier = identifier;
			SourceViewController = source;
			DestinationViewController = destination;
		}

		public string Identifier { get; }
		public UIViewController SourceViewController { get; }
		public UIViewController DestinationViewController { get; }
	}

	public enum UIAlertControllerStyle
	{
		ActionSheet,
		Alert
	}

	public enum UIAlertActionStyle
	{
		Default,
		Cancel,
		Destructive
	}

	public class UIAlertAction : NSObject
	{
		/// <summary>
		/// Stored but never called in this stub; UIKit calls it when the action is tapped.
		/// </summary>
		Action<UIAlertAction> handler;

		public static UIAlertAction Create(string title, UIAlertActionStyle style, Action<UIAlertAction> handler)
		{
			return new UIAlertAction { Title = title, Style = style, handler = handler };
		}

		public string Title { get; private set; }
		public UIAlertActionStyle Style { get; private set; }
	}

	public class UIAlertController : UIViewController
	{
		readonly List<UIAlertAction> actions = new List<UIAlertAction>();

		/// <summary>
		/// The style is dropped here, while UIKit keeps it as PreferredStyle.
		/// </summary>
		public static UIAlertController Create(string title, string message, UIAlertControllerStyle preferredStyle)
		{
			return new UIAlertController { Title = title, Message = message };
		}

		public string Message { get; private set; }
		public UIAlertAction[] Actions { get { return actions.ToArray(); } }

		public void AddAction(UIAlertAction action) { actions.Add(action); }
	}

	/// <summary>
	/// Reads name.storyboard from the bundle: scenes, customClass (found through [Register]),
	/// storyboardIdentifier, initialViewController, relationship segues, segues with an identifier,
	/// static and prototype table cells, labels' text, segments, and outlet connections. Every other
	/// [Outlet] of a created object gets a new instance of its type; views then AwakeFromNib.
	/// </summary>
	public class UIStoryboard : NSObject
	{
		static readonly Dictionary<string, Type> elementTypes = new Dictionary<string, Type>
		{
			["tabBarController"] = typeof(UITabBarController),
			["navigationController"] = typeof(UINavigationController),
			["splitViewController"] = typeof(UISplitViewController),
			["tableViewController"] = typeof(UITableViewController),
			["viewController"] = typeof(UIViewController),
			["view"] = typeof(UIView),
			["tableView"] = typeof(UITableView),
			["tableViewCell"] = typeof(UITableViewCell),
			["label"] = typeof(UILabel),
			["switch"] = typeof(UISwitch),
			["segmentedControl"] = typeof(UISegmentedControl),
			["stepper"] = typeof(UIStepper),
			["button"] = typeof(UIButton),
			["textField"] = typeof(UITextField),
			["textView"] = typeof(UITextView),
			["webView"] = typeof(UIWebView),
		};

		readonly XElement document;
		readonly Dictionary<string, XElement> elements;

		UIStoryboard(string path)
		{
			document = XDocument.Load(path).Root;
			elements = document.Descendants().Where(e => e.Attribute("id") != null).ToDictionary(e => (string)e.Attribute("id"));
		}

		/// <summary>
		/// The bundle argument is ignored and the main bundle always used; UIKit falls back to the
		/// main bundle only when the argument is null.
		/// </summary>
		public static UIStoryboard FromName(string name, NSBundle storyboardBundleOrNil)
		{
			return new UIStoryboard(Path.Combine(NSBundle.MainBundle.ResourcePath, name + ".storyboard"));
		}

		public UIViewController InstantiateInitialViewController()
		{
			return Instantiate(elements[(string)document.Attribute("initialViewController")]);
		}

		public UIViewController InstantiateViewController(string identifier)
		{
			return Instantiate(document.Descendants().First(e => (string)e.Attribute("storyboardIdentifier") == identifier));
		}

		UIViewController Instantiate(XElement scene)
		{
			UIViewController controller = (UIViewController)New(Type(scene, null));
			controller.Storyboard = this;
			controller.Scene = scene;
			foreach (XElement segue in scene.Elements("connections").Elements("segue").Where(s => (string)s.Attribute("kind") == "relationship"))
				controller.Adopt(Instantiate(elements[(string)segue.Attribute("destination")]));
			return controller;
		}

		internal void Perform(UIViewController source, XElement segue, NSObject sender)
		{
			UIViewController destination = Instantiate(elements[(string)segue.Attribute("destination")]);
			source.PrepareForSegue(new UIStoryboardSegue((string)segue.Attribute("identifier"), source, destination), sender);
			// Only show and push kinds push; every other kind, showDetail and custom included, is
			// presented modally here, while UIKit gives each kind its own behaviour.
			if ((string)segue.Attribute("kind") == "show" || (string)segue.Attribute("kind") == "push")
				(source as UINavigationController ?? source.NavigationController).PushViewController(destination, true);
			else
				source.PresentViewController(destination, true, null);
		}

		static Type Type(XElement element, Type fallback)
		{
			string customClass = (string)element?.Attribute("customClass");
			return customClass != null ? Registrar.Find(customClass) : element != null ? elementTypes[element.Name.LocalName] : fallback;
		}

		static object New(Type type)
		{
			ConstructorInfo handle = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr) }, null);
			return handle != null ? handle.Invoke(new object[] { IntPtr.Zero }) : Activator.CreateInstance(type, true);
		}

		internal object Build(XElement element) { return Build(this, element, null); }

		internal static object Build(UIStoryboard storyboard, XElement element, Type fallback)
		{
			object built = New(Type(element, fallback));
			if (element != null)
			{
				if (built is UIView view)
					view.Tag = (int?)element.Attribute("tag") ?? 0;
				if (built is UILabel label)
					label.Text = (string)element.Attribute("text");
				if (built is UISegmentedControl segmented)
				{
					foreach (XElement segment in element.Elements("segments").Elements())
						segmented.InsertSegment((string)segment.Attribute("title"), segmented.NumberOfSegments, false);
					segmented.SelectedSegment = (int?)element.Attribute("selectedSegmentIndex") ?? -1;
				}
				if (built is UITableViewCell cell)
					cell.Segue = element.Elements("connections").Elements("segue").FirstOrDefault();
				if (built is UITableView table)
				{
					table.Storyboard = storyboard;
					table.Prototypes = element.Elements("prototypes").Elements().ToDictionary(c => (string)c.Attribute("reuseIdentifier"));
					if ((string)element.Attribute("dataMode") == "static")
						table.StaticSections = element.Elements("sections").Elements().Select(s => s.Elements("cells").Elements().Select(c => (UITableViewCell)storyboard.Build(c)).ToList()).ToList();
				}
			}
			Connect(storyboard, built, element);
			if (built is UIView awaking)
				awaking.AwakeFromNib();
			return built;
		}

		internal static void Connect(UIStoryboard storyboard, object owner, XElement element)
		{
			Dictionary<string, string> outlets = element?.Elements("connections").Elements("outlet")
				.ToDictionary(o => (string)o.Attribute("property"), o => (string)o.Attribute("destination")) ?? new Dictionary<string, string>();
			for (Type type = owner.GetType(); type != typeof(NSObject); type = type.BaseType)
			{
				foreach (PropertyInfo outlet in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Filling unconnected outlets with new instances is this stub's own rule;
					// UIKit leaves them null.
					if (outlet.GetCustomAttribute<OutletAttribute>() == null || outlet.GetValue(owner) != null)
						continue;
					string destination;
					outlet.SetValue(owner, Build(storyboard, outlets.TryGetValue(outlet.Name, out destination) ? storyboard.elements[destination] : null, outlet.PropertyType));
				}
			}
		}
	}
}
