// Stand-in for the Xamarin.iOS Foundation namespace: plain managed versions of the members the
// app calls, so that it runs under Mono. No Objective-C runtime stands behind these classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ObjCRuntime;
using UIKit;

namespace Foundation
{
	[AttributeUsage(AttributeTargets.Class)]
	public class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ExportAttribute : Attribute
	{
		public ExportAttribute(string selector) { Selector = selector; }
		public string Selector { get; }
	}

	public class ActionAttribute : ExportAttribute
	{
		public ActionAttribute(string selector) : base(selector) { }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class OutletAttribute : Attribute
	{
	}

	/// <summary>
	/// Finds the classes that name themselves with [Register], in the assemblies that use this
	/// stand-in.
	/// </summary>
	static class Registrar
	{
		public static Type Find(string name)
		{
			string self = typeof(NSObject).Assembly.GetName().Name;
			return AppDomain.CurrentDomain.GetAssemblies()
				.Where(a => a.GetName().Name == self || a.GetReferencedAssemblies().Any(r => r.Name == self))
				.SelectMany(a => a.GetTypes())
				.FirstOrDefault(t => t.GetCustomAttribute<RegisterAttribute>(false)?.Name == name);
		}
	}

	public class NSObject : IDisposable
	{
		public NSObject() { }
		/// <summary>
		/// The handle is ignored here, whereas in Xamarin.iOS this constructor wraps the native
		/// object at that handle.
		/// </summary>
		public NSObject(IntPtr handle) { }

		public virtual void AwakeFromNib() { }

		public void Dispose() { Dispose(true); }
		protected virtual void Dispose(bool disposing) { }

		static readonly object mainThread = new object();

		// The main thread runs one action at a time: each runs on the caller's thread, under one lock.
		public void InvokeOnMainThread(Action action) { lock (mainThread) action(); }

		/// <summary>
		/// Calls the method whose [Export] or [Action] attribute names the selector.
		/// </summary>
		public NSObject PerformSelector(Selector sel, NSObject obj)
		{
			// Only methods marked [Export] or [Action] are found, searched from the runtime type
			// up through its base types; Xamarin.iOS sends the selector through the Objective-C
			// runtime instead.
			for (Type type = GetType(); type != null; type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.GetCustomAttribute<ExportAttribute>()?.Selector == sel.Name)
						return method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { obj }) as NSObject;
				}
			}
			throw new ArgumentException("Unrecognized selector " + sel.Name);
		}
	}

	public class NSString : NSObject
	{
		readonly string value;
		public NSString(string str) { value = str; }
		public override string ToString() { return value; }
	}

	public class NSDictionary : NSObject
	{
	}

	public class NSNotification : NSObject
	{
		public NSNotification(string name) { Name = name; }
		public string Name { get; }
	}

	public class NSError : NSObject
	{
	}

	public struct NSRange
	{
		public NSRange(nint start, nint len) { Location = start; Length = len; }
		public nint Location;
		public nint Length;
	}

	public class NSData : NSObject
	{
		readonly byte[] bytes;
		internal NSData(byte[] bytes) { this.bytes = bytes; }
		internal static NSData FromBytes(byte[] bytes) { return new NSData((byte[])bytes.Clone()); }
		public static NSData FromFile(string path) { return File.Exists(path) ? new NSData(File.ReadAllBytes(path)) : null; }
		public byte[] ToArray() { return (byte[])bytes.Clone(); }
	}

	/// <summary>
	/// The bundle is the process's base folder: Info.plist (an XML plist), the storyboards and the
	/// resources lie there.
	/// </summary>
	public class NSBundle : NSObject
	{
		public static NSBundle MainBundle { get; } = new NSBundle();

		public string ResourcePath { get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); } }

		public NSObject ObjectForInfoDictionary(string key)
		{
			string path = Path.Combine(ResourcePath, "Info.plist");
			if (!File.Exists(path))
				return null;
			XElement value = XDocument.Load(path).Root.Element("dict").Elements("key")
				.FirstOrDefault(k => k.Value == key)?.ElementsAfterSelf().First();
			if (value == null)
				return null;
			// Every value comes back as an NSString here, and an empty element such as <true/>
			// comes back as its tag name; Xamarin.iOS returns an NSNumber for a plist boolean or
			// integer.
			return new NSString(value.HasElements || value.Value != "" ? value.Value : value.Name.LocalName);
		}
	}

	/// <summary>
	/// Holds the string it was made from, absolute or relative. As NSURL does, it refuses a string
	/// with characters that no URL holds, or whose scheme is followed by no valid URL.
	/// </summary>
	public class NSUrl : NSObject
	{
		static readonly Regex scheme = new Regex("^[A-Za-z][A-Za-z0-9+.-]*:");
		readonly string url;

		public NSUrl(string urlString)
		{
			Uri absolute;
			if (urlString == null || urlString.Any(c => c <= ' ' || c > '~' || "\"<>\\^`{|}".IndexOf(c) >= 0)
				|| (scheme.IsMatch(urlString) && !Uri.TryCreate(urlString, UriKind.Absolute, out absolute)))
				throw new Exception("Could not initialize an instance of the type 'Foundation.NSUrl': the native 'initWithString:' method returned nil.");
			url = urlString;
		}

		public static NSUrl FromFilename(string path) { return new NSUrl(new Uri(System.IO.Path.GetFullPath(path)).AbsoluteUri); }

		Uri Absolute { get { Uri uri; return Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri : null; } }

		public string AbsoluteString { get { return url; } }
		public string Scheme { get { return Absolute?.Scheme; } }
		public string Host { get { return Absolute?.Host; } }
		public string Path { get { return Absolute?.LocalPath; } }
		public string Fragment { get { int hash = url.IndexOf('#'); return hash < 0 ? null : url.Substring(hash + 1); } }

		public override string ToString() { return url; }
	}

	public class NSUrlRequest : NSObject
	{
		public NSUrlRequest(NSUrl url) { Url = url; }
		public NSUrl Url { get; }
	}

	public class NSIndexPath : NSObject
	{
		public static NSIndexPath FromRowSection(int row, int section) { return new NSIndexPath { Row = row, Section = section }; }
		public int Row { get; private set; }
		public int Section { get; private set; }
	}

	public enum NSSearchPathDirectory
	{
		DocumentDirectory = 9
	}

	public enum NSSearchPathDomain
	{
		User = 1
	}

	/// <summary>
	/// The app's Documents folder is kept as Documents/ inside the bundle folder.
	/// </summary>
	public class NSFileManager : NSObject
	{
		public static NSFileManager DefaultManager { get; } = new NSFileManager();

		/// <summary>
		/// Both arguments are ignored, and every call gives the Documents folder beside the bundle,
		/// creating it if absent; iOS gives the directory asked for inside the app's sandbox.
		/// </summary>
		public NSUrl[] GetUrls(NSSearchPathDirectory directory, NSSearchPathDomain domains)
		{
			string documents = System.IO.Path.Combine(NSBundle.MainBundle.ResourcePath, "Documents");
			Directory.CreateDirectory(documents);
			return new NSUrl[] { NSUrl.FromFilename(documents) };
		}
	}

	public class NSHttpCookie : NSObject
	{
		public NSHttpCookie(string name, string value, string path, string domain)
		{
			Name = name;
			Value = value;
			Path = path;
			Domain = domain;
		}

		public string Name { get; }
		public string Value { get; }
		public string Path { get; }
		public string Domain { get; }
		public string PortListString { get; set; }
	}

	public class NSHttpCookieStorage : NSObject
	{
		readonly List<NSHttpCookie> cookies = new List<NSHttpCookie>();

		public static NSHttpCookieStorage SharedStorage { get; } = new NSHttpCookieStorage();

		public NSHttpCookie[] Cookies { get { lock (cookies) return cookies.ToArray(); } }

		public void SetCookie(NSHttpCookie cookie) { lock (cookies) cookies.Add(cookie); }

		public void DeleteCookie(NSHttpCookie cookie) { lock (cookies) cookies.Remove(cookie); }
	}

	public class NSStringAttributes
	{
		public UIColor ForegroundColor { get; set; }
	}

	public class NSAttributedString : NSObject
	{
		/// <summary>
		/// The attributes are dropped here, while the real string keeps them, such as its
		/// foreground color.
		/// </summary>
		public NSAttributedString(string str, NSStringAttributes attributes) { Value = str; }

		public string Value { get; }
	}
}

namespace ObjCRuntime
{
	public class Selector
	{
		public Selector(string name) { Name = name; }
		public string Name { get; }
	}
}
