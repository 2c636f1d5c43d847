using roaster_core.InterfaceLibrary.AutomationDirect.Legacy;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Stores;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using System.Net;
using System.Net.Sockets;


namespace roaster_core.InterfaceLibrary.AutomationDirect.Koyo
{
    /// <summary>
    /// Base for Koyo PLCs reached over Modbus TCP on port 502 with unit id 1. The store shares this
    /// connection.
    /// </summary>
    public abstract class KoyoInterface : TagDevice
    {
        public KoyoInterface(IPAddress ip)
        {
            _lsrConn = new MB_TCPConnection(ip, MB_TCPConnection.MODBUSPORT, 1);
            _tagStore = new MB_Store(MBIpInterface);
        }
        /// <summary>
        /// returns true if connected.
        /// </summary>
        public override bool IsConnected => MBIpInterface.IsConnected;
        /// <summary>
        /// Returns the IP connection typed casted from the connectiveconnection.
        /// </summary>
        public MB_TCPConnection MBIpInterface => (MB_TCPConnection)_lsrConn;
        /// <summary>
        /// PLC Chnage list based on part number and revision number.
        /// </summary>
        public string PLCCodeChangeList { get; protected set; }
        /// <summary>
        /// Part number of the PLC code.
        /// </summary>
        public string PLCCodePartNumber { get; protected set; }
        /// <summary>
        /// PLC code revision number.
        /// </summary>
        public string PLCCodeRevNumber { get; protected set; }

        /// <summary>
        /// Validation the connection to the PLC i the expected type.
        /// </summary>
        /// <returns></returns>
        protected abstract bool ConfirmPLCInfo();

        /// <summary>
        /// Adds a tag to the device store by its address: MC, MI, MIR, MHR, or the five-digit
        /// 0xxxx, 1xxxx, 3xxxx, 4xxxx forms. Other addresses are ignored.
        /// </summary>
        public override void AddElement(string ElementName, string NewTagName = "", string NewCommonName = "")
        {
            ElementName = ElementName.ToUpper();
            NewTagName = string.IsNullOrEmpty(NewTagName) ? ElementName : NewTagName;
            char kind = ElementName.Length == 5 && char.IsDigit(ElementName[0]) ? ElementName[0] : ' ';
            TagElement element =
                ElementName.StartsWith("MC") || kind == '0' ? new MB_CoilTag(ElementName, NewTagName, NewCommonName) { MB_Conn = MBIpInterface }
                : ElementName.StartsWith("MIR") || kind == '3' ? new MB_InputRegisterTag(ElementName, NewTagName, NewCommonName) { MB_Conn = MBIpInterface }
                : ElementName.StartsWith("MI") || kind == '1' ? new MB_InputTag(ElementName, NewTagName, NewCommonName) { MB_Conn = MBIpInterface }
                : ElementName.StartsWith("MHR") || kind == '4' ? new MB_HoldingRegisterTag(ElementName, NewTagName, NewCommonName) { MB_Conn = MBIpInterface }
                : null;
            if (element != null)
            {
                _tagStore.AddElement(element);
            }
        }

    }
}
