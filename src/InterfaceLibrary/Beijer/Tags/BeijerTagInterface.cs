/*
 * Reads identification strings from a Beijer HMI over Modbus TCP and registers Modbus tags by
 * address. The constructor opens the TCP connection and passes it to the nested InfoTags block.
 * InfoTags discovers its own string tags by reflection, binds them to that connection and returns
 * them, and the interface then adds them to its own tag store. ConfirmPLCInfo refreshes those tags
 * and accepts the PLC only when its revision parses as a version with major number 2 or higher.
 * AddElement turns a textual address into a coil, input, input-register or holding-register tag
 * and adds it to the same store.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using RalrinorLoggingStatic;
using roaster_core.InterfaceLibrary.AutomationDirect.H2Tags;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.Beijer.OPCInterface;
using Opc.UaFx;


namespace roaster_core.InterfaceLibrary.Beijer.Tags
{
    public class BeijerTagInterface : TagDevice
    {

        #region InfoTags

        /// <summary>
        /// Seven string tags describing the HMI and PLC software, read as input registers; each is
        /// built with a character length of 20 or 8.
        /// </summary>
        [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
        public class InfoTags : MB_PLCIOBase
                 
        {           
            /// <summary>
            /// The first attribute argument is the Modbus address; every address here starts with
            /// 3, the input-register range.
            /// </summary>
            [Tag("31990", "CFLibRev", "CF Lib Software Revision")]
            public MB_StringIR CFLibRevision { get; set; } = new MB_StringIR(20, true);
            [Tag("31970", "HMILibRev", "CF HMI Lib Software Revision")]
            public MB_StringIR HMILibRevision { get; set; } = new MB_StringIR(20, true);
            [Tag("32010", "HMIVer", "Screen Software Revision")]
            public MB_StringIR HMIVer { get; set; } = new MB_StringIR(20, true);
            [Tag("32030", "HMISoftwarePN", "Screen Software Part Number")]
            public MB_StringIR HMISoftwarePN { get; set; } = new MB_StringIR(8, true);
            [Tag("32000", "PLCRevision", "PLC Software Revision")]
            public MB_StringIR PLCRevString { get; set; } = new MB_StringIR(20, true);
            [Tag("32040", "PLCPartNumber", "PLC Software Part Number")]
            public MB_StringIR PLCPartNo { get; set; } = new MB_StringIR(8, true);
            [Tag("32034", "RoasterID", "PLC Roaster Identification Number")]
            public MB_StringIR RoasterID { get; set; } = new MB_StringIR(8, true);

            /// <summary>
            /// Runs UpdateNames as soon as the instance is built, before any connection is set.
            /// </summary>
            public InfoTags() => this.UpdateNames();
            public override void Refresh()
            {
                // With no connection yet, nothing is read and the tag values stay as they are.
                if (Connection != null)
                    Store?.Refresh();
            }
            /// <summary>
            /// Stores the connection on this block and its Store, then uses reflection to find
            /// every public property holding a TagElement, binds each to the connection and adds it
            /// to Store. The list it returns is what the outer constructor copies into its own
            /// store.
            /// </summary>
            public override List<TagElement> SetConnection(MB_Connection newConnection)
            {
                Connection = newConnection;
                Store.SetConnection(newConnection);

                var Tags = GetType().GetProperties();
                var ret = new List<TagElement>();
                foreach (var prop in Tags)
                {
                    var tmp_obj = prop.GetValue(this);
                    // GetType runs before the TagElement test, so every public property of this
                    // class must hold a non-null object or this throws NullReferenceException.
                    var tmp_type = tmp_obj.GetType();
                    if (tmp_obj is TagElement)
                    {
                        SetConnection(newConnection, tmp_obj, tmp_type);
                        ret.Add((TagElement)tmp_obj);
                    }
                }

                ret.ForEach(tag =>{
                    Store.AddElement(tag);              
                });

                return ret;
            }
            private string GetDebuggerDisplay()
            {
                return this.ToString();
            }

            /// <summary>
            /// Builds a multi-line summary, substituting an "Unknown ..." text for any tag property
            /// that is null; the device IP is computed but not part of the output.
            /// </summary>
            public override string ToString()
            {
              
                string pn = HMISoftwarePN?.Value ?? "Unknown HMISoftwarePN";
                string deviceIp = (Connection as MB_TCPConnection)?.DeviceIP.ToString();           
                string version  = HMIVer?.Value ?? "Unknown HMIVer";
                string cflibRev = CFLibRevision?.Value ?? "Unknown CFLibRev";
                string hmiLibRev = HMILibRevision?.Value ?? "Unknown HMILibRev";
                string plcRev = PLCRevString?.Value ?? "Unknown PLCRevString";
                string plcPartNumber = PLCPartNo?.Value ?? "Unknown PLCPartNo";
                string roasterID = RoasterID?.Value ?? "Unknown RoasterID";
     
                var info = "HMI Roaster ID: " + roasterID + "\r\n Version: " + version + "\r\n CF: " + cflibRev + "\r\n HMI Rev: " + hmiLibRev + "\r\n Part Number: " + pn + "\r\n PLC Rev: " + plcRev + "\r\n PLC Part No.: " + plcPartNumber + "\r\n ";
                
                return info;        
            }
        }
        #endregion InfoTags

        /// <summary>
        /// Property initializers run before this body, so Info already exists when SetConnection is
        /// called on it.
        /// </summary>
        public BeijerTagInterface(IPAddress ip)
        {
            // _lsrConn has to be assigned first, because MBIpInterface casts this field when the
            // next lines use it.
            _lsrConn = new MB_TCPConnection(ip, MB_TCPConnection.BEIJERMODBUSPORT, 2);
            List<TagElement> newTags = new List<TagElement>();
            // Binds the InfoTags to this connection, which also adds them to Info's own Store, and
            // collects the returned tags.
            newTags.AddRange(Info.SetConnection(this.MBIpInterface)); 
            // Adds the same tag objects to a second store owned by this interface, so a tag can
            // sit in both stores.
            _tagStore = new MB_Store(this.MBIpInterface);
            newTags.ForEach(x => _tagStore.AddElement(x));
           
        }

        public InfoTags Info { get; set; } = new InfoTags();

        public bool Validated { get; private set; }

        /// <summary>
        /// Casts _lsrConn on every read, so it throws InvalidCastException if _lsrConn ever holds
        /// another connection type.
        /// </summary>
        public MB_TCPConnection MBIpInterface
        {
            get { return (MB_TCPConnection)_lsrConn; }
        }

        /// <summary>
        /// These fields hold a single space until ConfirmPLCInfo replaces the part and revision
        /// values.
        /// </summary>
        protected string _PLCCodePartNumber = " ";
        protected string _PLCCodeChangeList = " ";
        protected string _PLCCodeRevNumber = " ";

        /// <summary>
        /// Refreshes Info, saves the part number and revision text, and returns true only when the
        /// revision parses as a version with major number 2 or higher. Example: "2.1.0" gives true,
        /// "1.9" gives false, and "abc" fails TryParse and leaves PLCVersion null, which also gives
        /// false.
        /// </summary>
        protected bool ConfirmPLCInfo()
        {
            LLog.AppLog.Info($"ConfirmPLCInfo Entry");
            bool Confirmed = true;
            try
            {
                Info.Refresh();

                _PLCCodePartNumber = Info.PLCPartNo.ToString();
                _PLCCodeRevNumber = Info.PLCRevString.ToString();

                Version PLCVersion;
                Version.TryParse(Info.PLCRevString.Text, out PLCVersion);

                Confirmed &= (PLCVersion != null) && (PLCVersion.Major >= 2); //suspect version number is proxy for other checks
                int tmpPLCCodeNumber = Info.PLCPartNo.Text.ParseInt();

            }
            catch (Exception ex)
            {
                // A TagAlreadyInTable exception is logged and counted as confirmed; any other
                // exception returns false without logging.
                if(ex is MB_Store.TagAlreadyInTable)
                {
                    LLog.AppLog.Error($"GetPLCInfo Beijer {ex}");
                    return true;
                }
                else
                {
                    return false;
                }
                          
            }

            return Confirmed;
        }

        /// <summary>
        /// Turns an address string into a Modbus tag and adds it to _tagStore; names that match no
        /// branch are silently ignored.
        /// </summary>
        public override void AddElement(string ElementName, string NewTagName = "", string NewCommonName = "")
        {         
            ElementName = ElementName.ToUpper();

            if (ElementName.Contains("C") || ElementName.Contains("I") || ElementName.Contains("H"))
            {
                var firstLetter = ElementName.Substring(1, 1); // just get first word character because have addresses like IX123451 which are IX12345 plus offset bit 1
                switch (firstLetter)
                {
                    case "C":
                        var newElementC = new MB_CoilTag(ElementName, NewTagName, NewCommonName);
                        _tagStore.AddElement(newElementC);
                        break;

                    case "I":
                        // Under "I", an R at index 2 selects an input-register tag, and anything
                        // else selects a discrete input tag; a name of exactly 2 characters throws
                        // here.
                        if (ElementName.Substring(2, 1) == "R")
                        {
                            MB_InputRegisterTag newElementIR = new MB_InputRegisterTag(ElementName, NewTagName, NewCommonName);
                            _tagStore.AddElement(newElementIR);
                        }
                        else
                        {
                            var newElementI = new MB_InputTag(ElementName, NewTagName, NewCommonName);
                            _tagStore.AddElement(newElementI);
                        }
                        break;

                    case "H":
                        var newElement = new MB_HoldingRegisterTag(ElementName, NewTagName, NewCommonName);
                        _tagStore.AddElement(newElement);
                        break;

                    default:
                        break;
                }

            }
            else
            {
                // Purely numeric addresses count only when they are exactly 5 characters long; any
                // other length adds nothing.
                if (ElementName.Length == 5)
                {
                    // The leading digit selects the Modbus table: 0 coil, 1 discrete input, 3
                    // input register, 4 holding register. For example, "40001" becomes a
                    // holding-register tag, while "20001" falls to default and is ignored.
                    var firstChar = ElementName.Substring(0, 1);

                    switch (firstChar)
                    {
                        case "0":
                            var newElement0 = new MB_CoilTag(ElementName, NewTagName, NewCommonName);
                            _tagStore.AddElement(newElement0);
                            break;

                        case "1":
                            var newElement1 = new MB_InputTag(ElementName, NewTagName, NewCommonName);
                            _tagStore.AddElement(newElement1);
                            break;

                        case "3":
                            var newElement3 = new MB_InputRegisterTag(ElementName, NewTagName, NewCommonName);
                            _tagStore.AddElement(newElement3);
                            break;

                        case "4":
                            var newElement4 = new MB_HoldingRegisterTag(ElementName, NewTagName, NewCommonName);
                            _tagStore.AddElement(newElement4);
                            break;

                        default:
                            break;
                    }
                }
            }
        }

                   
        public string PLCCodePartNumber { get { return _PLCCodePartNumber;}}
        public string PLCCodeChangeList { get { return _PLCCodeChangeList; } }
        public string PLCCodeRevNumber { get { return _PLCCodeRevNumber; } }

        /// <summary>
        /// Reports the state of the underlying TCP connection, not whether ConfirmPLCInfo has
        /// succeeded.
        /// </summary>
        public override bool IsConnected {  get { return _lsrConn.IsConnected;} }

    }
}
