/*
 * Defines three OPC UA tag blocks for a Beijer HMI: device information strings, recipe loading and
 * setpoints, and roaster equipment status bits. Each block discovers its public tag properties by
 * reflection in SetConnection. It gives each LSROPCTag a read node in namespace index 2 built from
 * the tag's device data address, binds it to the supplied connection and adds it to the block's
 * Store. The three blocks build their node identifiers the same way, except that OPCInfoTags puts
 * an underscore before the address. Refresh reads through Store only after SetConnection has
 * supplied a connection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Beijer.OPCInterface;
using roaster_core.InterfaceLibrary.Common;
using Opc.UaFx;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.H2Tags;

namespace roaster_core.InterfaceLibrary.Beijer.Tags
{
    /// <summary>
    /// OPC counterpart of the Modbus InfoTags block, with string tags of length 20 or 8 identifying
    /// the HMI, PLC and roaster.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class OPCInfoTags : OPC_IOBase

    {           
        [Tag("CFLibRevision", "OPC_CFLibRevision","HMI Compact Framework Revision String - 20 Characters")]
        public OPCStringTag CFLibRevision { get; set; } = new OPCStringTag(20);
        [Tag("HMILibRevision", "OPC_HMILibRevision", "HMI Graphical Lib Revision String - 20 Characters")]
        public OPCStringTag HMILibRevision { get; set; } = new OPCStringTag(20);
        [Tag("HMIVer", "OPC_HMIVer", "HMI Revision String")]
        public OPCStringTag HMIVer { get; set; } = new OPCStringTag(20);
        [Tag("HMISoftwarePN", "OPC_HMISoftwarePN", "HMI Software Part number (auto generated on the screen)")]
        public OPCStringTag HMISoftwarePN { get; set; } = new OPCStringTag(8);
        [Tag("PLCRevString", "OPC_PLCRevString", "PLC Revision String")]
        public OPCStringTag PLCRevString  { get; set; } = new OPCStringTag(20);
        [Tag("PLCPartNo", "OPC_PLCPartNo", "PLC part number, S7, S15, S35, S70 PLC part numbers")]
        public OPCStringTag PLCPartNo { get; set; } = new OPCStringTag(8);
        [Tag("DLDeviceID", "OPC_RoasterID", "RoasterID or serial number for the attached roaster.")]
        public OPCStringTag DeviceID { get; set; } = new OPCStringTag(8);
    

        /// <summary>
        /// Runs UpdateNames at construction, before any connection is set.
        /// </summary>
        public OPCInfoTags() => this.UpdateNames();
        public override void Refresh()
        {
            // Without a connection, Refresh does nothing.
            if (Connection != null)
                Store?.Refresh();
        }
        /// <summary>
        /// Binds this block to the connection and returns the OPC tags it registered, which are
        /// also added to Store.
        /// </summary>
        public override List<TagElement> SetConnection(OPC_Connection newConnection)
        {
            Connection = newConnection;
            Store.SetConnection(newConnection);
            var Tags = GetType().GetProperties();
            var ret = new List<TagElement>();

            
            foreach (var prop in Tags)
            {
                var tmp_obj = prop.GetValue(this);
                // GetType runs before the type check, so each public property must be non-null or
                // this throws NullReferenceException.
                var tmp_type = tmp_obj.GetType();
                if (tmp_obj is TagElement)
                {
                    // A TagElement that is not an LSROPCTag gets no read node, is not bound and is
                    // left out of the result.
                    LSROPCTag tmp = tmp_obj as LSROPCTag;
                    if (tmp != null)
                    { 
                        // Unlike the other two blocks, the node identifier has an underscore
                        // before the address: an address of X gives "ns=2;s=_X". The read node is
                        // set before the connection is bound.
                        tmp.OPCRead = new OpcReadNode("ns=2;s=_" + tmp.DeviceDataAddress);
                        SetConnection(newConnection, tmp_obj, tmp_type);
                        ret.Add((TagElement)tmp_obj);
                    }
                }
            }

            ret.ForEach(tag => {
                Store.AddElement(tag);
            });

            return ret;
        }

        /// <summary>
        /// Builds a multi-line summary, substituting an "Unknown ..." text when a tag property or
        /// the connection is null.
        /// </summary>
        public override string ToString()
        {
            string pn = DeviceID?.Text ?? "Unknown RoasterID";
            string deviceIp = Connection?.DeviceIP.ToString() ?? "Unknown DeviceIP";
            string version = HMIVer?.Text ?? "Unknown Version";
            string partNumber = HMISoftwarePN?.Text ?? "Unknown PartNumber";
            string CFVersion = CFLibRevision?.Text ?? "Unknown Version";
            string HMILibVersion = HMILibRevision?.Text ?? "Unknown Version";
            // The PLC revision falls back to an empty string instead of an "Unknown" text.
            var PLCVersion = PLCRevString?.Text ?? string.Empty;
            var PLCPart = PLCPartNo?.Text;

            var info = $"Roaster ID: {pn}\r\n DeviceIP: {deviceIp}\r\n HMI PartNumber: {partNumber}\r\n" +
                $" HMI Version: {version} \r\n HMI CF Version: {CFVersion}\r\n " +
                $"HMI Lib Version: {HMILibVersion}\r\n PLC Rev: {PLCVersion}\r\n PLC Part:{PLCPartNo}";

            return info;
        }

        private string GetDebuggerDisplay()
        {
            return this.ToString();
        }
    }


    /// <summary>
    /// Recipe-related tags: a recipe name and load bit, load completion and failure tags, and float
    /// setpoints such as charge temperature, end-point temperature, batch size, air-cool settings
    /// and initial burner.
    /// </summary>
    public class OPCRecipeOperation : OPC_IOBase
    {
        /// <summary>
        /// This block's attributes pass a fourth boolean argument, true for the setpoint and
        /// command tags and false for LoadRecipeComplete and LoadFailCode.
        /// </summary>
        [Tag("OPCRecipeNameToLoad", "OPCRecipeNameToLoad", "Recipe name that is to be loaded in the Recipe Loading Process", true)]
        public OPCStringTag RecipeNameToLoad { get; set; } = new OPCStringTag(32);
        [Tag("OPCLoadRecipe", "OPCLoadRecipe", "Bit which instructs the HMI to load the recipe.", true)]
        public OPCBoolTag LoadRecipe { get; set; } = new OPCBoolTag();
        [Tag("OPCLoadRecipeComplete", "OPCLoadRecipeComplete", "Recipe loading status bit. (1=Load Operation Complete, 0=Loading or Initial State)", false)]
        public OPCBoolTag LoadRecipeComplete { get; set; } = new OPCBoolTag();
        [Tag("OPCLoadFailCode", "OPCLoadFailCode", "Recipe load fail code string", false)]
        public OPCStringTag LoadFailCode { get; set; } = new OPCStringTag(32);
        [Tag("OPCChargeTemp", "OPCChargeTemp", "Sets the auto charge temperature in Deg C or Deg F.", true)]
        public OPCFloatTag ChargeTemp { get; set; } = new OPCFloatTag();
        [Tag("OPCEndPointTemp", "OPCEndPointTemp", "Allows the reading and updating of the End of Roast setpoint in Degrees F or C", true)]
        public OPCFloatTag EndPointTemp { get; set; } = new OPCFloatTag();
        [Tag("OPCBatchSize", "OPCBatchSize", "Allows the reading and updating of the current batch size prior to the roast start.", true)]
        public OPCFloatTag BatchSize { get; set; } = new OPCFloatTag();
        [Tag("OPCAirCoolTime", "OPCAirCoolTime", "Air Cool Setting Duration in whole seconds of the End of Roast Air Cool Process", true)]
        public OPCFloatTag AirCoolTime { get; set; } = new OPCFloatTag();
        [Tag("OPCAirCoolTrigger", "OPCAirCoolTrigger", "Air Cool Setting in Delta Degrees F or C before EoR.", true)]
        public OPCFloatTag AirCoolTrigger { get; set; } = new OPCFloatTag();
        [Tag("OPCInitalBurner", "OPCInitalBurner", "Allows the reading and setting of the IBS in whole burner percentage prior to the start of an automated roast.", true)]
        public OPCFloatTag InitialBurner { get; set; } = new OPCFloatTag();
        [Tag("OPCACOn", "OPCACOn", "Allows the reading and setting of the Air Cool On bit", true)]
        public OPCBoolTag ACOn { get; set; } = new OPCBoolTag();     
    
        public OPCRecipeOperation() => this.UpdateNames();

        public override void Refresh()
        {
            // Reads the recipe tags only after SetConnection has set a connection.
            if (Connection != null) Store?.Refresh();
        }

        /// <summary>
        /// Uses the same reflection and binding steps as OPCInfoTags.SetConnection, but the node
        /// identifier has no underscore.
        /// </summary>
        public override List<TagElement> SetConnection(OPC_Connection newConnection)
        {
            Connection = newConnection;
            Store.SetConnection(newConnection);
            var Tags = GetType().GetProperties();
            var ret = new List<TagElement>();

            foreach (var prop in Tags)
            {
                var tmp_obj = prop.GetValue(this);
                var tmp_type = tmp_obj.GetType();
                if (tmp_obj is TagElement)
                {
                    LSROPCTag tmp = tmp_obj as LSROPCTag;
                    if(tmp != null)
                    {
                        // For an address of X, the read node is "ns=2;s=X"; the read node is set
                        // before the tag is bound to the connection.
                        tmp.OPCRead = new OpcReadNode("ns=2;s=" + tmp.DeviceDataAddress);
                        SetConnection(newConnection, tmp_obj, tmp_type);
                        ret.Add((TagElement)tmp_obj);
                    }
                   
                   
                }
            }

            ret.ForEach(tag => {
                Store.AddElement(tag);
            });
            return ret;
        }
    }


    /// <summary>
    /// Boolean status tags for the cooling tray paddle and fan, the auto gate, the discharge gate
    /// and the green drop actuator.
    /// </summary>
    public class OPCRoasterEquipmentTags : OPC_IOBase
    {
        /// <summary>
        /// Each attribute here passes EnableConfiguration: false by name.
        /// </summary>
        [Tag("OPCCoolingPaddleOn", "OPCCoolingPaddleOn", "Indicates the cooling tray paddle is on.", EnableConfiguration: false)]
        public OPCBoolTag CoolingPaddleOn { get; set; } = new OPCBoolTag();
        [Tag("OPCCoolingFanOn", "OPCCoolingFanOn", "Indicates the cooling tray fan is on.", EnableConfiguration:false)]
        public OPCBoolTag CoolingFanOn { get; set; } = new OPCBoolTag();
        [Tag("OPCAutoGateOpen", "OPCAutoGateOpen", "Indicates the state of the Auto Gate option as being open.",EnableConfiguration:false)]
        public OPCBoolTag AutoGateOpen { get; set; } = new OPCBoolTag();
        [Tag("OPCchgGate2Open", "OPCchgGate2Open", "Auto Door Discharge Gate is Open into the cooler tray.", EnableConfiguration:false)]
        public OPCBoolTag ChgGate2Open { get; set; } = new OPCBoolTag();
        [Tag("OPCGreenDrop", "OPCGreenDrop", "Indicates the Green Drop Actuator is opening and the beans are charging into the roaster.", EnableConfiguration: false)]
        public OPCBoolTag GreenDrop { get; set; } = new OPCBoolTag();

        /// <summary>
        /// Runs UpdateNames at construction so the tag names are set before any connection exists.
        /// </summary>
        public OPCRoasterEquipmentTags() => this.UpdateNames();

        public override void Refresh()
        {
            if (Connection != null) Store?.Refresh();
        }

        /// <summary>
        /// Binds the equipment tags the same way OPCRecipeOperation does; each public property must
        /// be non-null, because GetType is called on it before the type check.
        /// </summary>
        public override List<TagElement> SetConnection(OPC_Connection newConnection)
        {
            Connection = newConnection;
            Store.SetConnection(newConnection);

            var Tags = GetType().GetProperties();
            var ret = new List<TagElement>();
            foreach (var prop in Tags)
            {
                var tmp_obj = prop.GetValue(this);
                var tmp_type = tmp_obj.GetType();
                if (tmp_obj is TagElement)
                {
                    LSROPCTag tmp = tmp_obj as LSROPCTag;
                    if (tmp != null)
                    {
                        // Builds the node identifier with no underscore, matching the recipe
                        // block.
                        tmp.OPCRead = new OpcReadNode("ns=2;s=" + tmp.DeviceDataAddress);
                        SetConnection(newConnection, tmp_obj, tmp_type);
                        ret.Add((TagElement)tmp_obj);
                    }                   
                }
            }

            ret.ForEach(tag => {
                Store.AddElement(tag);
            });
            return ret;
        }
    }
  
}
