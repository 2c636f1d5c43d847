/*
 * Holding-register tag for H2 analog values that can be written. It is limited to relative
 * addresses 1 through 2048, and its Modbus offset is computed from the PLC address by
 * MB_Connection.MBAddress.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;

namespace roaster_core.InterfaceLibrary.AutomationDirect.Interface
{
    public class H2AnalogReadWrite : MB_HoldingRegisterTag
    {
        public H2AnalogReadWrite(string PLCAddres,string NewTagName = "", string NewCommonName = "") :
             base(PLCAddres, NewTagName, NewCommonName)
        {
            StartAddr = 1;//relative starting address in DL 205 terms
            EndAddr = 2048; //relative ending address in DL205 terms
            OffsetAddress = MB_Connection.MBAddress(PLCAddres, true);
        }
    }
}
