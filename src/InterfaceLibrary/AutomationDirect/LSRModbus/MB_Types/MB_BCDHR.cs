using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;
using roaster_core.InterfaceLibrary.LSRConnections;
using roaster_core.Utils;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
	public class MB_BCDHR : MB_HoldingRegisterTag
	{
		public MB_BCDHR()
			: base()
		{ }
		/// <summary>
		/// Only this constructor marks the tag as BCD. The parameterless one keeps the plain ushort
		/// type set by the base.
		/// </summary>
		public MB_BCDHR(string PLCAddres, string NewTagName = "", string NewCommonName = "")
			: base(PLCAddres, NewTagName, NewCommonName)
		{
		   
			TagType = TagElement.TagTypes.BCD;
		}

	}
}
