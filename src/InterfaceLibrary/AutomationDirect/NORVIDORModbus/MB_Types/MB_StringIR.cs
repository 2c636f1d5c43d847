/*
 * Input-register string tag. Both constructors run CommonConstructor, which marks it as a
 * STRING_USHORT tag that is read through input registers.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;

namespace roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.MB_Types;

public class MB_StringIR : MB_String
{
    public MB_StringIR(ushort stringlength, bool ByteSwapped = false) : base(stringlength, ByteSwapped)
    {
        CommonConstructor();
    }

    public MB_StringIR(MB_Connection mbconn, ushort stringsize, string PLCAddres, string NewTagName = "", string NewCommonName = "", bool ByteSwapped = false) : base(stringsize, PLCAddres, ByteSwapped, NewTagName, NewCommonName)
    {
        CommonConstructor();
    }

    /// <summary>
    /// TagType matches MB_StringHR; only ModbusType and MetaTagTypes pick input registers instead
    /// of holding registers.
    /// </summary>
    private void CommonConstructor()
    {
        TagType = TagElement.TagTypes.STRING_USHORT;
        ModbusType = MBTypes.META_INPUT_REGSITERS;
        MetaTagTypes = MBTypes.INPUT_REGSITERS;
    }
}
