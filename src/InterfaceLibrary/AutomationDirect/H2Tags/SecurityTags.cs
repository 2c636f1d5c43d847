/*
 * Groups the security-related tags: a LEO mode indicator and its toggle coil, plus the current
 * security level as a holding register and as an input register. As in the other tag classes,
 * SetConnection assigns the connection to the class and its Store, wires each TagElement property
 * found by reflection and registers it with Store. Refresh stays idle until then.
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
    public class SecurityTags : MB_PLCIOBase
    {
        [Tag("MI279", nameof(LEO_Indicator), "LEO mode indicator")]
        public MB_InputTag LEO_Indicator { get; set; } = new MB_InputTag();
        /// <summary>
        /// Unlike the other tags, this one passes a literal name instead of nameof. Its tag name is
        /// "LEO_MODE_TOGGLE", which does not match the property name LEO_MODE.
        /// </summary>
        [Tag("MC140", "LEO_MODE_TOGGLE", "Toggles LEO Mode from Roast Architect")]
        public MB_CoilTag LEO_MODE { get; set; } = new MB_CoilTag();
        /// <summary>
        /// The security level appears twice, with different tag types at different addresses. This
        /// one is an MB_HoldingRegisterTag; the next is an MB_InputRegisterTag.
        /// </summary>
        [Tag("MHR231", nameof(SCCurSecLevel), "Beijer Security Level - Current")]
        public MB_HoldingRegisterTag SCCurSecLevel { get; set; } = new MB_HoldingRegisterTag();
        [Tag("MIR363", nameof(SCSecLevel), "Beijer Security Level from PLC")]
        public MB_InputRegisterTag SCSecLevel { get; set; } = new MB_InputRegisterTag();
        public SecurityTags()
        {
            this.UpdateNames();
        }
        /// <summary>
        /// Does nothing until SetConnection has assigned Connection.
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
            PropertyInfo[] props = this.GetType().GetProperties();
            var TheTags = new List<TagElement>();
            foreach (PropertyInfo prop in props)
            {
                object propValue = prop.GetValue(this);
                // Every public property must be non-null here, because GetType runs before the
                // type test.
                var TheType = propValue.GetType();
                if (propValue is TagElement)
                {
                    SetConnection(newConnection, propValue, TheType);
                    TheTags.Add(propValue as TagElement);
                }
            }
            TheTags.ForEach(tag => Store.AddElement(tag));
            return TheTags;
        }

        #endregion Connection Sharing Stuff
    }
}
