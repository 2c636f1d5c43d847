using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;

namespace roaster_core.InterfaceLibrary.AutomationDirect.Interface
{
    /// <summary>
    /// Modbus address to Analog In (read only) is 40257 - 42304. WY585-585, WX1-WX2048
    /// When configured as read write, it is the same address 
    /// </summary>
    public class H2AnalogReadOnly : MB_InputRegisterTag
    {
        public H2AnalogReadOnly(string PLCAddres,string NewTagName = "", string NewCommonName = "") : 
            base(PLCAddres, NewTagName, NewCommonName)
        {
            // StartAddr and EndAddr record the DL205 range, but the offset comes from MBAddress,
            // not from these bounds.
            StartAddr = 1;//relative starting address in DL 205 terms
            EndAddr = 2048; //relative ending address in DL205 terms
            OffsetAddress = MB_Connection.MBAddress(PLCAddres, true);
        }

    }
}
