using System;
using System.IO;
using System.Reflection;
using UIKit;
using Xunit;
using Proxy.Mono.IOS.Master;

// The tests share the app's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProxyMono.Tests
{
	/// <summary>
	/// Starts the app as its host does and reads back what the screens hold.
	/// </summary>
	static class App
	{
		public static string Documents
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Documents"); }
		}

		/// <summary>
		/// Runs the app's entry point; a first start begins with no Documents folder.
		/// </summary>
		public static MainTabBarController Start(bool FirstStart = true)
		{
			if (FirstStart && Directory.Exists(Documents))
				Directory.Delete(Documents, true);
			typeof(Application).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
			return (MainTabBarController)UIApplication.SharedApplication.KeyWindow.RootViewController;
		}

		/// <summary>
		/// Reads a member that the class keeps to itself, such as an outlet.
		/// </summary>
		public static T Get<T>(object Owner, string Name)
		{
			for (Type Type = Owner.GetType(); Type != null; Type = Type.BaseType)
			{
				const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				PropertyInfo Property = Type.GetProperty(Name, Flags);
				if (Property != null)
					return (T)Property.GetValue(Owner);
				FieldInfo Field = Type.GetField(Name, Flags);
				if (Field != null)
					return (T)Field.GetValue(Owner);
			}
			throw new MissingMemberException(Owner.GetType().Name, Name);
		}
	}
}
