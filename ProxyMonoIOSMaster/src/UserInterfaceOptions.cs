using System;
using System.Xml.Serialization;

namespace Proxy.Mono.IOS.Globals
{
	/// <summary>
	/// Options the settings screens edit. DebugModuleEnableList holds one entry per module cell of
	/// the debug screen, indexed by the cell's Tag.
	/// </summary>
	public class UserInterfaceOptions
	{
		public bool FormsAuthAutoLogon;
		public bool BlankHostScreen;
		public bool SuppressHostInput;
		public bool ManageVisualEffects;
		public int MaximumListSize = 10;
		public int DebugLevel;
		[XmlIgnore]
		public nint LoggingType;
		public bool[] DebugModuleEnableList = new bool[3];
		public string UniqueID = Guid.NewGuid().ToString();
		public string MyUserName = String.Empty;

		// The settings file keeps LoggingType under this name, as the serializer takes no nint.
		public long LoggingTypeValue
		{
			get { return LoggingType; }
			set { LoggingType = (nint)value; }
		}
	}
}
