/*
 * Holds a roaster controller's configuration points as typed Modbus tag objects: coils for on/off
 * options, holding registers for numeric settings, and one input. Each tag property carries an
 * attribute with an address string, a name and a description. The object is meant to be used in
 * order: construct it, call SetConnection, then call Refresh. SetConnection stores the connection,
 * finds every tag property by reflection, wires each tag to the connection and registers it with
 * Store. Refresh then hands the reading of all those tags to Store, and does so only once a
 * connection has been set.
 */
using System.ComponentModel.DataAnnotations;
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
using roaster_core.InterfaceLibrary.Common;

namespace roaster_core.InterfaceLibrary.AutomationDirect.H2Tags
{
    /// <summary>
    /// Gets Connection, Store and the per-tag SetConnection overload from MB_PLCIOBase; this class
    /// adds only the tag set and the reflection walk that binds it.
    /// </summary>
    public class RoasterConfiguration : MB_PLCIOBase
    {
        /// <summary>
        /// Built when the object is created; no code in this class reads it, and the reflection
        /// walk in SetConnection does not see it because it is a private field, not a property.
        /// </summary>
        private readonly LSRBeijeriXCFLib.LSRRoasterConfig2_0x _jsonConfig = new LSRBeijeriXCFLib.LSRRoasterConfig2_0x();




            /// <summary>
            /// Options are one coil each. The address prefix matches the property type throughout:
            /// MC goes with MB_CoilTag, MHR with MB_HoldingRegisterTag and MI with MB_InputTag.
            /// Each property is given a new tag object in its initializer, so every value is
            /// non-null when SetConnection reads it by reflection.
            /// </summary>
            [Tag("MC456", "_degCConfig", "Deg C Configuration ( when ON all calcs are in Deg C)")]
        
            public MB_CoilTag DegCEnabled { get; set; } = new MB_CoilTag();

            [Tag("MC457", "_BCUEnabled", "BCU Operation Enabled - DSI Disabled")]
        
            public MB_CoilTag BCUEnabled { get; set; } = new MB_CoilTag();

            [Tag("MC458", "cfgAACOn", "Auto Air Cool is On - Default is Off")]
        
            public MB_CoilTag AACOn { get; set; } = new MB_CoilTag();

            [Tag("MC459", "cfgAutoEmail", "Auto Email Reporting is On")]
        
            public MB_CoilTag AutoEmail { get; set; } = new MB_CoilTag();

            [Tag("MC460", "cfgBzrAtEOR", "Buzzer at the End of Roast is On")]
        
            public MB_CoilTag BzrAtEOR { get; set; } = new MB_CoilTag();

            [Tag("MC461", "cfgAutoDoor", "Auto Door Operation Enabled")]
        
            public MB_CoilTag AutoDoor { get; set; } = new MB_CoilTag();

            [Tag("MC462", "cfgAutoHopper", "Auto Hopper Enabled")]
        
            public MB_CoilTag AutoHopper { get; set; } = new MB_CoilTag();

            [Tag("MC463", "cfgCSIEnabled", "The CSI System Enabled")]
        
            public MB_CoilTag CSIEnabled { get; set; } = new MB_CoilTag();

            [Tag("MC464", "cfgDestonerEn", "Auto Destoner Operation Enabled")]
        
            public MB_CoilTag DestonerEn { get; set; } = new MB_CoilTag();

            /// <summary>
            /// The attribute's second argument and the property name are separate strings and need
            /// not match: here they are cfgDischargeEn and AGEnable. Code that looks tags up by one
            /// cannot assume the other.
            /// </summary>
            [Tag("MC465", "cfgDischargeEn", "Auto Discharge Gate System Enabled")]
        
            public MB_CoilTag AGEnable { get; set; } = new MB_CoilTag();

            /// <summary>
            /// A single coil picks the mass unit for the whole controller: 0 for pounds and 1 for
            /// kilograms.
            /// </summary>
            [Tag("MC466", "cfgMassKg", "Lbs or Kg Units (default 0 = lbs, 1 = kg)")]
        
            public MB_CoilTag MassKg { get; set; } = new MB_CoilTag();

            [Tag("MC467", "cfgColorChgOk", "Allow time mark capture of color change")]
        
            public MB_CoilTag ColorChgOk { get; set; } = new MB_CoilTag();

            [Tag("MC468", "cfg1stCrackOk", "Allow time mark capture of first Crack")]
        
            public MB_CoilTag s1stCrackOk { get; set; } = new MB_CoilTag();

            [Tag("MC469", "cfg2ndCrackOk", "Allow time mark capture of second crack")]
        
            public MB_CoilTag s2ndCrackOk { get; set; } = new MB_CoilTag();

            [Tag("MC470", "cfgAutoDropEn", "Automatic Door at end of roast is enabled")]
        
            public MB_CoilTag AutoDropEn { get; set; } = new MB_CoilTag();

            /// <summary>
            /// This coil's address, MC141, lies outside the MC456 to MC472 run used by the other
            /// coils in this class.
            /// </summary>
            [Tag("MC141", "RA_Set_ID", "Roast Architect Set Roaster ID")]
        
            public MB_CoilTag SetRoasterID { get; set; } = new MB_CoilTag();


            /// <summary>
            /// Numeric settings are 16-bit holding registers at MHR64 through MHR122, with one
            /// address per property and no gaps. Percent settings on a 0 to 10000 scale give 0.01 %
            /// per count, so 7550 means 75.50 %.
            /// </summary>
            [Tag("MHR64", "CABUserPcntMn", "HMI User Combustion Air Blower Pcnt (0-10000) Min Scale")]
        
            public MB_HoldingRegisterTag CABUserPcntMn { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR65", "CABUserPcntMx", "HMI User Combustion Air Blower Pcnt (0-10000) Max Scale")]
        
            public MB_HoldingRegisterTag CABUserPcntMx { get; set; } = new MB_HoldingRegisterTag();

            /// <summary>
            /// The two purge thresholds are in milliseconds, while many other timers here count
            /// seconds. A caller converting a TimeSpan must check each tag's description for its
            /// unit.
            /// </summary>
            [Tag("MHR66", "cfgPG2OWarnThr", "Purge Go to Open Gate Warning Threshold Setting (milliseconds)")]
        
            public MB_HoldingRegisterTag PG2OWarnThr { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR67", "cfgPG2CWarnThr", "Purge Go to Close Gate Warning Threshold Setting (milliseconds)")]
        
            public MB_HoldingRegisterTag PG2CWarnThr { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR68", "cfgDrpGreenTmr", "Drop Green Timer (ms)")]
        
            public MB_HoldingRegisterTag DrpGreenTmr { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR69", "cfgPstRoastTmr", "Post Roast Timer (Seconds)")]
        
            public MB_HoldingRegisterTag PstRoastTmr { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR70", "cfgCoolTime", "Cooling Time Timer for End of Roast in Seconds")]
        
            public MB_HoldingRegisterTag CoolTime { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR71", "cfgChfQTmr", "Chaff Quench Seconds Timer (0-10000 ms)")]
        
            public MB_HoldingRegisterTag ChfQTmr { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR72", "cfgCABMxCnts", "CAB 100Pcnt Max Motor Counts Setting")]
        
            public MB_HoldingRegisterTag CABMxCnts { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR73", "cfgCABMnCnts", "CAB 20Pcnt Min Motor Counts Setting")]
        
            public MB_HoldingRegisterTag CABMnCnts { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR74", "cfgCIRMxCnts", "Circ 100Pcnt Max Motor Counts Setting")]
        
            public MB_HoldingRegisterTag CIRMxCnts { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR75", "cfgCIRMnCnts", "Circ 20Pcnt Min Motor Counts Setting")]
        
            public MB_HoldingRegisterTag CIRMnCnts { get; set; } = new MB_HoldingRegisterTag();

            /// <summary>
            /// Temperatures marked "Deg F x 10" are stored with one implied decimal place: 4250
            /// means 425.0 °F. The values are always Fahrenheit-scaled, whatever the DegCEnabled
            /// coil says.
            /// </summary>
            [Tag("MHR76", "cfgTSBMaxTmp", "Thermal Standby Max Trigger Point (Start Cooling) Deg F x 10 F")]
        
            public MB_HoldingRegisterTag TSBMaxTmp { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR77", "cfgTSBMinTmp", "Thermal Standby Min Trigger Point (Start Heating) Deg F x 10 F")]
        
            public MB_HoldingRegisterTag TSBMinTmp { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR78", "cfgACTirValue", "Auto Air Cool Time Value in Seconds")]
        
            public MB_HoldingRegisterTag ACTirValue { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR79", "cfgAACDeb4EOR", "Auto Air Cool Deg F x 10 before EOR")]
        
            public MB_HoldingRegisterTag AACDeb4EOR { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR80", "cfgAHTimeSec", "Auto Hopper Turn Off Timer Value Seconds")]
        
            public MB_HoldingRegisterTag AHTimeSec { get; set; } = new MB_HoldingRegisterTag();

            /// <summary>
            /// The PID gains are scaled by 100. A proportional gain of 1.50 is written as 150, and
            /// 0.05 is written as 5; precision finer than 0.01 is lost.
            /// </summary>
            [Tag("MHR81", "cfgPID_P", "Profile PID - Proportional Gain  x 100")]
        
            public MB_HoldingRegisterTag PID_P { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR82", "cfgPID_I", "Profile PID - Integral Gain x 100")]
        
            public MB_HoldingRegisterTag PID_I { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR83", "cfgPID_D", "Profile PID - Derivative Gain x 100")]
        
            public MB_HoldingRegisterTag PID_D { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR84", "HMIInletWarn", "Inlet Air Temperature Warning Threshold Deg F x 10")]
        
            public MB_HoldingRegisterTag HMIInletWarn { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR85", "HMIRetAWarn", "Return Air Temperature Warning Threshold Deg F x 10")]
        
            public MB_HoldingRegisterTag HMIRetAWarn { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR86", "HMIBeanWarn", "Bean Warning Temperature Threshold Deg F x 10")]
        
            public MB_HoldingRegisterTag HMIBeanWarn { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR87", "_InletHighFlt", "Inlet Air Fault Threshold Deg F x 10")]
        
            public MB_HoldingRegisterTag _InletHighFlt { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR88", "_RetHighFlt", "Return Air Temperature Fault Threshold Deg F x 10")]
        
            public MB_HoldingRegisterTag _RetHighFlt { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR89", "_beanHiFlt", "Bean Fault Temperature Threshold Deg F x 10")]
        
            public MB_HoldingRegisterTag _beanHiFlt { get; set; } = new MB_HoldingRegisterTag();

            /// <summary>
            /// Ignition speeds are raw motor counts limited to 500 to 4095, with 4095 as the top of
            /// the counts range. They are not percentages, unlike CABUserPcntMn and CABUserPcntMx.
            /// </summary>
            [Tag("MHR90", "_IgntCABSpeed", "Ignite CAB Speed in Counts 500-4095")]
        
            public MB_HoldingRegisterTag _IgntCABSpeed { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR91", "_IgntCIRCSpeed", "Ignite CIRC Speed in Counts - 500-4095")]
        
            public MB_HoldingRegisterTag _IgntCIRCSpeed { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR92", "_stkHighFlt", "Stack Temperature Fault Threshold Deg F x 10")]
        
            public MB_HoldingRegisterTag _stkHighFlt { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR93", "HMIStkWarn", "Stack Temperature Warning Threshold Deg F x 10")]
        
            public MB_HoldingRegisterTag HMIStkWarn { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR94", "cfgShutOffCnt", "Auto Thermal Standby Shutoff Count")]
        
            public MB_HoldingRegisterTag ShutOffCnt { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR95", "cfgCooFanTrig", "Cooling Fan auto trigger deg before EOR Deg F x 10")]
        
            public MB_HoldingRegisterTag CooFanTrig { get; set; } = new MB_HoldingRegisterTag();

            /// <summary>
            /// Batch correction uses a five-point table at 20 %, 40 %, 60 %, 80 % and 100 % batch
            /// size. There is one IBS register per point (MHR96 to MHR100) and one charge
            /// temperature register per point (MHR101 to MHR105), and the two sets are paired by
            /// the percentage in the name.
            /// </summary>
            [Tag("MHR96", "cfgBCIBS20", "Batch Correction IBS Setting 20%")]
        
            public MB_HoldingRegisterTag BCIBS20 { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR97", "cfgBCIBS40", "Batch Correction IBS Setting 40%")]
        
            public MB_HoldingRegisterTag BCIBS40 { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR98", "cfgBCIBS60", "Batch Correction IBS Setting 60%")]
        
            public MB_HoldingRegisterTag BCIBS60 { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR99", "cfgBCIBS80", "Batch Correction IBS Setting 80%")]
        
            public MB_HoldingRegisterTag BCIBS80 { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR100", "cfgBCIBS100", "Batch Correction IBS Setting 100%")]
        
            public MB_HoldingRegisterTag BCIBS100 { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR101", "cfgBCCT20", "Batch Correction Charge Temp Deg F x 10 Setting 20%")]
        
            public MB_HoldingRegisterTag BCCT20 { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR102", "cfgBCCT40", "Batch Correction Charge Temp Deg F x 10 Setting 40%")]
        
            public MB_HoldingRegisterTag BCCT40 { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR103", "cfgBCCT60", "Batch Correction Charge Temp Deg F x 10 Setting 60%")]
        
            public MB_HoldingRegisterTag BCCT60 { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR104", "cfgBCCT80", "Batch Correction Charge Temp Deg F x 10 Setting 80%")]
        
            public MB_HoldingRegisterTag BCCT80 { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR105", "cfgBCCT100", "Batch Correction Charge Temp Deg F x 10 Setting 100%")]
        
            public MB_HoldingRegisterTag BCCT100 { get; set; } = new MB_HoldingRegisterTag();

            /// <summary>
            /// Batch size is pounds times 10, so 150.0 lb is written as 1500. The unit is fixed at
            /// pounds in the description even when the MassKg coil selects kilograms.
            /// </summary>
            [Tag("MHR106", "cfgMaxBatchSz", "Roaster Maximum Batch Size in Lbs x 10")]
        
            public MB_HoldingRegisterTag MaxBatchSz { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR107", "cfgAGStayOPNTm", "Auto Gate Remain Open Timer (Seconds)")]
        
            public MB_HoldingRegisterTag AGStayOPNTm { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR108", "cfgDSStayONTm", "Auto Destoner Remain Open Timer (Seconds)")]
        
            public MB_HoldingRegisterTag DSStayONTm { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR109", "cfgCSIDB4EOR", "CSI System Start Trigger before EOR (Deg F x 10)")]
        
            public MB_HoldingRegisterTag CSIDB4EOR { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR110", "cfgCSIDuration", "CSI System Incineration Duration (Seconds)")]
        
            public MB_HoldingRegisterTag CSIDuration { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR111", "cfgCoolTrgSP", "Auto Drop Cooling Temperature Offset (Delta Def F x 10)")]
        
            public MB_HoldingRegisterTag CoolTrgSP { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR112", "cfgACMaxTemp", "Air Cool Maximum Threshold (Deg F x 10)")]
        
            public MB_HoldingRegisterTag ACMaxTemp { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR113", "cfgACCIRCMax", "Air Cool Enhanced Circ Max Value(0 - 4095 Counts)")]
        
            public MB_HoldingRegisterTag ACCIRCMax { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR114", "cfgACCABMax", "Air Cool Enhanced CAB Max Value (0-4095 Counts)")]
        
            public MB_HoldingRegisterTag ACCABMax { get; set; } = new MB_HoldingRegisterTag();



            /// <summary>
            /// This is the only discrete input in the class. As an MB_InputTag it is read from the
            /// controller, unlike the coils and holding registers around it.
            /// </summary>
            [Tag("MI299", "_labRoasterMde", "Lab Roaster Mode is Enabled. ")]
        
            public MB_InputTag _labRoasterMde { get; set; } = new MB_InputTag();


            /// <summary>
            /// The model is coded as an integer: 0=LR, 1=S7, 2=S15, 3=S35 and 4=S70. Any other
            /// value has no mapping listed here.
            /// </summary>
            [Tag("MHR115", "_RoasterMod", "Roaster Model ID number (0=LR, 1=S7, 2=S15, 3=S35, 4=S70)")]
        
            public MB_HoldingRegisterTag _RoasterMod { get; set; } = new MB_HoldingRegisterTag();

            /// <summary>
            /// Drum and cooler speeds are Hz times 100. 60 Hz is written as 6000, and 45.5 Hz as
            /// 4550.
            /// </summary>
            [Tag("MHR116", "DrumSpeed", "Drum Speed Setting in Hz X 100(60 Hz = 6000)")]
        
            public MB_HoldingRegisterTag DrumSpeed { get; set; } = new MB_HoldingRegisterTag();

            /// <summary>
            /// The I/O scheme is 0 for H2 and 1 for BRX, so the same register set describes either
            /// wiring.
            /// </summary>
            [Tag("MHR117", "_IOScheme", "Roaster IO Scheme (0=H2, 1=BRX)")]
        
            public MB_HoldingRegisterTag _IOScheme { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR118", "CoolSpeed", "Cooler Fan Speed (60 Hz = 6000)")]
        
            public MB_HoldingRegisterTag CoolSpeed { get; set; } = new MB_HoldingRegisterTag();


            /// <summary>
            /// These two coils continue the coil run directly after MC470.
            /// </summary>
            [Tag("MC471", "_MPAEnabled", "MPA burner mode enabled")]
        
            public MB_CoilTag _MPAEnabled { get; set; } = new MB_CoilTag();

            [Tag("MC472", "_PrcsQuenchEn", "Process Quench Enabled")]
        
            public MB_CoilTag _PrcsQuenchEn { get; set; } = new MB_CoilTag();

            /// <summary>
            /// The idle motor count limits pair up as maximum and minimum for CAB and Circ. The
            /// typical maxima in the descriptions (4095, 3210) sit above their minima (1200, 1842).
            /// The attribute names lack the leading underscore that the property names carry.
            /// </summary>
            [Tag("MHR119", "IdlCABMxCnt", "CAB Idle 100Pcnt Max Motor Counts Setting (Typ 4095)")]
        
            public MB_HoldingRegisterTag _IdlCABMxCnt { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR120", "IdlCABMnCnt", "CAB Idle 20Pcnt Min Motor Counts Setting (Typ 1200)")]
        
            public MB_HoldingRegisterTag _IdlCABMnCnt { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR121", "IdlCIRMxCnt", "Circ Idle 100Pcnt Max Motor Counts Setting (Typ 3210)")]
        
            public MB_HoldingRegisterTag _IdlCIRMxCnt { get; set; } = new MB_HoldingRegisterTag();

            [Tag("MHR122", "IdlCIRMnCnt", "Circ Idle 20Pcnt Min Motor Counts Setting (Typ 1842)")]
        
            public MB_HoldingRegisterTag _IdlCIRMnCnt { get; set; } = new MB_HoldingRegisterTag();



        //*****************************//
        public RoasterConfiguration() : base()
        {
            // C# runs the property initializers before any constructor body, so all tag objects
            // above already exist when UpdateNames is called.
            this.UpdateNames();
        }

        //********************************//
        public override void Refresh()
        {
            // Refreshing is skipped until SetConnection has stored a connection, so calling
            // Refresh before binding does nothing. The null-conditional call also skips the
            // refresh quietly when Store is null.
            if (Connection != null)
            {
                Store?.Refresh();
            }
        }

        /// <summary>
        /// Binds every tag property to newConnection and returns the list of tags it found. The
        /// list's order follows Type.GetProperties, which .NET does not guarantee to be declaration
        /// order, so callers should not rely on position.
        /// </summary>
        public override System.Collections.Generic.List<Tag.TagElement> SetConnection(MB_Connection newConnection)
        {
            // The connection is stored first so that Refresh's guard passes from here on, even if
            // the wiring below throws part-way.
            Connection = newConnection;
            // Store is given the connection before any tags are added to it. Store is used here
            // without a null check, unlike in Refresh.
            Store.SetConnection(newConnection);
            // Only public properties are returned, so a tag declared as a field or a non-public
            // property would not be bound or registered.
            var props = this.GetType().GetProperties();
            var myElements = new System.Collections.Generic.List<Tag.TagElement>();
            
            foreach (var p in props)
            {
                // The value's type is read before the tag check, so every public property of this
                // object, tag or not, must hold a non-null value at this point.
                var pValue = p.GetValue(this);
                var t = pValue.GetType();
                // Properties whose values are not Tag.TagElement, such as any non-tag public
                // members, are skipped. Only matching values reach the wiring and the returned
                // list.
                if (pValue is Tag.TagElement tag)
                {
                    // The base overload gets the connection, the tag object and its runtime type,
                    // so subclasses of a tag type are wired according to their actual type.
                    SetConnection(newConnection, pValue, t);
                    // The tag is only collected here; Store registration waits until every
                    // property has been wired.
                    myElements.Add(tag);
                }
            }

            // Moved out of the foreach loop so SetNode polymorphism does NOT fire in the middle of our iteration.  
            myElements.ForEach(tag => Store.AddElement(tag));

            // This is the same list whose tags were just added to Store, so a caller receives
            // every tag bound by this call.
            return myElements;
        }    
    } 
}
