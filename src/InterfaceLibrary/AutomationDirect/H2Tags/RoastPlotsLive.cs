/*
 * Groups the live bean plot and baseline plot temperature arrays and ties them to a shared Modbus
 * connection and tag store. SetConnection has to run before Refresh does any work. It assigns
 * Connection, points Store at the same connection, and fills Store with the tag properties it
 * finds by reflection.
 */
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;
using System.Collections.Generic;
using System.Reflection;

namespace roaster_core.InterfaceLibrary.AutomationDirect.H2Tags
{
    public class RoastPlotsLive : MB_PLCIOBase
    {

        [Tag("MIR400", nameof(LiveBeanPlot), "Main Bean Plot Array of Temperatures")]
        public MB_TemperatureArrayIR LiveBeanPlot { get; set; } = new MB_TemperatureArrayIR(200);
        [Tag("MIR600", nameof(BaselinePlot), "Main Baseline Plot Array")]
        public MB_TemperatureArrayIR BaselinePlot { get; set; } = new MB_TemperatureArrayIR(200);

        /// <summary>
        /// Property initializers run before this body, so both arrays already exist when
        /// UpdateNames is called.
        /// </summary>
        public RoastPlotsLive()
        {
            this.UpdateNames();
        }
        /// <summary>
        /// Stays a no-op until SetConnection has assigned Connection. The null-conditional also
        /// skips the call when Store is null.
        /// </summary>
        public override void Refresh()
        {
            if (Connection != null)
                Store?.Refresh();
        }

        #region Connection Sharing Stuff
        // ------------------------------ Note -------------------------------
        // The following method is required to be a member of each TAGS class.
        //---------------------------------------------
        public override List<TagElement> SetConnection(MB_Connection newConnection)
        {
            Connection = newConnection;
            Store.SetConnection(newConnection);
            // Because discovery is by reflection, a new tag property added above is wired and
            // stored without further code, provided its value is a TagElement.
            PropertyInfo[] props = this.GetType().GetProperties();
            var TheTags = new List<TagElement>();
            foreach (PropertyInfo prop in props)
            {
                object propValue = prop.GetValue(this);
                var TheType = propValue.GetType();
                if (propValue is TagElement)
                {
                    SetConnection(newConnection, propValue, TheType);
                    TheTags.Add(propValue as TagElement);
                }
            }
            // Tags go into the store only after every one of them has received the connection.
            TheTags.ForEach(tag => Store.AddElement(tag));
            return TheTags;
        }

        #endregion Connection Sharing Stuff
    }
}
