using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;
using System;
using System.Linq;

namespace roaster_core.InterfaceLibrary.AutomationDirect.Legacy
{
    /// <summary>
    /// Used for legacy Modbus Address conversion
    /// </summary>
    public static class DL205Functions
    {
        /// <summary>
        /// Static class member used for "offset" address processing
        /// the Modbus lookup code.
        /// </summary>
        /// <param name="modbusTag">The modbus tag in use.</param>
        /// <returns></returns>
        public static ushort SetModbusAddress(MB_Tag<object> modbusTag)
        {
            string addr = modbusTag.DeviceDataAddress;
            ushort temp = 0;
            // Keeps only the characters outside the ranges ' ' to '/' and ':' to '~'. Digits
            // therefore remain, while letters and punctuation are dropped. For example, "C100"
            // becomes "100".
            string v = new string(addr.Where(c => (c < ' ' || c > '/') && (c < ':' || c > '~')).ToArray());
            // The address is parsed as octal, so "100" gives 64. A digit 8 or 9, an empty result,
            // or a value over 0xFFFF throws.
            uint dlAddr = Convert.ToUInt16(v, 8);
            // Register addresses are used as parsed. Bit addresses are added to the StartAddr of
            // their type: control relay "C100" gives 3072 + 64 = 3136.
            if (modbusTag.ModbusType == MBTypes.HOLDING_REGISTERS
                || modbusTag.ModbusType == MBTypes.INPUT_REGSITERS)
            {
                temp = (ushort)(dlAddr);
            }
            else
            {
                temp = (ushort)(dlAddr + modbusTag.StartAddr);
            }

            // EndAddr is exclusive here. For example, with the range 3072 to 4095, the address
            // 4095 throws.
            if (temp < modbusTag.StartAddr || temp >= modbusTag.EndAddr)
            {
                throw new Exception("Modbus address is beyond start and end for the element type.");
            }
            return temp;
        }
    }
    /// <summary>
    /// DL205, see Table B-15 PLC Control Relay
    /// </summary>
    public class PLCControlRelays : MB_CoilTag
    {
        /// <summary>
        /// Creates control relay tag
        /// </summary>
        /// <param name="mbconn">Koyo Modbus Connection</param>
        /// <param name="PLCAddres">PLC address in DL205 notation</param>
        /// <param name="NewTagName">Tag Name</param>
        /// <param name="NewCommonName">Name for display</param>
        public PLCControlRelays(MB_Connection mbconn, string PLCAddres, 
            string NewTagName = "", string NewCommonName = "") : base(PLCAddres, NewTagName, NewCommonName)
        {
            // StartAddr and EndAddr are the Modbus bounds for this element type. SetModbusAddress
            // uses StartAddr as the base for bit types and checks both bounds.
            StartAddr = 3072;
            EndAddr = 4095;
        }
    }
    /// <summary>
    /// DL205, see Table B-15 Counter Contacts
    /// </summary>
    public class PLCCounterContacts : MB_CoilTag
    {
        public PLCCounterContacts(MB_Connection mbconn, string PLCAddres,
            string NewTagName = "", string NewCommonName = "") : base(PLCAddres, NewTagName, NewCommonName)
        {
            StartAddr = 6400;
            EndAddr = 6527;
        }
    }
    /// <summary>
    /// DL205, see Table B-15, Counter Current Value
    /// </summary>
    public class PLCCounterRegisters : MB_InputRegisterTag
    {
        public PLCCounterRegisters(MB_TCPConnection mbconn, string PLCAddres,string NewTagName = "", string NewCommonName = "") : base(PLCAddres,
            NewTagName, NewCommonName)
        {
            StartAddr = 512;
            EndAddr = 639;
        }
    }
    /// <summary>
    /// DL205, see Table B-19, 16 bit signed modes, may vary on model.
    /// </summary>
    public class PLCInput : MB_InputTag
    {
        public PLCInput(MB_Connection mbconn, string PLCAddres, string NewTagName = "", string NewCommonName = "") : 
            base(PLCAddres,NewTagName, NewCommonName)
        {
            StartAddr = 2048;
            EndAddr = 2560;
        }
    }
    /// <summary>
    /// DL205, see Table B-19, 16 bit signed modes, may vary on model.
    /// </summary>
    public class PLCOutputs : MB_CoilTag
    {
        public PLCOutputs(MB_Connection mbconn, string PLCAddres, string NewTagName = "",
            string NewCommonName = "") : base(PLCAddres, NewTagName, NewCommonName)
        {
            StartAddr = 2048;
            EndAddr = 2560;
        }
    }
    /// <summary>
    /// DL205, see Table B-19, 16 bit signed modes, may vary on model.
    /// </summary>
    public class PLCSpecialRelays : MB_InputTag
    {
        public PLCSpecialRelays(MB_Connection mbconn, string PLCAddres, string NewTagName = "", 
            string NewCommonName = "") : base(PLCAddres,NewTagName, NewCommonName)
        {
            StartAddr = 3072;
            // This end value is not aligned like the other bounds; it is kept as written.
            EndAddr = 3535;//J.6
        }
    }
    /// <summary>
    /// DL205, see Table B-15, Stage Relay
    /// </summary>
    public class PLCStageRelays : MB_CoilTag
    {
        public PLCStageRelays(MB_Connection mbconn, string PLCAddres, string NewTagName = "", 
            string NewCommonName = "") : base(PLCAddres,NewTagName, NewCommonName)
        {
            StartAddr = 5120;
            EndAddr = 6143;
        }
    }
    /// <summary>
    /// DL205, see Table B-20, String Type Tag
    /// </summary>
    public class PLCSTRING : MB_StringIR
    {
        /// <summary>
        /// String Type for DL250
        /// </summary>
        /// <param name="mbconn">Koyo Modbus Connection</param>
        /// <param name="numchars">Number of Characters in ASCII</param>
        /// <param name="PLCAddres">PLC address in DL205 notation</param>
        /// <param name="NewTagName">Tag Name</param>
        /// <param name="NewCommonName">Name for display</param>

        public PLCSTRING(MB_Connection mbconn, ushort numchars, string PLCAddres, 
            string NewTagName = "", string NewCommonName = "") : 
            base(mbconn, numchars, PLCAddres,NewTagName, NewCommonName, false)
        {
            StartAddr = 768;
            EndAddr = 8191;
            // Set after the base constructor, so any address work done there still saw the earlier
            // type.
            ModbusType = MBTypes.HOLDING_REGISTERS;
        }
    }
    /// <summary>
    /// DL205, see Table B-15, PLC Timer Contacts
    /// </summary>
    public class PLCTimerContacts : MB_CoilTag
    {
        /// <summary>
        /// Creates the timer contacts
        /// </summary>
        /// <param name="mbconn">Koyo Modbus Connection</param>
        /// <param name="PLCAddres">PLC address in DL205 notation</param>
        /// <param name="NewTagName">Tag Name</param>
        /// <param name="NewCommonName">Name for display</param>
        public PLCTimerContacts(MB_Connection mbconn, string PLCAddres, string NewTagName = "",
            string NewCommonName = "") : base(PLCAddres, NewTagName,NewCommonName)
        {
            StartAddr = 6144;
            EndAddr = 6399;
        }
    }
    /// <summary>
    /// DL205, see Table B15
    /// </summary>
    public class PLCTimerRegisters : MB_InputRegisterTag
    {
        public PLCTimerRegisters(MB_TCPConnection mbconn, string PLCAddres, 
            string NewTagName = "", string NewCommonName = "") : base(PLCAddres, NewTagName, 
                NewCommonName)
        {
            // The timer registers start at 0, so with a zero base the octal address is used
            // directly.
            StartAddr = 0;
            EndAddr = 255;
        }
    }
    /// <summary>
    /// DL205, see Table B19
    /// </summary>
    public class PLCVMEM : MB_HoldingRegisterTag
    {
        public PLCVMEM(MB_Connection mbconn, string PLCAddres, string NewTagName = "", 
            string NewCommonName = "") : base(PLCAddres, NewTagName,NewCommonName)
        {
            StartAddr = 768;
            EndAddr = 4096;
        }
    }
}
