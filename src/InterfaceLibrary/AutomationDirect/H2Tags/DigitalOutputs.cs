/*
 * Maps the PLC's discrete outputs (Y contacts) onto MB_InputTag properties so their state can be
 * read by Modbus address. The wiring path matches the other tag groups. SetConnection keeps the
 * connection, gives it to Store, connects every TagElement-valued property found by reflection and
 * registers them in Store. Refresh reads through Store once a connection is present.
 */
using System.Collections.Generic;
using Ralrinor.Logging;
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;

namespace roaster_core.InterfaceLibrary.AutomationDirect.H2Tags
{
    public class DigitalOutputs : MB_PLCIOBase
    {
        /// <summary>
        /// Addresses start at MI128 for Y0, so each address is 128 plus the Y number: Y5 is MI133
        /// and Y24 is MI152.
        /// </summary>
        [Tag("MI128", "AfterBurnerOn", "Y0 - Switch output that commands the After Burner turn on")]
        public MB_InputTag AfterBurnerOn { get; set; } = new MB_InputTag();
        [Tag("MI129", "BCUBFInpos", "Y1 - Switch output on BCU systems that indicates the butterfly motor is in position")]
        public MB_InputTag BCUBFInpos { get; set; } = new MB_InputTag();
        [Tag("MI130", "AHLiftGreen", "Y2 - Switch output on Auto Hopper systems that commands the auto hopper blower to turn on")]
        public MB_InputTag AHLiftGreen { get; set; } = new MB_InputTag();
        [Tag("MI131", "BCUReset", "Y3 - Switch output on BCU systems that commands a reset of the BCU unit")]
        public MB_InputTag BCUReset { get; set; } = new MB_InputTag();
        [Tag("MI132", "CLRPaddleOn", "Y4 - Switch output that commands Cooler Tray Paddle turn on")]
        public MB_InputTag CLRPaddleOn { get; set; } = new MB_InputTag();
        [Tag("MI133", "BNRReqStart", "Y5 - Switch output that commands that start of ignition sequence for both DSI and BCU systems")]
        public MB_InputTag BNRReqStart { get; set; } = new MB_InputTag();
        /// <summary>
        /// Y6 and Y7 (MI134, MI135) have no property, so they are never connected or registered.
        /// </summary>
        [Tag("MI136", "AlarmIndicator", "Y8 - Switch output that indicates an alarm or warning condition")]
        public MB_InputTag AlarmIndicator { get; set; } = new MB_InputTag();
        [Tag("MI137", "PrgGate2Open", "Y9 - Switch output that commands the purge gate to open")]
        public MB_InputTag PrgGate2Open { get; set; } = new MB_InputTag();
        [Tag("MI138", "DchgGate2Open", "Y10 - Switch output that commands the discharge door to open")]
        public MB_InputTag DchgGate2Open { get; set; } = new MB_InputTag();
        [Tag("MI139", "AllertBuzzer", "Y11 - Switch output that turns on the Horn/Buzzer")]
        public MB_InputTag AllertBuzzer { get; set; } = new MB_InputTag();
        [Tag("MI140", "EORIndicator", "Y12 - Switch output that indicates the roast cycle has completed")]
        public MB_InputTag EORIndicator { get; set; } = new MB_InputTag();
        [Tag("MI141", "GreenDrop", "Y13 - Switch output that commands the drop green/charge green door to open")]
        public MB_InputTag GreenDrop { get; set; } = new MB_InputTag();
        /// <summary>
        /// Likewise Y14 and Y15 (MI142, MI143) are skipped; the next mapped output is Y16 at MI144.
        /// </summary>
        [Tag("MI144", "AuxCoolingFan", "Y16 - Switch output that commands Auxiliary Cooling System Up blast Fan turn on")]
        public MB_InputTag AuxCoolingFan { get; set; } = new MB_InputTag();
        [Tag("MI145", "CircFanOn", "Y17 - Switch output that commands the Circulation Fan to turn on")]
        public MB_InputTag CircFanOn { get; set; } = new MB_InputTag();
        [Tag("MI146", "CoolFanOn", "Y18 - Switch output that commands the Cooler Fan to turn on")]
        public MB_InputTag CoolFanOn { get; set; } = new MB_InputTag();
        [Tag("MI147", "AH_AUX_Out", "Y18 - Switch output that commands the Cooler Fan to turn on")]
        public MB_InputTag AH_AUX_Out { get; set; } = new MB_InputTag();
        [Tag("MI148", "CABOn_BCUPWR", "Y20 - Switch output on BCU Systems that commands the Combustion Air Blower to turn on")]
        public MB_InputTag CABOn_BCUPWR { get; set; } = new MB_InputTag();
        [Tag("MI149", "QUENCH_PROC", "Y21 - Switch output that turns on the process quench")]
        public MB_InputTag QUENCH_PROC { get; set; } = new MB_InputTag();
        [Tag("MI150", "DrumPaddleOn", "Y22 - Switch output that commands the Drum Paddle to turn on")]
        public MB_InputTag DrumPaddleOn { get; set; } = new MB_InputTag();
        [Tag("MI151", "QUENCH_Chaff", "Y23 - Switch output that turns on the chaff quench")]
        public MB_InputTag QUENCH_Chaff { get; set; } = new MB_InputTag();
        [Tag("MI152", "AG_GO_OPEN", "Y24 - Switch output that commands the auto gate to open")]
        public MB_InputTag AG_GO_OPEN { get; set; } = new MB_InputTag();

        public DigitalOutputs()
        {
            this.UpdateNames();
        }

        public override void Refresh()
        {
            // Without a connection there is nothing to poll; a null Store is also tolerated here,
            // which SetConnection does not allow.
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
            // Connection is set before the tags are bound, and Store receives the connection
            // before AddElement is called for any tag.
            Connection = newConnection;
            Store.SetConnection(newConnection);
            var typeProperties = GetType().GetProperties();
            List<TagElement> updatedElements = new List<TagElement>();
            // The list collects the tags in property order and is both fed to Store and returned
            // to the caller.
            foreach (var property in typeProperties)
            {
                var obj = property.GetValue(this);
                var objType = obj.GetType();
                // Only TagElement instances are wired; other public properties, including
                // inherited ones such as Store and Connection, pass through untouched, though each
                // must be non-null because GetType runs first.
                if (obj is TagElement)
                {
                    // Binding a single tag is left to the override of GenericIOBase's protected
                    // overload, which receives the tag object and its runtime type.
                    SetConnection(newConnection, obj, objType);
                    updatedElements.Add(obj as TagElement);
                }
            }
            // Registration happens after the loop, so an exception while connecting any tag leaves
            // Store without any of this call's tags, although it already holds the new connection.
            updatedElements.ForEach(tag => Store.AddElement(tag));
            return updatedElements;
        }
    }
}
