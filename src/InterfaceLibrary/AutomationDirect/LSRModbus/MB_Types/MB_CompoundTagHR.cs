/*
 * Generic meta tag over TagCount registers. It only passes the count, address and names on to
 * MB_MetaTag and sets no Modbus type or tag type itself.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
	public class MB_CompoundTagHR<T> : MB_MetaTag<T>
	{
		public MB_CompoundTagHR(MB_Connection mbconn, ushort TagCount, string PLCAddres, string NewTagName = "", string NewCommonName = "")
			: base(TagCount, PLCAddres, NewTagName, NewCommonName)
		{ }
	}
}
