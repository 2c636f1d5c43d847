/*
 * Groups the roaster's fault signals as tag properties read from the PLC, plus one coil that
 * resets faults, each tied to its Modbus address by a Tag attribute. SetConnection saves the
 * connection and hands it to the shared Store, binds each public property whose value is a
 * TagElement, and registers those tags with the Store. Refresh then asks the Store to refresh and
 * does nothing while no connection is set. The constructor runs UpdateNames for this type before
 * any of that.
 */
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace roaster_core.InterfaceLibrary.AutomationDirect.H2Tags
{
    public class RoasterFaults : MB_PLCIOBase
    {
        /// <summary>
        /// The two fault-exists flags sit apart from the numbered F5xx block, at MI284 and MI318.
        /// </summary>
        [Tag("MI284", "F0_FAULT_EXISTS", "ESTOP Fault HasA", false)] public MB_InputTag F0_FAULTEXISTS { get; set; } = new MB_InputTag();
        [Tag("MI318", "F1_FAULT_EXISTS", "F1 Level Fault HasA", false)] public MB_InputTag F1_FAULTEXISTS { get; set; } = new MB_InputTag();
        /// <summary>
        /// This is the only coil tag here. Unlike the input tags around it, it carries a command;
        /// by its description it resets all current faults.
        /// </summary>
        [Tag("MC44", "SCRstFaults", "Resets all current faults", false)] public MB_CoilTag SCRstFaults { get; set; } = new MB_CoilTag();
        /// <summary>
        /// From here to FLT_STKCTRL_HI the faults fill MI450 to MI478 with no gaps. The last two
        /// digits of each description's fault code match the address, for example F563 at MI463, so
        /// keep that pairing when adding a fault.
        /// </summary>
        [Tag("MI450", "PGOFault", "F550 Purge Gate go to open exceeded timer setpoint", false)] public MB_InputTag PGOFault { get; set; } = new MB_InputTag();
        [Tag("MI451", "PGCFault", "F551 Purge Gate go to close exceeded timer setpoint", false)] public MB_InputTag PGCFault { get; set; } = new MB_InputTag();
        [Tag("MI452", "FLT_UT_AIR", "F552 Utilities air supply - air is off", false)] public MB_InputTag FLT_UT_AIR { get; set; } = new MB_InputTag();
        [Tag("MI453", "FLT_CHAFF_HT", "F553 Chaff high temperature switch is on", false)] public MB_InputTag FLT_CHAFF_HT { get; set; } = new MB_InputTag();
        [Tag("MI454", "FLT_CAB_PSOFF", "F554 Combustion Air Pressure switch DSI - Off during operation", false)] public MB_InputTag FLT_CAB_PSOFF { get; set; } = new MB_InputTag();
        [Tag("MI455", "FLT_UT_WATER", "F555 Utilities water supply - water is off", false)] public MB_InputTag FLT_UT_WATER { get; set; } = new MB_InputTag();
        [Tag("MI456", "FLT_HIGH_GAS", "F556 High gas pressure switch is on", false)] public MB_InputTag FLT_HIGH_GAS { get; set; } = new MB_InputTag();
        [Tag("MI457", "FLT_CFSW_OFF", "F557 Circulation fan not running during operation", false)] public MB_InputTag FLT_CFSW_OFF { get; set; } = new MB_InputTag();
        [Tag("MI458", "FLT_DCH_OFF", "F558 Discharge gate switch is not showing closed", false)] public MB_InputTag FLT_DCH_OFF { get; set; } = new MB_InputTag();
        [Tag("MI459", "FLT_PRG_FLMON", "F559 Flame is on during purge sequence", false)] public MB_InputTag FLT_PRG_FLMON { get; set; } = new MB_InputTag();
        [Tag("MI460", "FLT_ESTOP", "F560 E-Stop Switch is on", false)] public MB_InputTag FLT_ESTOP { get; set; } = new MB_InputTag();
        [Tag("MI461", "FLT_PGC_ISON", "F561 Purge gate is showing closed when it should be open", false)] public MB_InputTag FLT_PGC_ISON { get; set; } = new MB_InputTag();
        [Tag("MI462", "FLT_PGO_ISON", "F562 Purge gate is showing open when it should be closed", false)] public MB_InputTag FLT_PGO_ISON { get; set; } = new MB_InputTag();
        [Tag("MI463", "FLT_DRUMDRV", "F563 Drum drive is faulted", false)] public MB_InputTag FLT_DRUMDRV { get; set; } = new MB_InputTag();
        [Tag("MI464", "FLT_BCUFLTED", "F564 BCU faulted during ignite sequence", false)] public MB_InputTag FLT_BCUFLTED { get; set; } = new MB_InputTag();
        [Tag("MI465", "FLT_BEANTC", "F565 Bean thermocouple is faulted", false)] public MB_InputTag FLT_BEANTC { get; set; } = new MB_InputTag();
        [Tag("MI466", "FLT_INLETTC", "F566 Inlet Air thermocouple is faulted", false)] public MB_InputTag FLT_INLETTC { get; set; } = new MB_InputTag();
        [Tag("MI467", "FLT_STACKTC", "F567 Stack thermocouple is faulted", false)] public MB_InputTag FLT_STACKTC { get; set; } = new MB_InputTag();
        [Tag("MI468", "FLT_RTNAIRTC", "F568 Return air thermocouple is faulted", false)] public MB_InputTag FLT_RTNAIRTC { get; set; } = new MB_InputTag();
        [Tag("MI469", "FLT_BCUCAB_ON", "F569 BCU combustion air blower when it should be off", false)] public MB_InputTag FLT_BCUCAB_ON { get; set; } = new MB_InputTag();
        [Tag("MI470", "FLT_BCUCAB_OFF", "F570 BCU combustion air blower is not on during operation", false)] public MB_InputTag FLT_BCUCAB_OFF { get; set; } = new MB_InputTag();
        [Tag("MI471", "FLT_BCUIG_OFF", "F571 BCU Ignite position is off during ignition", false)] public MB_InputTag FLT_BCUIG_OFF { get; set; } = new MB_InputTag();
        [Tag("MI472", "FLT_BCUCLD_ON", "F572 BCU close position is on when it should be off", false)] public MB_InputTag FLT_BCUCLD_ON { get; set; } = new MB_InputTag();
        [Tag("MI473", "FLT_BCUOPN_ON", "F573 BCU open postioin is on when it should be off", false)] public MB_InputTag FLT_BCUOPN_ON { get; set; } = new MB_InputTag();
        [Tag("MI474", "FLT_BEAN_HI", "F574 Bean temperature too high fault", false)] public MB_InputTag FLT_BEAN_HI { get; set; } = new MB_InputTag();
        [Tag("MI475", "FLT_INLET_HI", "F575 Inlet Air temperature too high fault", false)] public MB_InputTag FLT_INLET_HI { get; set; } = new MB_InputTag();
        [Tag("MI476", "FLT_STACKT_HI", "F576 Stack temperature is too high fault", false)] public MB_InputTag FLT_STACKT_HI { get; set; } = new MB_InputTag();
        [Tag("MI477", "FLT_RTNAIR_HI", "F577 Return air temperature is too high fault", false)] public MB_InputTag FLT_RTNAIR_HI { get; set; } = new MB_InputTag();
        [Tag("MI478", "FLT_STKCTRL_HI", "F578 Stack controller high limit has tripped", false)] public MB_InputTag FLT_STKCTRL_HI { get; set; } = new MB_InputTag();

        /// <summary>
        /// Calls UpdateNames with RoasterFaults as the type argument, at construction and before
        /// any connection exists.
        /// </summary>
        public RoasterFaults() : base()
        {
            this.UpdateNames<RoasterFaults>();
        }

        /// <summary>
        /// Refreshing is skipped until SetConnection has stored a connection, and also when Store
        /// is null.
        /// </summary>
        public override void Refresh()
        {
            if (Connection != null)
                Store?.Refresh();
        }

        public override List<TagElement> SetConnection(LSRModbus.Connections.MB_Connection newConnection)
        {
            // The connection is saved and passed to Store first. Store must be non-null here, even
            // though Refresh tolerates a null Store.
            Connection = newConnection;
            Store.SetConnection(newConnection);
            // GetProperties without flags returns every public property, inherited ones included,
            // so any public TagElement property of the base class is bound and registered here as
            // well.
            PropertyInfo[] propertyInfos = this.GetType().GetProperties();
            List<TagElement> tags = new List<TagElement>();

            foreach (PropertyInfo info in propertyInfos)
            {
                object prop = info.GetValue(this);
                // GetType is called before the TagElement check, so every public property must
                // hold a non-null value or this line throws NullReferenceException.
                Type type = prop.GetType();

                if (prop is TagElement)
                {
                    // Binds the tag through the base class's three-argument overload, passing its
                    // runtime type rather than the declared one.
                    SetConnection(newConnection, prop, type);
                    tags.Add(prop as TagElement);
                }
            };

            // Tags are added to Store only after all of them are bound, in property order. The
            // same list is returned, so the caller sees exactly what was registered.
            tags.ForEach(tag => Store.AddElement(tag));

            return tags;
        }
    }
}
