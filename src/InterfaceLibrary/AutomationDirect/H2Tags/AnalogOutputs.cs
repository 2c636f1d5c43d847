/*
 * Groups five analog output readings of the PLC as input-register tags, each described by a Tag
 * attribute that gives a register address such as MIR386, a name and a range note. The constructor
 * calls UpdateNames from the base class. SetConnection has to run before Refresh does anything. It
 * stores the connection, hands it to the Store, then uses reflection to find each property holding
 * a TagElement, wires that tag to the connection and adds it to the Store. Refresh then delegates
 * polling to that Store.
 */
using RalrinorLoggingStatic;
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Stores;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json.Serialization;

namespace roaster_core.InterfaceLibrary.AutomationDirect.H2Tags
{
    /// <summary>
    /// Analog outputs that could be an MB_Tag.
    /// </summary>
    public class AnalogOutputs : MB_PLCIOBase
    {
        /// <summary>
        /// BurnerCommand
        /// _CABUsrCvt Tap (0-10000) Control Variable
        /// </summary>
        [Tag("MIR386", "BurnerCommand", "_CABUsrCvt Tap (0-10000) Control Variable", false)]
        public MB_InputRegisterTag BurnerCommand{get;set;} = new MB_InputRegisterTag();

        /// <summary>
        /// 40066
        /// CABSpeed
        /// WY0 - Combustion air blower firing rate (0-4095)
        /// </summary>
        [Tag("MIR65", "CABSpeed", "WY0 - Combustion air blower firing rate (0-4095)", false)]
        public MB_InputRegisterTag CABSpeed { get; set; } = new MB_InputRegisterTag();
        /// <summary>
        /// CABSpeedPcnt
        /// CAB Counts Converted Raw Output (0-10000)
        /// </summary>
        [Tag("MIR384", "CABSpeedPcnt", "CAB Counts Converted Raw Output (0-10000)", false)]
        public MB_InputRegisterTag CABSpeedPcnt { get; set; } = new MB_InputRegisterTag();
        /// <summary>
        /// 40067
        /// CircSpeed
        /// WY1 - Circulation fan blower speed (0-4095)
        /// </summary>
        [Tag("MIR66", "CircSpeed", "WY1 - Circulation fan blower speed (0-4095)", false)]
        public MB_InputRegisterTag CircSpeed { get; set; } = new MB_InputRegisterTag();
        /// <summary>
        /// CIRCSpeedPcnt
        /// CIRC Counts Converted Raw Output (0-10000)
        /// </summary>
        [Tag("MIR385", "CIRCSpeedPcnt", "CIRC Counts Converted Raw Output (0-10000)", false)]
        public MB_InputRegisterTag CIRCSpeedPcnt { get; set; } = new MB_InputRegisterTag();



        public AnalogOutputs() : base()
        {
           
            this.UpdateNames();

        }


        public override void Refresh()
        {
            // Until SetConnection has assigned Connection, Refresh is a no-op. The
            // null-conditional also covers a missing Store.
            if (Connection != null)
            {
                Store?.Refresh();
            }
        }
        public override System.Collections.Generic.List<TagElement> SetConnection(MB_Connection newConnection)
        {
            this.Connection = newConnection;
            Store.SetConnection(newConnection);
            // GetProperties returns every public instance property, inherited ones included, so
            // only values that are TagElement instances are kept below.
            System.Reflection.PropertyInfo[] properties = this.GetType().GetProperties();
            List<TagElement> tagslst = new List<TagElement>();
            foreach (System.Reflection.PropertyInfo pi in properties)
            {
                object val = pi.GetValue(this);
                System.Type t = val.GetType();
                if(val is TagElement)
                {
                    // Passes each tag, with its runtime type, to the three-argument SetConnection
                    // overload.
                    SetConnection(newConnection, val , t);
                    tagslst.Add((TagElement)val);
                }
            }
            // Tags are added to the Store only after every one of them has been handed the
            // connection.
            tagslst.ForEach(tag => Store.AddElement(tag));
            return tagslst;
        }
    }
}
