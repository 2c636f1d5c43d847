/*
 * Exposes a fixed set of PLC values (four temperatures, a burner value and a roasting bit) as tag
 * properties and wires them to a Modbus connection. SetConnection stores the connection and hands
 * it to Store. It then uses reflection to find each property holding a TagElement, connects it and
 * registers it with Store. Refresh reads through Store only once a connection exists.
 */
using Ralrinor.Logging;
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;
using System.Collections.Generic;

namespace roaster_core.InterfaceLibrary.AutomationDirect.H2Tags
{
    public class CropsterAPI : MB_PLCIOBase
    {
        //Cropster API
        [Tag("MHR769", "CropBeanTemp", "Cropster API Bean Temperature Deg F x 10", false)]
        public MB_DWBCDHR BeanTemp { get; set; } = new MB_DWBCDHR();
        /// <summary>
        /// The temperature addresses step by two (769, 771, 773, 775), and Burner sits at 779, so
        /// 777 is not mapped here.
        /// </summary>
        [Tag("MHR771", "CropInletTemp", "Cropster API Inlet Temperature Deg F x 10", false)]
        public MB_DWBCDHR InletTemp { get; set; } = new MB_DWBCDHR();
        [Tag("MHR773", "CropStackTemp", "Cropster API Stack Temperature Deg F x 10", false)]
        public MB_DWBCDHR StackTemp { get; set; } = new MB_DWBCDHR();
        [Tag("MHR775", "CropReturnTemp", "Cropster API Return Temperature Deg F x 10", false)]
        public MB_DWBCDHR ReturnTemp { get; set; } = new MB_DWBCDHR();
        [Tag("MHR779", "CropBurner", "Cropster API Burner Percentage", false)]
        public MB_BCDHR Burner { get; set; } = new MB_BCDHR();
        [Tag("MI285", "CropRoasting", "Cropster API Roasting Bit", false)]
        public MB_InputTag Roasting { get; set; } = new MB_InputTag();
        public CropsterAPI()
        {
            this.UpdateNames();
        }

        public override void Refresh()
        {
            // Until SetConnection has run there is nothing to read from, so Refresh does nothing.
            if (Connection != null)
            {
                Store?.Refresh();
            }
        }
        public override List<TagElement> SetConnection(MB_Connection newConnection)
        {
            Connection = newConnection;
            Store.SetConnection(newConnection);
            // GetProperties also yields inherited public properties such as Store and Connection;
            // the TagElement check skips anything that is not a tag, but each value must be
            // non-null because GetType is called first.
            var typeProperties = GetType().GetProperties();
            List<TagElement> updatedElements = new List<TagElement>();
            foreach (var property in typeProperties)
            {
                var obj = property.GetValue(this);
                var objType = obj.GetType();
                if (obj is TagElement)
                {
                    SetConnection(newConnection, obj, objType);
                    updatedElements.Add(obj as TagElement);
                }
            }
            updatedElements.ForEach(tag => Store.AddElement(tag));
            return updatedElements;
        }

    }
}
