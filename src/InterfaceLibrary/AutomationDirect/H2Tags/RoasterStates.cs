/*
 * Holds the roaster's mode and state tags read from the PLC: maintenance mode, the state index,
 * screen loading and simulation mode. They are wired to a connection the same way as in
 * RoasterFaults. SetConnection binds each public TagElement property and registers it with Store,
 * and Refresh runs only once a connection is set.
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
    public class RoasterStates : MB_PLCIOBase
    {
        [Tag("MIR254", "MAINTMODE", "Jump and Remain in Maintenance Mode", false)] public MB_InputTag MaintMode { get; set; } = new MB_InputTag();
        /// <summary>
        /// Typed as MB_RoasterState rather than MB_InputTag, so SetConnection passes this runtime
        /// type along when binding the state index.
        /// </summary>
        [Tag("MIR340", "SGR_State", "RM State Index", false)] public MB_RoasterState RoasterState { get; set; } = new MB_RoasterState();
        [Tag("MI280", "SCLoading", "True when screen has changed and is loading", false)] public MB_InputTag ScreenLoading { get; set; } = new MB_InputTag();
        [Tag("MI255", "Sim", "SIMULATION MODE ON - System is in Simulation", false)] public MB_InputTag SimulationModeOn { get; set; } = new MB_InputTag();



        public RoasterStates() : base()
        {
            this.UpdateNames<RoasterStates>();
        }

        public override void Refresh()
        {
            if (Connection != null)
                Store?.Refresh();
        }

        public override List<TagElement> SetConnection(LSRModbus.Connections.MB_Connection newConnection)
        {
            Connection = newConnection;
            Store.SetConnection(newConnection);
            PropertyInfo[] propertyInfos = this.GetType().GetProperties();
            List<TagElement> tags = new List<TagElement>();

            foreach (PropertyInfo info in propertyInfos)
            {
                // As in RoasterFaults, a null public property makes the GetType call below throw
                // before the TagElement check.
                object prop = info.GetValue(this);
                Type type = prop.GetType();

                if (prop is TagElement)
                {
                    SetConnection(newConnection, prop, type);
                    tags.Add(prop as TagElement);
                }
            };

            tags.ForEach(tag => Store.AddElement(tag));

            return tags;
        }
    }
}
