using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;

namespace roaster_core.InterfaceLibrary.AutomationDirect.Interface
{
    /// <summary>
    /// Modbus address to Control Relays for H2 
    /// </summary>
    public class H2ControlRelays : MB_CoilTag
    {
        public H2ControlRelays(string PLCAddres,string NewTagName = "", string NewCommonName = "") : 
            base(PLCAddres, NewTagName, NewCommonName)
        {
            StartAddr = 1;//relative starting address in DL 205 terms
            // OffsetAddress is set after the base constructor runs, so it overrides any offset the
            // base derived.
            EndAddr = 1024; //relative ending address in DL205 terms
            OffsetAddress = MB_Connection.MBAddress(PLCAddres, true);
        }
    }
}
