/*
 * Maps the Modbus coils through which the roast software and the PLC signal each other, such as
 * the in-control flag, the warm-boot reinit bit and the watchdog reset, onto MB_CoilTag objects.
 * Construction, Refresh and SetConnection follow the same order as RecipeStructure: the tags exist
 * once the constructor finishes, and SetConnection wires each one to the connection and to Store.
 * Refresh only acts after that. The watchdog coil's property is named WDReset while its tag name
 * is RA_WD_RESET.
 */
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.Common;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using System.Collections.Generic;
using System.Reflection;
using System;

namespace roaster_core.InterfaceLibrary.AutomationDirect.H2Tags
{
    /// <summary>
    /// H2 Roast Architect PLC Register
    /// </summary>
    public class RoastArchitectTags: MB_PLCIOBase
    {
        #region CONSTRUCTOR

        public RoastArchitectTags() : base()
        {
            // All eleven coil properties are already initialized when UpdateNames runs.
            this.UpdateNames();
        }

        #endregion


        #region METHODS

        /// <summary>
        /// Skipped entirely until SetConnection has run, so refreshing before connecting changes
        /// nothing.
        /// </summary>
        public override void Refresh()
        {
            // For all connection types
            if (Connection != null)
            {
                this.Store?.Refresh();
            }
        }

        /// <summary>
        /// Reflection ignores [Obsolete], so the obsolete coils below are still connected and
        /// stored like the rest.
        /// </summary>
        public override List<TagElement> SetConnection(MB_Connection newConnection)
        {


            this.Connection = newConnection;
            this.Store.SetConnection(newConnection);
            // Only public properties are scanned; every coil declared here is one, so all eleven
            // reach the TagElement check.
            PropertyInfo[] properties = this.GetType().GetProperties();
            List<TagElement> list = new List<TagElement>();

            foreach (var property in properties)
            {
                var obj = property.GetValue(this); // Get object
                var t = obj.GetType();// Get Type

                if (obj is TagElement)
                {
                    this.SetConnection(newConnection, obj, t); // Set internal properties
                    list.Add(obj as TagElement); // Add to flat list
                }
            }

            list.ForEach((tag) =>
            {
                this.Store.AddElement(tag); // Add to storage
            });

            return list;
        }

        #endregion


        #region MODBUS Coils

        /// <summary>
        /// [Obsolete] without a message only raises a compiler warning where the property is
        /// referenced in code. The property itself still exists and is still picked up by
        /// SetConnection.
        /// </summary>
        [Tag("MC150", "HMIBtnOverride", "Button Click Override - Used for testing")]
        [Obsolete]
        public MB_CoilTag HMIBtnOverride { get; set; } = new MB_CoilTag();

        /// <summary>
        /// The directory coils occupy MC143 to MC147 and the load and save coils MC148 and MC149.
        /// They are declared in a different order from their addresses, so read the Tag attribute
        /// rather than the position.
        /// </summary>
        [Tag("MC144", "RA_BaseDir", "Set PLC and HMI system to Baseline Directory")]
        [Obsolete]
        public MB_CoilTag RA_BaseDir { get; set; } = new MB_CoilTag();

        [Tag("MC145", "RA_BrnDir", "Set PLC and HMI system to Burner Directory")]
        [Obsolete]
        public MB_CoilTag RA_BrnDir { get; set; } = new MB_CoilTag();

        /// <summary>
        /// Address: 129
        /// </summary>
        [Tag("MC129", "RA_IN_CONTROL", "Roast Architect is in control (Beijer is Readonly)")]
        public MB_CoilTag RA_IN_CONTROL { get; set; } = new MB_CoilTag();


        /// <summary>
        /// Address: 142 Reinit roaster bit
        /// </summary>
        [Tag("MC142", "RA_INIT", "Roast Architect Reinit Roaster (Warm Boot)")]
        public MB_CoilTag RA_INIT { get; set; } = new MB_CoilTag();

        [Tag("MC148", "RA_LoadRecipe", "Load recipe from Beijer HMI system to specified dir")]
        [Obsolete]
        public MB_CoilTag RA_LoadRecipe { get; set; } = new MB_CoilTag();

        [Tag("MC147", "RA_ProdDir", "Set PLC and HMI system to Product Directory")]
        [Obsolete]
        public MB_CoilTag RA_ProdDir { get; set; } = new MB_CoilTag();

        [Tag("MC146", "RA_ProfDir", "Set PLC and HMI system to Profile Directory")]
        [Obsolete]
        public MB_CoilTag RA_ProfDir { get; set; } = new MB_CoilTag();

        [Tag("MC149", "RA_SaveRecipe", "Save recipe to Beijer HMI system to specified dir")]
        [Obsolete]
        public MB_CoilTag RA_SaveRecipe { get; set; } = new MB_CoilTag();

        [Tag("MC143", "RA_SetupDir", "Set PLC and HMI system to Setup Directory")]
        [Obsolete]
        public MB_CoilTag RA_SetupDir { get; set; } = new MB_CoilTag();



        /// <summary>
        /// Watch dog reset address
        /// </summary>
        [Tag("MC130", "RA_WD_RESET", "Roast Architect Watch Dog Reset Bit")]
        public MB_CoilTag WDReset { get; set; } = new MB_CoilTag();


        #endregion
    }
}
