using roaster_core.InterfaceLibrary.AutomationDirect.H2Tags;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Beijer.OPCInterface;
using roaster_core.InterfaceLibrary.Common;
using roaster_core.Globals;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace roaster_core.InterfaceLibrary.Beijer.Tags
{
    /// <summary>
    /// Groups the roaster status flags, thermal standby setpoints and interlock commands. Each
    /// property is a tag whose attribute gives its name and description, and a trailing true marks
    /// it as writable from the supervisory side.
    /// </summary>
    public class OPCRoasterStateTags : OPC_IOBase
    {
        /// <summary>
        /// Contains the state of the roaster
        /// Roaster State in Coded Numerical Format
        /// </summary>
        [Tag("OPCRoasterState", "OPCRoasterState", "Current state of the roaster as coded numerical states.")]
        public OPCStateTag RoasterState { get; set; } = new OPCStateTag();

        /// <summary>
        /// States that a roaster warning is present.
        /// </summary>
        [Tag("OPCWarningExists", "OPCWarningExists", "Indicates that the roaster has a triggered a warning.")]
        public OPCBoolTag WarningExists { get; set; } = new OPCBoolTag();

        /// <summary>
        /// Indicates that an emergency stop has been triggered.
        /// </summary>
        [Tag("OPCFaultF0Exists", "OPCFaultF0Exists", "F0 Fault HasA (ESTOP).")]
        public OPCBoolTag FaultF0Exists { get; set; } = new OPCBoolTag();

        /// <summary>
        /// Indicates that a fault that is not an emergency stop has been triggered.
        /// </summary>
        [Tag("OPCFaultF1Exists", "OPCFaultF1Exists", "F1 Fault HasA (NON-ESTOP).")]
        public OPCBoolTag FaultF1Exists { get; set; } = new OPCBoolTag();

        /// <summary>
        /// States whether degrees celsius are enabled by the roaster.
        /// </summary>
        [Tag("OPCDegCEnabled", "OPCDegCEnabled", "Designates that all OPC temperatures are based in Degrees C (True) vs Degrees F (False).")]
        public OPCBoolTag DegCEnabled { get; set; } = new OPCBoolTag();

        /// <summary>
        /// States whether the mass (bean mass for charging) is in SI or Standard mass units.
        /// SI = true or "Kilograms" vs lbs = false or "StandardMass"
        /// </summary>
        [Tag("OPCMassKg", "OPCMassKg", "Lbs or Kg (default False=lbs)")]
        public OPCBoolTag MassKg { get; set; } = new OPCBoolTag();

        /// <summary>
        /// Indicates whether the automation roaster auto gate discharge door button is disabled.
        /// </summary>
        [Tag("OPCADBtnDisable", "OPCADBtnDisable", "Auto Door Discharge Gate Open is Disabled Status Flag.")]
        public OPCBoolTag ADBtnDisable { get; set; } = new OPCBoolTag();

        /// <summary>
        /// States whether or not the green bean drop actuator door is open
        /// </summary>
        [Tag("OPCDropGrnDisable", "OPCDropGrnDisable", "Indicates the Green Drop Actuator is opening and the beans are charging into the roaster.")]
        public OPCBoolTag DropGrnDisable { get; set; } = new OPCBoolTag();

        /// <summary>
        /// Disables the current roaster warning.
        /// VERSION 1.83
        /// </summary>
        [Tag("OPCResetWarnings", "OPCResetWarnings", "Allows the reset and clearing of current roaster warnings.", true)]
        public OPCBoolTag ResetWarnings { get; set; } = new OPCBoolTag();

        /// <summary>
        /// Sets the Thermal Standby High temperature.
        /// </summary>
        [Tag("OPCTSHigh", "OPCTSHigh", "Allows the reading and setting of the Thermal Standby High Setting.", true)]
        public OPCFloatTag TSHigh { get; set; } = new OPCFloatTag();

        /// <summary>
        /// Sets the Thermal Standby Low temperature.
        /// </summary>
        [Tag("OPCTSLow", "OPCTSLow", "Allows the reading and setting of the Thermal Standby Low Setting.", true)]
        public OPCFloatTag TSLow { get; set; } = new OPCFloatTag();

        /// <summary>
        /// Gets or sets the interlocked.
        /// VERSION 1.83
        /// </summary>
        [Tag("OPCAxIsInterlocked", "OPCAxIsInterlocked", "System Notification that the Roaster is in an interlock mode when true.")]
        public OPCBoolTag IsInterlocked { get; set; } = new OPCBoolTag();

        /// <summary>
        /// Gets or sets the interlock pause.
        /// VERSION 1.83
        /// </summary>
        [Tag("OPCAxInterlockPause", "OPCAxInterlockPause", "From a tranistion of off to on this tag will put the roaster in a pause mode up the roasted batch after its cooling cycle is comletes in the cooling tray. When high the roaster interlocks. When low the roaster will proceed with the auto gate to destoner transfer sequence.", true)]
        public OPCBoolTag InterlockPause { get; set; } = new OPCBoolTag();
        /// <summary>
        /// Then Clear Interlock PAUSE pulse command (interlockPause false) from LOW to HIGH.  When this is done the Roaster will go back to READY mode.     
        /// </summary>
        [Tag("OPCAxClearInterlockPause", "OPCAxClearInterlockPause", "From a transition of off to on this tag will put clear the roaster if it is in a pause mode.", true)]
        public OPCBoolTag ClearInterlockPause { get; set; } = new OPCBoolTag();

        /// <summary>
        /// Tag names come from the Tag attributes, so they have to be applied here, before
        /// SetConnection builds node ids from the tag addresses.
        /// </summary>
        public OPCRoasterStateTags()
        {
            this.UpdateNames();
        }
        /// <summary>
        /// Refreshing before a connection is assigned is skipped, because the store would have no
        /// connection to read through.
        /// </summary>
        public override void Refresh()
        {
            if (Connection != null)
                Store?.Refresh();
        }
        /// <summary>
        /// Binds every tag property to the connection and registers it with the store. Calling this
        /// again with a new connection rebinds the same tag instances and adds them to the store
        /// once more.
        /// </summary>
        public override List<TagElement> SetConnection(OPC_Connection newConnection)
        {
            Connection = newConnection;
            // The store takes the connection before any tags are added, so each tag it receives
            // already has a connection to use.
            Store.SetConnection(newConnection);
            // Every public property is inspected by reflection, so a property added here that is
            // not a tag still has its value fetched.
            PropertyInfo[] ax = this.GetType().GetProperties();
            List<TagElement> els = new List<TagElement>();
            foreach (PropertyInfo x in ax)
            {
                object prop = x.GetValue(this, null);
                // The value is dereferenced before the type checks, so a tag property left null
                // throws here instead of being skipped.
                Type type = prop.GetType();
                if (prop is TagElement)
                {
                    if (prop is LSROPCTag opcTag)
                    {
                        // Node ids use namespace 2 with a string identifier taken from the tag's
                        // device address. For example, an address of OPCTSHigh gives the id
                        // ns=2;s=OPCTSHigh.
                        opcTag.OPCRead = new Opc.UaFx.OpcReadNode($"ns=2;s={opcTag.DeviceDataAddress}");
                        // The runtime type is passed to the base class overload, which matches
                        // exact types only. A subclass of one of the listed tag types therefore
                        // throws.
                        SetConnection(newConnection, prop, type);
                        els.Add(prop as TagElement);
                    }
                }
            }
            // Tags are handed to the store only after every property has been wired, so a throw
            // partway through leaves the store unchanged.
            els.ForEach(tag => Store.AddElement(tag));

            return els;
        }
    }

    /// <summary>
    /// Groups the live roast readings together with the SCADA roast commands (charge, end, thermal
    /// conditioning) and the log and product name strings. The number passed to each string tag's
    /// constructor is that tag's declared length.
    /// </summary>
    public class OPCRoastingTags : OPC_IOBase
    {
        /// <summary>
        ///	Indicates that the roaster is currently roasting. 
        /// </summary>
        [Tag("OPCRoasting", "OPCRoasting", "Indicates that the roaster is currently roasting.")]
        public OPCBoolTag Roasting { get; set; } = new OPCBoolTag();

        /// <summary>
        ///	Reports the currently running recipe name number.      
        /// </summary>
        [Tag("OPCRunnigRecipe", "OPCRunnigRecipe", "Indicates the recipe name of the current roast.")]
        public OPCStringTag RunningRecipe { get; set; } = new OPCStringTag(32);

        /// <summary>
        ///	Indicates the time in Seconds since the Roast started.  
        /// </summary>
        [Tag("OPCRoastTimeSec", "OPCRoastTimeSec", "The current roast time in seconds from green charge.")]
        public OPCIntTag RoastTimeSec { get; set; } = new OPCIntTag();

        /// <summary>
        /// Indicates the current recipe mode. 
        /// </summary>
        [Tag("OPCRoastMode", "OPCRoastMode", "Indicates the roast mode of the currently recipe (1=Baseline, 2=Burner, 3=Profile).")]
        public OPCRecipeModeTag RoastMode { get; set; } = new OPCRecipeModeTag();

        /// <summary>
        ///	Indicates the time and name of the current roast completed. 
        /// </summary>
        [Tag("OPCCurrentRoastBatchID", "OPCCurrentRoastBatchID", "When a new roast starts this string identifies the roast with an internally generated ID.")]
        public OPCStringTag CurrentRoastBatchID { get; set; } = new OPCStringTag(20);

        /// <summary>
        ///	Reports the next baseline/profile curve temp entry to be executed to the SCADA system. 
        /// </summary>
        [Tag("OPCCurveTemp", "OPCCurveTemp", "Current Baseline/Profile Curve Temperature in Deg F or C.")]
        public OPCFloatTag CurveTemp { get; set; } = new OPCFloatTag();

        /// <summary>
        /// Indicates the Color change has been flagged by the operator.
        /// </summary>
        [Tag("OPCColorChangeOn", "OPCColorChangeOn", "Indicates that operator has flagged the color change during the roast.")]
        public OPCBoolTag ColorChangeOn { get; set; } = new OPCBoolTag();

        /// <summary>
        /// Indicates the FC change has been flagged by the operator.
        /// </summary>
        [Tag("OPCFirstCrackOn", "OPCFirstCrackOn", "Indicates that operator has flagged the roast's first crack during the roast.")]
        public OPCBoolTag FirstCrackOn { get; set; } = new OPCBoolTag();

        /// <summary>
        /// Indicates the SC change has been flagged by the operator.
        /// </summary>
        [Tag("OPCSecondCrackOn", "OPCSecondCrackOn", "Indicates that operator has flagged the roast's second crack during the roast.")]
        public OPCBoolTag SecondCrackOn { get; set; } = new OPCBoolTag();

        /// <summary>
        ///	Allows a log entry to be made during the roast.  This gets written to the front of the journal text. 
        /// </summary>
        [Tag("OPCRoastLog1", "OPCRoastLog1", "Allows the reading and setting of the Roast Log #1 prior to the end of a roast.", true)]
        public OPCStringTag RoastLog1 { get; set; } = new OPCStringTag(32);

        /// <summary>
        ///	Allows a log entry to be made during the roast.  This gets written to the front of the journal text. 
        /// </summary>
        [Tag("OPCRoastLog2", "OPCRoastLog2", "Allows the reading and setting of the Roast Log #2 prior to the end of a roast.", true)]
        public OPCStringTag RoastLog2 { get; set; } = new OPCStringTag(32);

        /// <summary>
        ///	Allows a log entry to be made during the roast. This gets written to the front of the journal text. 
        /// </summary>
        [Tag("OPCRoastLog3", "OPCRoastLog3", "Allows the reading and setting of the Roast Log #3 prior to the end of a roast.", true)]
        public OPCStringTag RoastLog3 { get; set; } = new OPCStringTag(32);

        /// <summary>
        ///	Allows the SCADA system to charge the roaster (used only in profiling and baseline modes.  Burner recipes should have this tied to the button.    
        /// </summary>
        [Tag("OPCChargeRoaster", "OPCChargeRoaster", "Initiates a roaster green charge.", true)]
        public OPCBoolTag ChargeRoaster { get; set; } = new OPCBoolTag();

        /// <summary>
        /// Allows the SCADA system to End a Roast		
        /// </summary>
        [Tag("OPCEndRoast", "OPCEndRoast", "Allows the SCADA system to End a roast at any time during the roast.", true)]
        public OPCBoolTag EndRoast { get; set; } = new OPCBoolTag();

        /// <summary>
        /// Allows the SCADA system to set a product name for the roast recipe.
        /// </summary>
        [Tag("OPCProductName", "OPCProductName", "Allows the reading and updating  of the Product Name prior to or during the roast.", true)]
        public OPCStringTag ProductName { get; set; } = new OPCStringTag(24);

        /// <summary>
        /// Allows the SCADA system to Start a Roast with Auto Thermal Conditioning
        /// </summary>
        [Tag("OPCStartRoastTC", "OPCStartRoastTC", "Starts the Roast with Auto Thermal Conditioning (Auto Charge)", true)]
        public OPCBoolTag StartRoastTC { get; set; } = new OPCBoolTag();
        /// <summary>
        /// Allows the SCADA system to Stop a Roast with Auto Thermal Conditioning
        /// </summary>
        [Tag("OPCStopRoastTC", "OPCStopRoastTC", "Stops a Thermal Conditioning Cycle before a roast", true)]
        public OPCBoolTag StopRoastTC { get; set; } = new OPCBoolTag();

        /// <summary>
        /// Names are applied from the Tag attributes here, before SetConnection derives node ids
        /// from the addresses.
        /// </summary>
        public OPCRoastingTags()
        {
            this.UpdateNames();
        }
        /// <summary>
        /// Nothing is read until a connection has been assigned.
        /// </summary>
        public override void Refresh()
        {
            if (Connection != null)
                Store?.Refresh();
        }
        /// <summary>
        /// Same wiring as the roaster state group: each tag gets a read node and the connection,
        /// then is registered with the store.
        /// </summary>
        public override List<TagElement> SetConnection(OPC_Connection newConnection)
        {
            Connection = newConnection;
            Store.SetConnection(newConnection);
            PropertyInfo[] ax = this.GetType().GetProperties();
            List<TagElement> els = new List<TagElement>();
            foreach (PropertyInfo x in ax)
            {
                // The value is dereferenced right away, so a null tag property throws.
                object prop = x.GetValue(this, null);
                Type type = prop.GetType();
                if (prop is TagElement)
                {
                    if (prop is LSROPCTag opcTag)
                    {
                        // The read node is rebuilt from the device address on every call, so
                        // changing the address takes effect when the connection is next set.
                        opcTag.OPCRead = new Opc.UaFx.OpcReadNode($"ns=2;s={opcTag.DeviceDataAddress}");
                        SetConnection(newConnection, prop, type);
                        els.Add(prop as TagElement);
                    }
                }
            }
            // The store receives the tags only after all of them have been wired.
            els.ForEach(tag => Store.AddElement(tag));

            return els;
        }
    }

    /// <summary>
    /// Groups the temperature readings and the burner level. None of these tags is marked writable.
    /// </summary>
    public class OPCTempsNBurnerTags : OPC_IOBase
    {
        /// <summary>
        /// Current Bean Temperature from bean temperature probe. 
        /// </summary>
        [Tag("OPCBeanTemp", "OPCBeanTemp", "Current Bean Temperature in Degrees F or C.")]
        public OPCFloatTag BeanTemp { get; set; } = new OPCFloatTag();

        /// <summary>
        /// Current Bean Rate of Rise Temperature from bean temperature probe.
        /// </summary>
        [Tag("OPCBeanTempRoR", "OPCBeanTempRoR", "Current Bean RoR (Rate of Rise) in Delta Deg F or C.")]
        public OPCFloatTag BeanTempRoR { get; set; } = new OPCFloatTag();


        /// <summary>
        /// Current Inlet Air Temperature Value
        /// </summary>
        [Tag("OPCInletAirTemp", "OPCInletAirTemp", "Current Inlet Air Temperature in Degrees F or C.")]
        public OPCFloatTag InletAirTemp { get; set; } = new OPCFloatTag();

        /// <summary>
        /// Current Return Air Temperature Value
        /// </summary>
        [Tag("OPCReturnAirTemp", "OPCReturnAirTemp", "Current Return Air Temperature in Degrees F or C.")]
        public OPCFloatTag ReturnAirTemp { get; set; } = new OPCFloatTag();

        /// <summary>
        /// Current Stack Temperature Value
        /// </summary>
        [Tag("OPCStackTemp", "OPCStackTemp", "Current Stack Air Temperature in Degrees F or C.")]
        public OPCFloatTag StackTemp { get; set; } = new OPCFloatTag();

        /// <summary>
        /// Current Burner Percentage
        /// </summary>
        [Tag("OPCBurnerPcnt", "OPCBurnerPcnt", "Current Burner Percentage.")]
        public OPCFloatTag BurnerPcnt { get; set; } = new OPCFloatTag();

        /// <summary>
        /// Names are applied from the Tag attributes here, before SetConnection runs.
        /// </summary>
        public OPCTempsNBurnerTags()
        {
            this.UpdateNames();
        }
        /// <summary>
        /// Skipped until a connection exists.
        /// </summary>
        public override void Refresh()
        {
            if (Connection != null)
                Store?.Refresh();
        }
        /// <summary>
        /// Same wiring as the other groups: read node from the device address, then the connection,
        /// then the tag is added to the store.
        /// </summary>
        public override List<TagElement> SetConnection(OPC_Connection newConnection)
        {
            Connection = newConnection;
            Store.SetConnection(newConnection);
            PropertyInfo[] ax = this.GetType().GetProperties();
            List<TagElement> els = new List<TagElement>();
            foreach (PropertyInfo x in ax)
            {
                // A null tag property throws here.
                object prop = x.GetValue(this, null);
                Type type = prop.GetType();
                if (prop is TagElement)
                {
                    if (prop is LSROPCTag opcTag)
                    {
                        opcTag.OPCRead = new Opc.UaFx.OpcReadNode($"ns=2;s={opcTag.DeviceDataAddress}");
                        SetConnection(newConnection, prop, type);
                        els.Add(prop as TagElement);
                    }
                }
            }
            els.ForEach(tag => Store.AddElement(tag));

            return els;

        }
    }

    /// <summary>
    /// Shared base for the OPC tag groups. It assigns the connection to each tag and supplies the
    /// OPC store.
    /// </summary>
    public abstract class OPC_IOBase : GenericIOBase<OPC_Connection>
    {
        protected override void SetConnection(OPC_Connection newConnection, object objectOfinterest, Type typeOfInterest)
        {
            // Types are compared for exact equality, so any new tag class has to be added to this
            // chain or SetConnection throws.
            if (typeOfInterest == typeof(LSROPCTag))
            {
                ((LSROPCTag)objectOfinterest).OPCComm = newConnection;
            }
            else if (typeOfInterest == typeof(OPCBoolTag))
            {
                ((OPCBoolTag)objectOfinterest).OPCComm = newConnection;
            }
            else if (typeOfInterest == typeof(OPCStringTag))
            {
                ((OPCStringTag)objectOfinterest).OPCComm = newConnection;
            }
            else if (typeOfInterest == typeof(OPCStateTag))
            {
                ((OPCStateTag)objectOfinterest).OPCComm = newConnection;
            }
            else if (typeOfInterest == typeof(OPCIntTag))
            {
                ((OPCIntTag)objectOfinterest).OPCComm = newConnection;
            }
            else if (typeOfInterest == typeof(OPCFloatTag))
            {
                ((OPCFloatTag)objectOfinterest).OPCComm = newConnection;
            }
            else if (typeOfInterest == typeof(OPCRecipeModeTag))
            {
                ((OPCRecipeModeTag)objectOfinterest).OPCComm = newConnection;
            }
            else
            {
                // Reached for any type not listed above, including subclasses of the listed types.
                throw new Exception("Tag type is not included in list");
            }
        }
        /// <summary>
        /// Each group instance gets its own store.
        /// </summary>
        public override AutomationDirect.Tag.TagStore Store { get; set; } = new roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Stores.OPC_Store();
    }
}
