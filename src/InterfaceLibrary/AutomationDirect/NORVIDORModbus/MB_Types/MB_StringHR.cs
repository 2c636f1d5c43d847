/*
 * Holding-register string tag. Both constructors set the same tag and Modbus type markers, and
 * SetText encodes the text as ASCII and passes the bytes to WriteValuesFromBytes while holding the
 * _mbstringToString lock.
 */
using System.Text;

using roaster_core.InterfaceLibrary.AutomationDirect.Tag;

namespace roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.MB_Types;

public class MB_StringHR : MB_String
{
    public MB_StringHR(ushort stringlength, bool ByteSwapped = false) : base(stringlength, ByteSwapped)
    {
        CommonConstructor();
    }

    public MB_StringHR(int stringsize, string PLCAddres, string NewTagName = "", string NewCommonName = "", bool ByteSwapped = false) : base(stringsize, PLCAddres, ByteSwapped, NewTagName, NewCommonName)
    {
        CommonConstructor();
    }

    private void CommonConstructor()
    {
        TagType = TagElement.TagTypes.STRING_USHORT;
        ModbusType = MBTypes.META_HOLDING_REGISTERS;
        MetaTagTypes = MBTypes.HOLDING_REGISTERS;
    }

    protected override void SetText(string Text2Set)
    {
        lock (_mbstringToString)
        {
            // Encoding.ASCII turns each character above 0x7F into '?', so "é" is written as a
            // single '?' byte.
            WriteValuesFromBytes(Encoding.ASCII.GetBytes(Text2Set));
        }
    }
}
