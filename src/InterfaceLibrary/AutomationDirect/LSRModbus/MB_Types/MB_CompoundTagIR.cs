/*
 * Generic meta tag over TagCount registers. It passes the count, address and names to MB_MetaTag
 * and sets no Modbus type or tag type.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
	public class MB_CompoundTagIR<T> : MB_MetaTag<T>
	{
		public MB_CompoundTagIR(MB_Connection mbconn, ushort TagCount, string PLCAddres, string NewTagName = "", string NewCommonName = "")
			: base(TagCount, PLCAddres, NewTagName, NewCommonName)
		{ }
	}
}
