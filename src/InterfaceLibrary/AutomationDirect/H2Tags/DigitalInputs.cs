/*
 * Maps the PLC's discrete input contacts onto tag properties, one MB_InputTag per contact, each
 * carrying its Modbus address, name and description. The class holds no logic beyond wiring.
 * SetConnection records the connection and passes it to Store. It then walks the object's
 * properties by reflection, connects each TagElement it finds, adds them all to Store and returns
 * the list so the caller sees which tags were wired. Refresh afterwards updates values through
 * Store and does nothing until a connection has been set.
 */
using System.Collections.Generic;
using System.Linq;
using Ralrinor.Logging;
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;


namespace roaster_core.InterfaceLibrary.AutomationDirect.H2Tags
{
    /// <summary>
    /// SetConnection picks up any public, initialized property whose value is a TagElement, so a
    /// new contact only needs an attributed property with an initializer to be wired and
    /// registered.
    /// </summary>
    public class DigitalInputs : MB_PLCIOBase
    {
        //Input Contacts - SWPlantAirOK
        [Tag("MI1", "SWPlantAirOk", "X0 - Switch input confirming that plant air pressure is on and ready for operation")]
        public MB_InputTag SWPlantAirOk { get; set; } = new MB_InputTag();
        /// <summary>
        /// Each address is one more than the X contact number in its description: X0 is MI1, X1 is
        /// MI2, and X9 is MI10.
        /// </summary>
        [Tag("MI2", "SWLowGasOKDSI", "X1 - Switch on DSI systems that shows the gas pressure is NOT low.")]
        public MB_InputTag SWLowGasOKDSI { get; set; } = new MB_InputTag();
        [Tag("MI3", "SWChafHighTemp", "X2 - Switch which indicates that the Chaff barrel temperature has not exceeded its setting")]
        public MB_InputTag SWChafHighTemp { get; set; } = new MB_InputTag();
        [Tag("MI4", "SWCombPSDSI", "X3 - Switch indicating that combustion air pressure is present")]
        public MB_InputTag SWCombPSDSI { get; set; } = new MB_InputTag();
        [Tag("MI5", "SWUtilWaterOK", "X4 - Switch which confirms the roaster has water pressure at its utility input area.")]
        public MB_InputTag SWUtilWaterOK { get; set; } = new MB_InputTag();
        [Tag("MI6", "SWHighGasOKCS", "X5 - Switch on DSI system that shows the gas pressure is NOT high")]
        public MB_InputTag SWHighGasOKCS { get; set; } = new MB_InputTag();
        [Tag("MI7", "SWCircONDSI", "X6 - Switch from Circ Fan drive which indicates that it is running")]
        public MB_InputTag SWCircONDSI { get; set; } = new MB_InputTag();
        [Tag("MI8", "SWDchgeCLSD", "X7 - Switch input confirming that the discharge gate is closed")]
        public MB_InputTag SWDchgeCLSD { get; set; } = new MB_InputTag();
        [Tag("MI9", "FLAME_ON", "X8 - Input Used to confirm a flame is on status.")]
        public MB_InputTag FLAME_ON { get; set; } = new MB_InputTag();
        [Tag("MI10", "SW_E_STOP_ON", "X9 - Switch indicating that the ESTOP has been pushed. Signaling an Emergency State")]
        public MB_InputTag SW_E_STOP_ON { get; set; } = new MB_InputTag();
        [Tag("MI11", "SWPrgGTCLSD", "X10 - Switch input confirming that the purge gate is closed")]
        public MB_InputTag SWPrgGTCLSD { get; set; } = new MB_InputTag();
        [Tag("MI12", "SWDisch2OPN", "X11 - Switch input that allows the operator to open the door. This is an alternative to the screen switch")]
        public MB_InputTag SWDisch2OPN { get; set; } = new MB_InputTag();
        [Tag("MI13", "VFDDrumDriveOK", "X12 - Indicates that the drum drive is NOT faulted and is ready for operation")]
        public MB_InputTag VFDDrumDriveOK { get; set; } = new MB_InputTag();
        [Tag("MI14", "SWPrgGTOPN", "X13 - Switch input confirming that the purge gate is open")]
        public MB_InputTag SWPrgGTOPN { get; set; } = new MB_InputTag();
        [Tag("MI15", "SWBCUFaulted", "X14 - Switch Indicating that the BCU is in a fault state")]
        public MB_InputTag SWBCUFaulted { get; set; } = new MB_InputTag();
        [Tag("MI16", "DIN_15_SPARE", "X15 - Input 15")]
        public MB_InputTag DIN_15_SPARE { get; set; } = new MB_InputTag();
        /// <summary>
        /// MI17 to MI20 are described as internal virtual switches for broken thermocouples rather
        /// than wired contacts; they are declared and wired exactly like the others.
        /// </summary>
        [Tag("MI17", "SWTCBeanBRK", "X16 - Internal virtual switch - indicating the Bean Thermocouple is broken")]
        public MB_InputTag SWTCBeanBRK { get; set; } = new MB_InputTag();
        [Tag("MI18", "SWTCInletBRK", "X17 - Internal virtual switch indicating the Inlet Air Thermocouple is broken")]
        public MB_InputTag SWTCInletBRK { get; set; } = new MB_InputTag();
        [Tag("MI19", "SWTCStckBRK", "X18 - Internal virtual switch indicating the Stack Thermocouple is broken")]
        public MB_InputTag SWTCStckBRK { get; set; } = new MB_InputTag();
        [Tag("MI20", "SWTCRtnBRK", "X19 - Internal virtual switch indicating the Return Air Thermocouple is broken")]
        public MB_InputTag SWTCRtnBRK { get; set; } = new MB_InputTag();


        /// <summary>
        /// Addresses MI21 to MI24 (X20 to X23) have no property, so nothing for those contacts is
        /// registered with Store; numbering resumes at X24 with MI25.
        /// </summary>
        [Tag("MI25", "SWCombABBCU", "X24 - BCU Combustion Air Blower On Status")]
        public MB_InputTag SWCombABBCU { get; set; } = new MB_InputTag();
        [Tag("MI26", "SWBFIgniteBCU", "X25 - BCU Butterfly Valve Command to Ignition Position")]
        public MB_InputTag SWBFIgniteBCU { get; set; } = new MB_InputTag();
        [Tag("MI27", "SWCircOnBCU", "X26 - BCU VFD Circ Fan Drive Is Not Faulted")]
        public MB_InputTag SWCircOnBCU { get; set; } = new MB_InputTag();
        [Tag("MI28", "SWBFClosedBCU", "X27 - BCU Butterfly Valve Command to Closed Position (90 to 0)")]
        public MB_InputTag SWBFClosedBCU { get; set; } = new MB_InputTag();
        [Tag("MI29", "SWLowGasOKBCU", "X28 - Switch on BCU systems that shows the gas pressure is NOT low")]
        public MB_InputTag SWLowGasOKBCU { get; set; } = new MB_InputTag();
        [Tag("MI30", "SWPSI_OK", "X29 - Input 29 Spare")]
        public MB_InputTag SWPSI_OK { get; set; } = new MB_InputTag();
        [Tag("MI31", "SWClrPdlFlt", "X30 - Input 30 Spare")]
        public MB_InputTag SWClrPdlFlt { get; set; } = new MB_InputTag();
        [Tag("MI32", "SWBFOpenBCU", "X31 - BCU butterfly valve open position BCU output (0→90°)")]
        public MB_InputTag SWBFOpenBCU { get; set; } = new MB_InputTag();
        [Tag("MI33", "SWAGIsClosed", "X32 - Switch input on Auto Gate systems indicating the gate is closed")]
        public MB_InputTag SWAGIsClosed { get; set; } = new MB_InputTag();
        [Tag("MI34", "SWAGIsOpen", "X33 - Switch input on Auto Gate systems indicating the gate is open")]
        public MB_InputTag SWAGIsOpen { get; set; } = new MB_InputTag();
        [Tag("MI35", "SWAGAuxSW", "X34 - Switch input on Auto Gate systems that allows the operator to open the auto gate. This is an alternative to the screen button")]
        public MB_InputTag SWAGAuxSW { get; set; } = new MB_InputTag();





        //Constructor
        public DigitalInputs()
        {
            this.UpdateNames();
        }

        /// <summary>
        /// Store is guarded with ?. here, but SetConnection uses it directly, so Store must already
        /// exist before the first SetConnection call.
        /// </summary>
        public override void Refresh()
        {
            if (Connection != null)
            {
                Store?.Refresh();
            }
        }


        /// <summary>
        /// Set the logic objects with a connection
        /// </summary>
        /// <param name="newConnection"></param>
        /// <returns></returns>
        public override List<TagElement> SetConnection(MB_Connection newConnection)
        {
            // Recording the connection is what lets Refresh start reading, and Store is given the
            // connection before any tag is added to it.
            Connection = newConnection;
            Store.SetConnection(newConnection);
            // GetProperties returns public properties including inherited ones such as Store and
            // Connection; the TagElement test below passes over them unless they are tags.
            var typeProperties = GetType().GetProperties();
            List<TagElement> updatedElements = new List<TagElement>();
            foreach (var property in typeProperties)
            {
                var obj = property.GetValue(this);
                // GetType runs before the TagElement test, so every public property must hold a
                // non-null value when this loop runs.
                var objType = obj.GetType();
                if (obj is TagElement)
                {
                    // Calls the protected three-argument overload declared in GenericIOBase with
                    // the tag and its runtime type; how a single tag is bound is decided by that
                    // override.
                    SetConnection(newConnection, obj, objType);
                    updatedElements.Add(obj as TagElement);
                }
            }
            // Tags go to Store only after the loop has connected all of them, in the order the
            // properties were returned; calling SetConnection again passes the same tag objects to
            // AddElement again.
            updatedElements.ForEach(tag => Store.AddElement(tag));
            return updatedElements;
        }

    }


}
