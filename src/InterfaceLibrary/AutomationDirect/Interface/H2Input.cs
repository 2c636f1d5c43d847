using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
using System;

namespace roaster_core.InterfaceLibrary.AutomationDirect.Interface
{
    /// <summary>
    /// Modbus location for Inputs (readonly) is Boolean to WX0 - WX1024 or 00001 - 01024.
    /// Refer to  <see cref="H2 Quick Reference Guide"/>
    /// </summary>
    public class H2Input : MB_InputTag
    {
        public H2Input(string PLCAddres,string NewTagName = "", string NewCommonName = "") : 
            base(PLCAddres, NewTagName, NewCommonName)
        {
            // The bounds are relative DL205 terms. They are not checked against the MBAddress
            // result in this class.
            StartAddr = 1;//relative starting address in DL 205 terms
            EndAddr = 1024; //relative ending address in DL205 terms
            OffsetAddress = MB_Connection.MBAddress(PLCAddres, true);
        }
    }
}
