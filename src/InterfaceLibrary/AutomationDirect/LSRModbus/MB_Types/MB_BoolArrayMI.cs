/*
 * Declares a meta tag over ArraySize consecutive discrete inputs, typed as a boolean array, with
 * both its Modbus type and its meta type set to META_INPUTS.
 */
using roaster_core.Utils;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types
{
    public class MB_BoolArrayMI : MB_MetaTag<bool>
    {
        public MB_BoolArrayMI(MB_TCPConnection mbconn, ushort ArraySize, string PLCAddres, string NewTagName = "", string NewCommonName = "")
            : base(ArraySize, PLCAddres, NewTagName, NewCommonName)
        {
            // TagCount repeats the count the base constructor already stored. CreateBackingTags
            // makes no ushort backing tags for this type, because it is not one of the string,
            // ushort-array or DWBCD types.
            TagCount = ArraySize;
            TagType = TagElement.TagTypes.BOOL_ARRAY;
			ModbusType = MBTypes.META_INPUTS;
			MetaTagTypes = MBTypes.META_INPUTS;

		}
	}
}
