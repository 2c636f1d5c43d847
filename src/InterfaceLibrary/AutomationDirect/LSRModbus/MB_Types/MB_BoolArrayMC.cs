/*
 * Declares a meta tag over ArraySize consecutive coils, typed as a boolean array, with both its
 * Modbus type and its meta type set to META_COILS.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.Utils;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
    public class MB_BoolArrayMC : MB_MetaTag<bool>
    {
        public MB_BoolArrayMC(MB_TCPConnection mbconn, ushort ArraySize, string PLCAddres, string NewTagName = "", string NewCommonName = "")
            : base(ArraySize, PLCAddres, NewTagName, NewCommonName)
        {
            // The base constructor already stored ArraySize as TagCount. CreateBackingTags builds
            // ushort backing tags only for the string, ushort-array and DWBCD types, so this class
            // gets none.
            TagCount = ArraySize;
            TagType = TagElement.TagTypes.BOOL_ARRAY;
			ModbusType = MBTypes.META_COILS;
			MetaTagTypes = MBTypes.META_COILS;
		}
		
	}
}
