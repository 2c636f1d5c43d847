/*
 * Turns one reading from a roaster controller into typed properties, one property per controller
 * tag. Each tagged property has a Tag attribute. The first instance built scans those attributes
 * once and fills static lookups: symbolic tag name to property name, and property name to address
 * and to description. Each instance also caches its own public properties by name. UpdateValues
 * takes a dictionary keyed by symbolic tag name and finds each property through the statics. It
 * scales temperature, mass, percent and x100 registers, then writes the value by reflection.
 * GetValue, _EQUALS_ and DeepCopy work from the same per-instance cache, and CsvHelper's Ignore
 * attribute keeps the metadata properties out of CSV records.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using roaster_core.Globals;
using CsvHelper.Configuration.Attributes;
using RalrinorLoggingStatic;
namespace roaster_core.Models
{
    /// <summary>
    /// GetValue can read any public property by its C# name, tagged or not. Only properties that
    /// reached PropNames during the first scan can be filled by UpdateValues. The statics come from
    /// whichever instance is constructed first and are reused by every later instance, so the set
    /// of tagged properties is fixed from that point on.
    /// </summary>
    public class RRModbusCSV
    {
        #region Static Properties --> currently just storage location
        /// <summary>
        /// Keyed by the attribute's TagAddress value, the symbolic name such as "SWPlantAirOk" or
        /// "SGR_State". Valued by the C# property name, such as "RoasterState". UpdateValues
        /// resolves every incoming key through this map, so a reading keyed by anything else is
        /// logged and dropped.
        /// </summary>
        public static Dictionary<string, string> PropNames = new Dictionary<string, string>();
        /// <summary>
        /// The inverse of PropNames: C# property name to the same symbolic name, for example
        /// "EORTemperature" to "EORTemp". Both are added in the same step, so a property is in both
        /// maps or in neither.
        /// </summary>
        public static Dictionary<string, string> TagNames = new Dictionary<string, string>();
        /// <summary>
        /// Property name to the attribute's TagName value, the controller address such as "MI9" for
        /// FLAME_ON or "MHR116" for DrumSpeed. UpdateValues does not read it.
        /// </summary>
        public static Dictionary<string, string> TagAddresses = new Dictionary<string, string>();
        /// <summary>
        /// Property name to the attribute's free-text description. A property with an empty
        /// description gets no entry here, only a log line, while its other lookups are still
        /// filled.
        /// </summary>
        public static Dictionary<string, string> TagDescriptions = new Dictionary<string, string>();
        /// <summary>
        /// Set true only at the end of BuildTagStatics and not cleared anywhere in this class, so
        /// later instances skip the scan. If the scan throws partway, this stays false while the
        /// dictionaries keep what was added. The next constructor would then scan again and hit
        /// those same keys in Add.
        /// </summary>
        public static bool StaticsDefined = false;
        #endregion
        /// <summary>
        /// The last dictionary given to UpdateValues or to RawData's setter. It is held by
        /// reference, not copied, so changes the caller makes to that dictionary afterwards show
        /// through RawData.
        /// </summary>
        private Dictionary<string, object> _rawData;
        /// <summary>
        /// Per-instance cache of every public property by name, including the untagged DeviceID,
        /// Timestamp and RawData. It is built in the constructor and indexed directly by
        /// UpdateValues, so a property name missing from it would raise KeyNotFoundException there.
        /// </summary>
        private Dictionary<string, System.Reflection.PropertyInfo> AllProperties = new Dictionary<string, System.Reflection.PropertyInfo>();
        /// <summary>
        /// The constructor is the only caller of UpdateDictionary. An instance made by DeepCopy
        /// skips it and reuses the original's cache.
        /// </summary>
        public RRModbusCSV()
        {
            UpdateDictionary();
        }//------------------------------------------------------------
        /// <summary>
        /// Caches this.GetType()'s public properties, so an instance of a derived type would also
        /// cache the derived type's properties. Dictionary.Add throws on a repeated name, so a
        /// second call on the same instance would fail on its first property.
        /// </summary>
        private void UpdateDictionary()
        {
            System.Reflection.PropertyInfo[] propertyInfos = this.GetType().GetProperties();

            foreach(var prop in propertyInfos)
            {
                AllProperties.Add(prop.Name, prop);
            }
            // Runs after the per-instance cache is filled. It returns at once when an earlier
            // instance has already filled the statics.
            BuildTagStatics();
        }//------------------------------------------------------------
        /// <summary>
        /// Fills the four static dictionaries from the Tag attributes. Properties without a Tag
        /// attribute are passed over; they stay readable through GetValue but UpdateValues never
        /// writes them.
        /// </summary>
        private void BuildTagStatics()
        {
            // The check and the set at the end are plain reads and writes of a static bool with
            // nothing around them. The first full scan is what later instances rely on.
            if(StaticsDefined)
            {
                return;
            }
            System.Reflection.PropertyInfo[] propertyInfos = this.GetType().GetProperties();

            foreach (var prop in propertyInfos)
            {
                // Count() comes from System.Linq over the attribute data. Properties with no
                // attributes at all are skipped here. Properties marked only with CsvHelper's
                // Ignore pass this check but fail the name test below, so DeviceID, Timestamp and
                // RawData never reach the statics.
                if (prop.CustomAttributes.Count() > 0)
                {
                    foreach (CustomAttributeData attr in prop.CustomAttributes)
                    {
                        // Matches on the attribute type's simple name only. The instance is then
                        // fetched through the imported TagAttribute type, with inherit set to
                        // false, and its three string properties supply the values below.
                        if (attr.AttributeType.Name == "TagAttribute")
                        {
                            var propAttr = (TagAttribute)prop.GetCustomAttribute(typeof(TagAttribute), false);
                            // Named here the other way round from the H2 tags' [Tag(address, name, ...)]:
                            // TagName holds the address ("MI1") and TagAddress the tag name.
                            string TagName = propAttr.TagAddress;
                            string TagAddress = propAttr.TagName;
                            string TagDesc = propAttr.TagDescription;

                            // Trace for FLAME_ON: the local TagName is "FLAME_ON", so PropNames
                            // and TagNames both get FLAME_ON↔FLAME_ON. For RoasterState the local
                            // is "SGR_State", so PropNames gets SGR_State→RoasterState. Add throws
                            // ArgumentException if two properties carry the same symbolic name.
                            if (!string.IsNullOrEmpty(TagName))
                            {
                                TagNames.Add(prop.Name, TagName);
                                PropNames.Add(TagName, prop.Name);
                            }
                            else
                            {
                                // An empty symbolic name leaves the property unreachable from
                                // UpdateValues, but the scan carries on. The address and
                                // description checks below run on their own either way.
                                LLog.AppLog.Error(prop.Name + " tagname is null");
                            }

                            if (!string.IsNullOrEmpty(TagAddress))
                            {
                                // TagAddresses gets the controller address. For FLAME_ON that is
                                // "MI9", and for EORTemperature it is "MHR233".
                                TagAddresses.Add(prop.Name, TagAddress);
                            }
                            else
                            {
                                LLog.AppLog.Error(prop.Name + " address is null");
                            }

                            if (!string.IsNullOrEmpty(TagDesc))
                            {
                                TagDescriptions.Add(prop.Name, TagDesc);
                            }
                            else
                            {
                                LLog.AppLog.Error(prop.Name + " description is null");
                            }
                        }
                    }
                }
            }
            // Reached only after every property has been scanned without an exception. From here
            // on, constructors return at the guard above.
            StaticsDefined = true;
        }
        /// <summary>
        /// Copies one controller read into the typed properties. Keys are controller tag names such
        /// as "SWPlantAirOk". Entries are applied in dictionary order, and each one is applied
        /// on its own. An exception from a cast or SetValue stops the loop and leaves earlier
        /// entries already applied. Keys not in PropNames are logged and skipped, and an empty
        /// dictionary changes nothing except RawData.
        /// </summary>
        public void UpdateValues(Dictionary<string, object> valueDictionary)
        {
            // Stored before the loop, so RawData points at this call's dictionary even when an
            // entry further on is skipped or throws.
            this._rawData = valueDictionary;
            
            foreach (var value in valueDictionary)
            {
                // Stays null when a conversion case meets a null value. The write step further
                // down then logs instead of writing, and the property keeps its previous value.
                object newvalue = null;
                if (((object)value).GetType() == typeof(bool))
                {
                    newvalue = (bool)value.Value == false ? 0 : 1;
                }
                else if (PropNames.ContainsKey(value.Key))
                {
                    // PropNames turns the symbolic key into the C# property name, so the switch
                    // cases name properties, not tags. The key "EORTemp" arrives here as
                    // "EORTemperature", and "SGR_State" as "RoasterState".
                    var propName = PropNames[value.Key];
                    // Every branch except default unboxes value.Value. An unbox such as (ushort)
                    // succeeds only when the boxed object is exactly that type, so a boxed int
                    // throws InvalidCastException. That exception propagates out of UpdateValues
                    // and stops the loop.
                    switch (propName)
                    {
                        // Reached by the key "SGR_State". Unboxing to the enum needs a boxed
                        // RoasterState or a boxed value of its underlying type. The number is
                        // stored without checking that it names a member, so a code with no named
                        // member is kept as a bare number.
                        case "RoasterState":
                            {
                                if (value.Value != null)
                                {
                                    newvalue = (RoasterState)value.Value;
                                }
                                else
                                {
                                    LLog.AppLog.Error(propName + " has a null value");
                                }
                            }
                            break;
                        // Registers that hold the value times 100. ConvertUshortToDoublex100
                        // divides by 100, so a DrumSpeed register of 6000 becomes 60.0 and a PID_P
                        // register of 125 becomes 1.25.
                        case "PID_P":
                        case "PID_I":
                        case "PID_D":
                        case "DrumSpeed":
                        case "CoolSpeed":
                            {
                                if (value.Value != null)
                                {
                                    newvalue = ConvertUshortToDoublex100(value.Value);
                                }
                                else
                                {
                                    LLog.AppLog.Error(propName + " has a null value");
                                }
                            }
                            break;
                        // Offsets measured before end of roast, plus the live rate of rise. They
                        // go through ConvertDeltaLSRTemp, which is kept apart from the absolute
                        // temperatures handled by ConvertLSRTemp further down. The helper's return
                        // value must be assignable to these double properties.
                        case "CSIDB4EOR":
                        case "CoolTrgSP":
                        case "CooFanTrig":
                        case "AACDeb4EOR":
                        case "LIVEBEANROC":
                            {
                                if (value.Value != null)
                                {
                                    newvalue = LSRBeijeriXCFLib.Globals.LCE.ConvertDeltaLSRTemp((ushort)value.Value);
                                }
                                else
                                {
                                    LLog.AppLog.Error(propName + " has a null value");
                                }
                            }
                            break;
                        // Batch sizes go through ConvertLSRMass with only the unboxed register.
                        // The MassKg unit flag is not passed in.
                        case "MaxBatchSz":
                        case "EmBtchSize":
                            {
                                if (value.Value != null)
                                {
                                    newvalue = LSRBeijeriXCFLib.Globals.LCE.ConvertLSRMass((ushort)value.Value);
                                }
                                else
                                {
                                    LLog.AppLog.Error(propName + " has a null value");
                                }
                            }
                            break;
                        // Absolute temperatures: the four thermocouple inputs, warning and fault
                        // thresholds, standby limits and batch-correction charge temperatures.
                        // Each one's unboxed register goes to ConvertLSRTemp with no divide of its
                        // own in this class. DegCEnabled is not passed in.
                        case "HMIInletWarn":
                        case "APICurveTemp":
                        case "TCInletTCx10":
                        case "TCStackTCx10":
                        case "TSBMaxTmp":
                        case "TSBMinTmp":
                        case "_beanHiFlt":
                        case "HMIStkWarn":
                        case "_RetHighFlt":
                        case "_stkHighFlt":
                        case "HMIRetAWarn":
                        case "HMIBeanWarn":
                        case "TCBeanTCx10":
                        case "BCCT20":
                        case "BCCT40":
                        case "BCCT60":
                        case "BCCT80":
                        case "BCCT100":
                        case "_InletHighFlt":
                        case "TCReturnTCx10":
                        case "EmCT":
                        case "ACMaxTemp":
                        case "EORTemperature":
                            {
                                if (value.Value != null)
                                {
                                    newvalue = LSRBeijeriXCFLib.Globals.LCE.ConvertLSRTemp((ushort)value.Value);
                                }
                                else
                                {
                                    LLog.AppLog.Error(propName + " has a null value");
                                }
                            }
                            break;
                        // Values on the 0 to 10000 scale given in their descriptions.
                        // ConvertUshortToDoublePcnt divides by 100, so 10000 becomes 100.0 and
                        // 2550 becomes 25.5.
                        case "CABSpeedPcnt":
                        case "CABUserPcntMn":
                        case "CABUserPcntMx":
                        case "CIRCSpeedPcnt":
                        case "BurnerCommand":
                            {
                                if (value.Value != null)
                                {
                                    newvalue = ConvertUshortToDoublePcnt(value.Value);
                                }
                                else
                                {
                                    LLog.AppLog.Error(propName + " has a null value");
                                }
                            }
                            break;
                        // Bools, unconverted ushort settings, strings and anything else pass
                        // through unchanged. The boxed type must already fit the property for
                        // SetValue to accept it: a boxed bool true for FLAME_ON, or a boxed ushort
                        // for CoolTime.
                        default:
                            newvalue = value.Value;
                            break;


                    }
                    // Compares the property type's simple name. String properties take newvalue
                    // even when it is null, so a null reading clears CurProduct, APIRoastID or
                    // APIRecipeName.
                    if (AllProperties[propName].PropertyType.Name == "String")
                    {
                        AllProperties[propName].SetValue(this, newvalue); 
                    }
                    else if (AllProperties[propName].PropertyType != typeof(string) && newvalue != null)
                    {
                        AllProperties[propName].SetValue(this, newvalue);
                    }
                    else
                    {
                        // A null reading for a converted field is logged twice, once in its case
                        // and once here. A null reading for a default-case bool or ushort is
                        // logged only here. In both cases the property keeps its earlier value.
                        LLog.AppLog.Error(propName + " has a null value and it not a string.");
                    }
                        
                }
                else
                {
                    // Keys with no mapping end here and write nothing. These include raw addresses
                    // such as "MI9" and property names whose symbolic name differs, such as
                    // "EORTemperature".
                    LLog.AppLog.Error(value.Key + " is not withing the PropNames List.");
                }
            }
            
        }
        /// <summary>
        /// Returns 0.0 for null. UpdateValues only calls it after its own null check. The unbox
        /// needs an exact ushort, and dividing by 100.0 keeps the result fractional, so 1 becomes
        /// 0.01 rather than 0.
        /// </summary>
        private double ConvertUshortToDoublePcnt(object propval)
        {
            if(propval == null)
            {
                return 0.0;
            }
            return ( (ushort)propval) / 100.0;
        }
        /// <summary>
        /// Same arithmetic as the percent helper. A register of 6000 becomes 60.0, and the ushort
        /// range limits the result to at most 655.35.
        /// </summary>
        private double ConvertUshortToDoublex100(object propval)
        {
            if(propval == null)
            {
                return 0.0;
            }
            return ((ushort)propval) / 100.0;
        }
        /// <summary>
        /// Takes the C# property name, not the symbolic tag name: GetValue("EORTemperature")
        /// returns the reading and GetValue("EORTemp") returns null. Value types come back boxed,
        /// and an unknown name and a null string property both give null.
        /// </summary>
        public Object GetValue(string propname)
        {
            if (AllProperties.ContainsKey(propname))
            {
                return AllProperties[propname].GetValue(this);
            }
            return null;
        }
        #region Roast Props
        #region Digital Inputs
        /// <summary>
        /// Digital inputs. TagName is the controller address and TagAddress the symbolic name that
        /// UpdateValues matches (read swapped in BuildTagStatics).
        /// </summary>
        [Tag(TagName = "MI1", TagAddress = "SWPlantAirOk", TagDescription = "X0 - Switch input confirming that plant air pressure is on and ready for operation")]
        public bool SWPlantAirOk { get; set; }
        [Tag(TagName = "MI2", TagAddress = "SWLowGasOKDSI", TagDescription = "X1 - Switch on DSI systems that shows the gas pressure is NOT low.")]
        public bool SWLowGasOKDSI { get; set; }
        [Tag(TagName = "MI3", TagAddress = "SWChafHighTemp", TagDescription = "X2 - Switch which indicates that the Chaff barrel temperature has not exceeded its setting")]
        public bool SWChafHighTemp { get; set; }
        [Tag(TagName = "MI4", TagAddress = "SWCombPSDSI", TagDescription = "X3 - Switch indicating that combustion air pressure is present")]
        public bool SWCombPSDSI { get; set; }
        [Tag(TagName = "MI5", TagAddress = "SWUtilWaterOK", TagDescription = "X4 - Switch which confirms the roaster has water pressure at its utility input area.")]
        public bool SWUtilWaterOK { get; set; }
        [Tag(TagName = "MI6", TagAddress = "SWHighGasOKCS", TagDescription = "X5 - Switch on DSI system that shows the gas pressure is NOT high")]
        public bool SWHighGasOKCS { get; set; }
        [Tag(TagName = "MI7", TagAddress = "SWCircONDSI", TagDescription = "X6 - Switch from Circ Fan drive which indicates that it is running")]
        public bool SWCircONDSI { get; set; }
        [Tag(TagName = "MI8", TagAddress = "SWDchgeCLSD", TagDescription = "X7 - Switch input confirming that the discharge gate is closed")]
        public bool SWDchgeCLSD { get; set; }
        [Tag(TagName = "MI9", TagAddress = "FLAME_ON", TagDescription = "X8 - Input Used to confirm a flame is on status.")]
        public bool FLAME_ON { get; set; }
        /// <summary>
        /// Filled through the default case, so the reading must arrive as a boxed bool; a boxed 0
        /// or 1 would be rejected by SetValue.
        /// </summary>
        [Tag(TagName = "MI10", TagAddress = "SW_E_STOP_ON", TagDescription = "X9 - Switch indicating that the ESTOP has been pushed. Signaling an Emergency State")]
        public bool SW_E_STOP_ON { get; set; }
        [Tag(TagName = "MI11", TagAddress = "SWPrgGTCLSD", TagDescription = "X10 - Switch input confirming that the purge gate is closed")]
        public bool SWPrgGTCLSD { get; set; }
        [Tag(TagName = "MI12", TagAddress = "SWDisch2OPN", TagDescription = "X11 - Switch input that allows the operator to open the door. This is an alternative to the screen switch")]
        public bool SWDisch2OPN { get; set; }
        [Tag(TagName = "MI13", TagAddress = "VFDDrumDriveOK", TagDescription = "X12 - Indicates that the drum drive is NOT faulted and is ready for operation")]
        public bool VFDDrumDriveOK { get; set; }
        [Tag(TagName = "MI14", TagAddress = "SWPrgGTOPN", TagDescription = "X13 - Switch input confirming that the purge gate is open")]
        public bool SWPrgGTOPN { get; set; }
        [Tag(TagName = "MI15", TagAddress = "SWBCUFaulted", TagDescription = "X14 - Switch Indicating that the BCU is in a fault state")]
        public bool SWBCUFaulted { get; set; }
        [Tag(TagName = "MI16", TagAddress = "DIN_15_SPARE", TagDescription = "X15 - Input 15")]
        public bool DIN_15_SPARE { get; set; }
        [Tag(TagName = "MI17", TagAddress = "SWTCBeanBRK", TagDescription = "X16 - Internal virtual switch - indicating the Bean Thermocouple is broken")]
        public bool SWTCBeanBRK { get; set; }
        [Tag(TagName = "MI18", TagAddress = "SWTCInletBRK", TagDescription = "X17 - Internal virtual switch indicating the Inlet Air Thermocouple is broken")]
        public bool SWTCInletBRK { get; set; }
        [Tag(TagName = "MI19", TagAddress = "SWTCStckBRK", TagDescription = "X18 - Internal virtual switch indicating the Stack Thermocouple is broken")]
        public bool SWTCStckBRK { get; set; }
        [Tag(TagName = "MI20", TagAddress = "SWTCRtnBRK", TagDescription = "X19 - Internal virtual switch indicating the Return Air Thermocouple is broken")]
        public bool SWTCRtnBRK { get; set; }
        /// <summary>
        /// The addresses skip from MI20 to MI25. The maps only need distinct symbolic names, so
        /// gaps in the address numbering do not matter to this class.
        /// </summary>
        [Tag(TagName = "MI25", TagAddress = "SWCombABBCU", TagDescription = "X24 - BCU Combustion Air Blower On Status")]
        public bool SWCombABBCU { get; set; }
        [Tag(TagName = "MI26", TagAddress = "SWBFIgniteBCU", TagDescription = "X25 - BCU Butterfly Valve Command to Ignition Position")]
        public bool SWBFIgniteBCU { get; set; }
        [Tag(TagName = "MI27", TagAddress = "SWCircOnBCU", TagDescription = "X26 - BCU VFD Circ Fan Drive Is Not Faulted")]
        public bool SWCircOnBCU { get; set; }
        [Tag(TagName = "MI28", TagAddress = "SWBFClosedBCU", TagDescription = "X27 - BCU Butterfly Valve Command to Closed Position (90 to 0)")]
        public bool SWBFClosedBCU { get; set; }
        [Tag(TagName = "MI29", TagAddress = "SWLowGasOKBCU", TagDescription = "X28 - Switch on BCU systems that shows the gas pressure is NOT low")]
        public bool SWLowGasOKBCU { get; set; }
        [Tag(TagName = "MI30", TagAddress = "SWPSI_OK", TagDescription = "X29 - Input 29 Spare")]
        public bool SWPSI_OK { get; set; }
        [Tag(TagName = "MI31", TagAddress = "SWClrPdlFlt", TagDescription = "X30 - Input 30 Spare")]
        public bool SWClrPdlFlt { get; set; }
        [Tag(TagName = "MI32", TagAddress = "SWBFOpenBCU", TagDescription = "X31 - BCU butterfly valve open position BCU output (0→90°)")]
        public bool SWBFOpenBCU { get; set; }
        [Tag(TagName = "MI33", TagAddress = "SWAGIsClosed", TagDescription = "X32 - Switch input on Auto Gate systems indicating the gate is closed")]
        public bool SWAGIsClosed { get; set; }
        [Tag(TagName = "MI34", TagAddress = "SWAGIsOpen", TagDescription = "X33 - Switch input on Auto Gate systems indicating the gate is open")]
        public bool SWAGIsOpen { get; set; }
        [Tag(TagName = "MI35", TagAddress = "SWAGAuxSW", TagDescription = "X34 - Switch input on Auto Gate systems that allows the operator to open the auto gate. This is an alternative to the screen button")]
        public bool SWAGAuxSW { get; set; }
        #endregion
        #region Digital Outputs
        /// <summary>
        /// Outputs are handled exactly like inputs. UpdateValues only mirrors their state into
        /// these properties, and nothing in this class sends a property change back to the
        /// controller.
        /// </summary>
        [Tag(TagName = "MI128", TagAddress = "AfterBurnerOn", TagDescription = "Y0 - Switch output that commands the After Burner turn on")]
        public bool AfterBurnerOn { get; set; }
        [Tag(TagName = "MI129", TagAddress = "BCUBFInpos", TagDescription = "Y1 - Switch output on BCU systems that indicates the butterfly motor is in position")]
        public bool BCUBFInpos { get; set; }
        [Tag(TagName = "MI130", TagAddress = "AHLiftGreen", TagDescription = "Y2 - Switch output on Auto Hopper systems that commands the auto hopper blower to turn on")]
        public bool AHLiftGreen { get; set; }
        [Tag(TagName = "MI131", TagAddress = "BCUReset", TagDescription = "Y3 - Switch output on BCU systems that commands a reset of the BCU unit")]
        public bool BCUReset { get; set; }
        [Tag(TagName = "MI132", TagAddress = "CLRPaddleOn", TagDescription = "Y4 - Switch output that commands Cooler Tray Paddle turn on")]
        public bool CLRPaddleOn { get; set; }
        [Tag(TagName = "MI133", TagAddress = "BNRReqStart", TagDescription = "Y5 - Switch output that commands that start of ignition sequence for both DSI and BCU systems")]
        public bool BNRReqStart { get; set; }
        [Tag(TagName = "MI136", TagAddress = "AlarmIndicator", TagDescription = "Y8 - Switch output that indicates an alarm or warning condition")]
        public bool AlarmIndicator { get; set; }
        [Tag(TagName = "MI137", TagAddress = "PrgGate2Open", TagDescription = "Y9 - Switch output that commands the purge gate to open")]
        public bool PrgGate2Open { get; set; }
        [Tag(TagName = "MI138", TagAddress = "DchgGate2Open", TagDescription = "Y10 - Switch output that commands the discharge door to open")]
        public bool DchgGate2Open { get; set; }
        [Tag(TagName = "MI139", TagAddress = "AllertBuzzer", TagDescription = "Y11 - Switch output that turns on the Horn/Buzzer")]
        public bool AllertBuzzer { get; set; }
        [Tag(TagName = "MI140", TagAddress = "EORIndicator", TagDescription = "Y12 - Switch output that indicates the roast cycle has completed")]
        public bool EORIndicator { get; set; }
        [Tag(TagName = "MI141", TagAddress = "GreenDrop", TagDescription = "Y13 - Switch output that commands the drop green/charge green door to open")]
        public bool GreenDrop { get; set; }
        [Tag(TagName = "MI144", TagAddress = "AuxCoolingFan", TagDescription = "Y16 - Switch output that commands Auxiliary Cooling System Up blast Fan turn on")]
        public bool AuxCoolingFan { get; set; }
        [Tag(TagName = "MI145", TagAddress = "CircFanOn", TagDescription = "Y17 - Switch output that commands the Circulation Fan to turn on")]
        public bool CircFanOn { get; set; }
        [Tag(TagName = "MI146", TagAddress = "CoolFanOn", TagDescription = "Y18 - Switch output that commands the Cooler Fan to turn on")]
        public bool CoolFanOn { get; set; }
        [Tag(TagName = "MI147", TagAddress = "AH_AUX_Out", TagDescription = "Y18 - Switch output that commands the Cooler Fan to turn on")]
        public bool AH_AUX_Out { get; set; }
        [Tag(TagName = "MI148", TagAddress = "CABOn_BCUPWR", TagDescription = "Y20 - Switch output on BCU Systems that commands the Combustion Air Blower to turn on")]
        public bool CABOn_BCUPWR { get; set; }
        [Tag(TagName = "MI149", TagAddress = "QUENCH_PROC", TagDescription = "Y21 - Switch output that turns on the process quench")]
        public bool QUENCH_PROC { get; set; }
        [Tag(TagName = "MI150", TagAddress = "DrumPaddleOn", TagDescription = "Y22 - Switch output that commands the Drum Paddle to turn on")]
        public bool DrumPaddleOn { get; set; }
        [Tag(TagName = "MI151", TagAddress = "QUENCH_Chaff", TagDescription = "Y23 - Switch output that turns on the chaff quench")]
        public bool QUENCH_Chaff { get; set; }
        [Tag(TagName = "MI152", TagAddress = "AG_GO_OPEN", TagDescription = "Y24 - Switch output that commands the auto gate to open")]
        public bool AG_GO_OPEN { get; set; }
        #endregion
        #region Analog Outputs
        /// <summary>
        /// The key "BurnerCommand" hits the percent case, so a raw 5000 is stored as 50.0.
        /// </summary>
        [Tag(TagName = "MIR386", TagAddress = "BurnerCommand", TagDescription = "_CABUsrCvt Tap (0-10000) Control Variable")]
        public double BurnerCommand { get; set; }
        /// <summary>
        /// Raw counts with no conversion case. The value goes through default and must arrive as a
        /// boxed ushort, unlike CABSpeedPcnt, which is divided by 100.
        /// </summary>
        [Tag(TagName = "MIR65", TagAddress = "CABSpeed", TagDescription = "WY0 - Combustion air blower firing rate (0-4095)")]
        public ushort CABSpeed { get; set; }
        [Tag(TagName = "MIR384", TagAddress = "CABSpeedPcnt", TagDescription = "CAB Counts Converted Raw Output (0-10000)")]
        public double CABSpeedPcnt { get; set; }
        [Tag(TagName = "MIR66", TagAddress = "CircSpeed", TagDescription = "WY1 - Circulation fan blower speed (0-4095)")]
        public ushort CircSpeed { get; set; }
        [Tag(TagName = "MIR385", TagAddress = "CIRCSpeedPcnt", TagDescription = "CIRC Counts Converted Raw Output (0-10000)")]
        public double CIRCSpeedPcnt { get; set; }
        /// <summary>
        /// The x10 in the name is not undone by a divide here. The register goes straight to
        /// ConvertLSRTemp, like the other three thermocouple properties.
        /// </summary>
        [Tag(TagName = "MIR1", TagAddress = "TCBeanTCx10", TagDescription = "WX0 - Physical Type K Thermocouple Bean Temperature DEG F X 10  (-2380 to 25020)")]
        public double TCBeanTCx10 { get; set; }
        [Tag(TagName = "MIR2", TagAddress = "TCInletTCx10", TagDescription = "WX1 - Physical Type K Thermocouple Inlet Air Temperature DEG F X 10  (-2380 to 25020)")]
        public double TCInletTCx10 { get; set; }
        [Tag(TagName = "MIR4", TagAddress = "TCReturnTCx10", TagDescription = "WX3 - Physical Type K Thermocouple Return Air Temperature DEG F X 10  (-2380 to 25020)")]
        public double TCReturnTCx10 { get; set; }
        [Tag(TagName = "MIR3", TagAddress = "TCStackTCx10", TagDescription = "WX2 - Physical Type K Thermocouple Inlet Air Temperature DEG F X 10  (-2380 to 25020)")]
        public double TCStackTCx10 { get; set; }
        #endregion
        #region Internal Bits
        /// <summary>
        /// The symbolic name "SGR_State" differs from the property name. PropNames bridges the two,
        /// and the switch's RoasterState case does the enum conversion.
        /// </summary>
        [Tag(TagName = "MIR340", TagAddress = "SGR_State", TagDescription = "RM State Index")]
        public RoasterState RoasterState { get; set; }

        /// <summary>
        /// Filled from the key "Sim". GetValue needs "SimulationModeOn", the property name.
        /// </summary>
        [Tag(TagName = "MI255", TagAddress = "Sim", TagDescription = "SIMULATION MODE ON - System is in Simulation")]
        public bool SimulationModeOn { get; set; }
        /// <summary>
        /// The temperature cases in UpdateValues do not read this flag. They pass only the register
        /// value to the converters.
        /// </summary>
        [Tag(TagName = "MC456", TagAddress = "_degCConfig", TagDescription = "Deg C Configuration ( when ON all calcs are in Deg C)")]
        public bool DegCEnabled { get; set; }
        [Tag(TagName = "MC457", TagAddress = "_BCUEnabled", TagDescription = "BCU Operation Enabled - DSI Disabled")]
        public bool BCUEnabled { get; set; }
        [Tag(TagName = "MC458", TagAddress = "cfgAACOn", TagDescription = "Auto Air Cool is On - Default is Off")]
        public bool AACOn { get; set; }
        [Tag(TagName = "MC459", TagAddress = "cfgAutoEmail", TagDescription = "Auto Email Reporting is On")]
        public bool AutoEmail { get; set; }
        [Tag(TagName = "MC460", TagAddress = "cfgBzrAtEOR", TagDescription = "Buzzer at the End of Roast is On")]
        public bool BzrAtEOR { get; set; }
        [Tag(TagName = "MC461", TagAddress = "cfgAutoDoor", TagDescription = "Auto Door Operation Enabled")]
        public bool AutoDoor { get; set; }
        [Tag(TagName = "MC462", TagAddress = "cfgAutoHopper", TagDescription = "Auto Hopper Enabled")]
        public bool AutoHopper { get; set; }
        [Tag(TagName = "MC463", TagAddress = "cfgCSIEnabled", TagDescription = "The CSI System Enabled")]
        public bool CSIEnabled { get; set; }
        [Tag(TagName = "MC464", TagAddress = "cfgDestonerEn", TagDescription = "Auto Destoner Operation Enabled")]
        public bool DestonerEn { get; set; }
        [Tag(TagName = "MC465", TagAddress = "cfgDischargeEn", TagDescription = "Auto Discharge Gate System Enabled")]
        public bool AGEnable { get; set; }
        /// <summary>
        /// A plain bool from the default case. The mass case in UpdateValues does not consult it.
        /// </summary>
        [Tag(TagName = "MC466", TagAddress = "cfgMassKg", TagDescription = "Lbs or Kg Units (default 0 = lbs, 1 = kg)")]
        public bool MassKg { get; set; }
        [Tag(TagName = "MC467", TagAddress = "cfgColorChgOk", TagDescription = "Allow time mark capture of color change")]
        public bool ColorChgOk { get; set; }
        /// <summary>
        /// A C# identifier cannot start with a digit, so the property name differs from its key.
        /// UpdateValues still matches on "cfg1stCrackOk".
        /// </summary>
        [Tag(TagName = "MC468", TagAddress = "cfg1stCrackOk", TagDescription = "Allow time mark capture of first Crack")]
        public bool s1stCrackOk { get; set; }
        [Tag(TagName = "MC469", TagAddress = "cfg2ndCrackOk", TagDescription = "Allow time mark capture of second crack")]
        public bool s2ndCrackOk { get; set; }
        [Tag(TagName = "MC470", TagAddress = "cfgAutoDropEn", TagDescription = "Automatic Door at end of roast is enabled")]
        public bool AutoDropEn { get; set; }
        [Tag(TagName = "MC141", TagAddress = "RA_Set_ID", TagDescription = "Roast Architect Set Roaster ID")]
        public bool SetRoasterID { get; set; }
        /// <summary>
        /// Both user limits go through the percent case, so 2000 becomes 20.0.
        /// </summary>
        [Tag(TagName = "MHR64", TagAddress = "CABUserPcntMn", TagDescription = "HMI User Combustion Air Blower Pcnt (0-10000) Min Scale")]
        public double CABUserPcntMn { get; set; }
        [Tag(TagName = "MHR65", TagAddress = "CABUserPcntMx", TagDescription = "HMI User Combustion Air Blower Pcnt (0-10000) Max Scale")]
        public double CABUserPcntMx { get; set; }
        /// <summary>
        /// Timer and count settings like this one have no case in the switch and are stored as the
        /// raw ushort.
        /// </summary>
        [Tag(TagName = "MHR66", TagAddress = "cfgPG2OWarnThr", TagDescription = "Purge Go to Open Gate Warning Threshold Setting (milliseconds)")]
        public ushort PG2OWarnThr { get; set; }
        [Tag(TagName = "MHR67", TagAddress = "cfgPG2CWarnThr", TagDescription = "Purge Go to Close Gate Warning Threshold Setting (milliseconds)")]
        public ushort PG2CWarnThr { get; set; }
        [Tag(TagName = "MHR68", TagAddress = "cfgDrpGreenTmr", TagDescription = "Drop Green Timer (ms)")]
        public ushort DrpGreenTmr { get; set; }
        [Tag(TagName = "MHR69", TagAddress = "cfgPstRoastTmr", TagDescription = "Post Roast Timer (Seconds)")]
        public ushort PstRoastTmr { get; set; }
        [Tag(TagName = "MHR70", TagAddress = "cfgCoolTime", TagDescription = "Cooling Time Timer for End of Roast in Seconds")]
        public ushort CoolTime { get; set; }
        [Tag(TagName = "MHR71", TagAddress = "cfgChfQTmr", TagDescription = "Chaff Quench Seconds Timer (0-10000 ms)")]
        public ushort ChfQTmr { get; set; }
        [Tag(TagName = "MHR72", TagAddress = "cfgCABMxCnts", TagDescription = "CAB 100Pcnt Max Motor Counts Setting")]
        public ushort CABMxCnts { get; set; }
        [Tag(TagName = "MHR73", TagAddress = "cfgCABMnCnts", TagDescription = "CAB 20Pcnt Min Motor Counts Setting")]
        public ushort CABMnCnts { get; set; }
        [Tag(TagName = "MHR74", TagAddress = "cfgCIRMxCnts", TagDescription = "Circ 100Pcnt Max Motor Counts Setting")]
        public ushort CIRMxCnts { get; set; }
        [Tag(TagName = "MHR75", TagAddress = "cfgCIRMnCnts", TagDescription = "Circ 20Pcnt Min Motor Counts Setting")]
        public ushort CIRMnCnts { get; set; }
        /// <summary>
        /// Listed in the absolute-temperature case by property name, so the key "cfgTSBMaxTmp"
        /// reaches ConvertLSRTemp.
        /// </summary>
        [Tag(TagName = "MHR76", TagAddress = "cfgTSBMaxTmp", TagDescription = "Thermal Standby Max Trigger Point (Start Cooling) Deg F x 10 F")]
        public double TSBMaxTmp { get; set; }
        [Tag(TagName = "MHR77", TagAddress = "cfgTSBMinTmp", TagDescription = "Thermal Standby Min Trigger Point (Start Heating) Deg F x 10 F")]
        public double TSBMinTmp { get; set; }
        [Tag(TagName = "MHR78", TagAddress = "cfgACTirValue", TagDescription = "Auto Air Cool Time Value in Seconds")]
        public ushort ACTirValue { get; set; }
        /// <summary>
        /// Goes through the delta converter, not the absolute one, because the switch lists it with
        /// the other offsets measured before end of roast.
        /// </summary>
        [Tag(TagName = "MHR79", TagAddress = "cfgAACDeb4EOR", TagDescription = "Auto Air Cool Deg F x 10 before EOR")]
        public double AACDeb4EOR { get; set; }
        [Tag(TagName = "MHR80", TagAddress = "cfgAHTimeSec", TagDescription = "Auto Hopper Turn Off Timer Value Seconds")]
        public ushort AHTimeSec { get; set; }
        /// <summary>
        /// The three gains go through the x100 case: 250 becomes 2.5.
        /// </summary>
        [Tag(TagName = "MHR81", TagAddress = "cfgPID_P", TagDescription = "Profile PID - Proportional Gain  x 100")]
        public double PID_P { get; set; }
        [Tag(TagName = "MHR82", TagAddress = "cfgPID_I", TagDescription = "Profile PID - Integral Gain x 100")]
        public double PID_I { get; set; }
        [Tag(TagName = "MHR83", TagAddress = "cfgPID_D", TagDescription = "Profile PID - Derivative Gain x 100")]
        public double PID_D { get; set; }
        [Tag(TagName = "MHR84", TagAddress = "HMIInletWarn", TagDescription = "Inlet Air Temperature Warning Threshold Deg F x 10")]
        public double HMIInletWarn { get; set; }
        [Tag(TagName = "MHR85", TagAddress = "HMIRetAWarn", TagDescription = "Return Air Temperature Warning Threshold Deg F x 10")]
        public double HMIRetAWarn { get; set; }
        [Tag(TagName = "MHR86", TagAddress = "HMIBeanWarn", TagDescription = "Bean Warning Temperature Threshold Deg F x 10")]
        public double HMIBeanWarn { get; set; }
        [Tag(TagName = "MHR87", TagAddress = "_InletHighFlt", TagDescription = "Inlet Air Fault Threshold Deg F x 10")]
        public double _InletHighFlt { get; set; }
        [Tag(TagName = "MHR88", TagAddress = "_RetHighFlt", TagDescription = "Return Air Temperature Fault Threshold Deg F x 10")]
        public double _RetHighFlt { get; set; }
        [Tag(TagName = "MHR89", TagAddress = "_beanHiFlt", TagDescription = "Bean Fault Temperature Threshold Deg F x 10")]
        public double _beanHiFlt { get; set; }
        [Tag(TagName = "MHR90", TagAddress = "_IgntCABSpeed", TagDescription = "Ignite CAB Speed in Counts 500-4095")]
        public ushort _IgntCABSpeed { get; set; }
        [Tag(TagName = "MHR91", TagAddress = "_IgntCIRCSpeed", TagDescription = "Ignite CIRC Speed in Counts - 500-4095")]
        public ushort _IgntCIRCSpeed { get; set; }
        [Tag(TagName = "MHR92", TagAddress = "_stkHighFlt", TagDescription = "Stack Temperature Fault Threshold Deg F x 10")]
        public double _stkHighFlt { get; set; }
        [Tag(TagName = "MHR93", TagAddress = "HMIStkWarn", TagDescription = "Stack Temperature Warning Threshold Deg F x 10")]
        public double HMIStkWarn { get; set; }
        [Tag(TagName = "MHR94", TagAddress = "cfgShutOffCnt", TagDescription = "Auto Thermal Standby Shutoff Count")]
        public ushort ShutOffCnt { get; set; }
        [Tag(TagName = "MHR95", TagAddress = "cfgCooFanTrig", TagDescription = "Cooling Fan auto trigger deg before EOR Deg F x 10")]
        public double CooFanTrig { get; set; }
        [Tag(TagName = "MHR96", TagAddress = "cfgBCIBS20", TagDescription = "Batch Correction IBS Setting 20%")]
        public ushort BCIBS20 { get; set; }
        [Tag(TagName = "MHR97", TagAddress = "cfgBCIBS40", TagDescription = "Batch Correction IBS Setting 40%")]
        public ushort BCIBS40 { get; set; }
        [Tag(TagName = "MHR98", TagAddress = "cfgBCIBS60", TagDescription = "Batch Correction IBS Setting 60%")]
        public ushort BCIBS60 { get; set; }
        [Tag(TagName = "MHR99", TagAddress = "cfgBCIBS80", TagDescription = "Batch Correction IBS Setting 80%")]
        public ushort BCIBS80 { get; set; }
        [Tag(TagName = "MHR100", TagAddress = "cfgBCIBS100", TagDescription = "Batch Correction IBS Setting 100%")]
        public ushort BCIBS100 { get; set; }
        [Tag(TagName = "MHR101", TagAddress = "cfgBCCT20", TagDescription = "Batch Correction Charge Temp Deg F x 10 Setting 20%")]
        public double BCCT20 { get; set; }
        [Tag(TagName = "MHR102", TagAddress = "cfgBCCT40", TagDescription = "Batch Correction Charge Temp Deg F x 10 Setting 40%")]
        public double BCCT40 { get; set; }
        [Tag(TagName = "MHR103", TagAddress = "cfgBCCT60", TagDescription = "Batch Correction Charge Temp Deg F x 10 Setting 60%")]
        public double BCCT60 { get; set; }
        [Tag(TagName = "MHR104", TagAddress = "cfgBCCT80", TagDescription = "Batch Correction Charge Temp Deg F x 10 Setting 80%")]
        public double BCCT80 { get; set; }
        [Tag(TagName = "MHR105", TagAddress = "cfgBCCT100", TagDescription = "Batch Correction Charge Temp Deg F x 10 Setting 100%")]
        public double BCCT100 { get; set; }
        /// <summary>
        /// Mass case, so the register goes through ConvertLSRMass rather than being divided by 10
        /// here.
        /// </summary>
        [Tag(TagName = "MHR106", TagAddress = "cfgMaxBatchSz", TagDescription = "Roaster Maximum Batch Size in Lbs x 10")]
        public double MaxBatchSz { get; set; }
        [Tag(TagName = "MHR107", TagAddress = "cfgAGStayOPNTm", TagDescription = "Auto Gate Remain Open Timer (Seconds)")]
        public ushort AGStayOPNTm { get; set; }
        [Tag(TagName = "MHR108", TagAddress = "cfgDSStayONTm", TagDescription = "Auto Destoner Remain Open Timer (Seconds)")]
        public ushort DSStayONTm { get; set; }
        [Tag(TagName = "MHR109", TagAddress = "cfgCSIDB4EOR", TagDescription = "CSI System Start Trigger before EOR (Deg F x 10)")]
        public double CSIDB4EOR { get; set; }
        [Tag(TagName = "MHR110", TagAddress = "cfgCSIDuration", TagDescription = "CSI System Incineration Duration (Seconds)")]
        public ushort CSIDuration { get; set; }
        [Tag(TagName = "MHR111", TagAddress = "cfgCoolTrgSP", TagDescription = "Auto Drop Cooling Temperature Offset (Delta Def F x 10)")]
        public double CoolTrgSP { get; set; }
        [Tag(TagName = "MHR112", TagAddress = "cfgACMaxTemp", TagDescription = "Air Cool Maximum Threshold (Deg F x 10)")]
        public double ACMaxTemp { get; set; }
        [Tag(TagName = "MHR113", TagAddress = "cfgACCIRCMax", TagDescription = "Air Cool Enhanced Circ Max Value(0 - 4095 Counts)")]
        public ushort ACCIRCMax { get; set; }
        [Tag(TagName = "MHR114", TagAddress = "cfgACCABMax", TagDescription = "Air Cool Enhanced CAB Max Value (0-4095 Counts)")]
        public ushort ACCABMax { get; set; }
        [Tag(TagName = "MI299", TagAddress = "_labRoasterMde", TagDescription = "Lab Roaster Mode is Enabled. ")]
        public bool _labRoasterMde { get; set; }
        /// <summary>
        /// Stored as the raw ushort. The model numbering in the description is not mapped to
        /// anything in this class.
        /// </summary>
        [Tag(TagName = "MHR115", TagAddress = "_RoasterMod", TagDescription = "Roaster Model ID number (0=LR, 1=S7, 2=S15, 3=S35, 4=S70)")]
        public ushort _RoasterMod { get; set; }
        /// <summary>
        /// x100 case, matching the description's example: 6000 becomes 60.0.
        /// </summary>
        [Tag(TagName = "MHR116", TagAddress = "DrumSpeed", TagDescription = "Drum Speed Setting in Hz X 100(60 Hz = 6000)")]
        public double DrumSpeed { get; set; }
        [Tag(TagName = "MHR117", TagAddress = "_IOScheme", TagDescription = "Roaster IO Scheme (0=H2, 1=BRX)")]
        public ushort _IOScheme { get; set; }
        [Tag(TagName = "MHR118", TagAddress = "CoolSpeed", TagDescription = "Cooler Fan Speed (60 Hz = 6000)")]
        public double CoolSpeed { get; set; }
        [Tag(TagName = "MC471", TagAddress = "_MPAEnabled", TagDescription = "MPA burner mode enabled")]
        public bool _MPAEnabled { get; set; }
        [Tag(TagName = "MC472", TagAddress = "_PrcsQuenchEn", TagDescription = "Process Quench Enabled")]
        public bool _PrcsQuenchEn { get; set; }
        /// <summary>
        /// Keyed "CABUserPcnt", but the property is BurnerPower and no switch case names it. It
        /// stays a raw ushort, unlike CABUserPcntMn and CABUserPcntMx.
        /// </summary>
        [Tag(TagName = "MHR232", TagAddress = "CABUserPcnt", TagDescription = "HMI User Combustion Air Blower Pcnt (20-100)")]
        public ushort BurnerPower { get; set; }
        /// <summary>
        /// Rate of rise goes through the delta converter, not the absolute temperature one.
        /// </summary>
        [Tag(TagName = "MIR378", TagAddress = "LIVEBEANROC", TagDescription = "Beans RoR Live on screen (Deg F x 10 / min)")]
        public double LIVEBEANROC { get; set; }
        [Tag(TagName = "MIR380", TagAddress = "RemRSTTME_SEC", TagDescription = "EOR Remaining Roast Time Seconds Portion for Display")]
        public ushort RemRSTTME_SEC { get; set; }
        [Tag(TagName = "MIR381", TagAddress = "RemRSTTME_MIN", TagDescription = "EOR Remaining Roast Time Minutes Portion for Display")]
        public ushort RemRSTTME_MIN { get; set; }
        /// <summary>
        /// A string property: a null reading clears it instead of being logged and skipped.
        /// </summary>
        [Tag(TagName = "MIR800", TagAddress = "CurProduct", TagDescription = "Current Running Product")]
        public string CurProduct { get; set; }
        /// <summary>
        /// Keyed "EORTemp"; the switch lists it as "EORTemperature", so it reaches ConvertLSRTemp.
        /// </summary>
        [Tag(TagName = "MHR233", TagAddress = "EORTemp", TagDescription = "End of Roast Temperature Deg F x 10")]
        public double EORTemperature { get; set; }
        [Tag(TagName = "MHR783", TagAddress = "APIRoasting", TagDescription = "Roasting On/Off")]
        public ushort APIRoasting { get; set; }
        [Tag(TagName = "MHR792", TagAddress = "APICurveTemp", TagDescription = "Curve Temp (Baseline or Profile)")]
        public double APICurveTemp { get; set; }
        /// <summary>
        /// Whatever string arrives is stored as it is; the length given in the description is not
        /// checked here.
        /// </summary>
        [Tag(TagName = "MHR799", TagAddress = "APIRoastID", TagDescription = "Roast Batch ID (YYYYMMDDIDIDIDID####) - 20 Chars")]
        public string APIRoastID { get; set; }
        [Tag(TagName = "MHR809", TagAddress = "APIRecipeName", TagDescription = "Recipe Name - 32 Chars")]
        public string APIRecipeName { get; set; }
        [Tag(TagName = "MIR821", TagAddress = "EmIBS", TagDescription = "Email IBS in 20-100%")]
        public ushort EmIBS { get; set; }
        /// <summary>
        /// Absolute temperature case, so ConvertLSRTemp applies.
        /// </summary>
        [Tag(TagName = "MIR813", TagAddress = "EmCT", TagDescription = "Email Bean Drop Temperature - Deg F x 10")]
        public double EmCT { get; set; }
        /// <summary>
        /// Mass case, so ConvertLSRMass applies, as for MaxBatchSz.
        /// </summary>
        [Tag(TagName = "MIR822", TagAddress = "EmBtchSize", TagDescription = "Email Batch Size in Lbs x10")]
        public double EmBtchSize { get; set; }
        #endregion
        #endregion
        #region Warnings
        /// <summary>
        /// Like every tagged bool, it only mirrors the controller. Setting it in code changes this
        /// object alone.
        /// </summary>
        [Tag(TagName = "MC43", TagAddress = "SCRstWarnings", TagDescription = "Resets all current warnings")]
        public bool SCRstWarnings { get; set; }
        [Tag(TagName = "MI283", TagAddress = "WARN_EXISTS", TagDescription = "Warnings Exist Indicator")]
        public bool WARN_EXISTS { get; set; }
        [Tag(TagName = "MI400", TagAddress = "PG2OWarn", TagDescription = "W500 Purge Gate go to open exceeded timer setpoint")]
        public bool PG2OWarn { get; set; }
        [Tag(TagName = "MI401", TagAddress = "PG2CWarn", TagDescription = "W501 Purge Gate go to close exceeded timer setpoint")]
        public bool PG2CWarn { get; set; }
        [Tag(TagName = "MI402", TagAddress = "BeanTmpWRN", TagDescription = "W502 Bean Temperature High Limit Range Warning")]
        public bool BeanTmpWRN { get; set; }
        [Tag(TagName = "MI403", TagAddress = "InletTmpWRN", TagDescription = "W503 Inlet Air Temperature High Limit Range Warning")]
        public bool InletTmpWRN { get; set; }
        [Tag(TagName = "MI404", TagAddress = "StackTmpWRN", TagDescription = "W504 Stack Temperature High Limit Range Warning")]
        public bool StackTmpWRN { get; set; }
        [Tag(TagName = "MI405", TagAddress = "ReturnTmpWRN", TagDescription = "W505 Return Air Temperature High Limit Range Warning")]
        public bool ReturnTmpWRN { get; set; }
        [Tag(TagName = "MI406", TagAddress = "WRN_LOWGAS", TagDescription = "W506 Low gas pressure during operation")]
        public bool WRN_LOWGAS { get; set; }
        [Tag(TagName = "MI407", TagAddress = "WRN_CABON_RDY", TagDescription = "W507 Combustion Air Blower on during Ready State")]
        public bool WRN_CABON_RDY { get; set; }
        [Tag(TagName = "MI408", TagAddress = "WRN_DCG_OFF", TagDescription = "W508 Discharge gate is open at the start of a roast")]
        public bool WRN_DCG_OFF { get; set; }
        [Tag(TagName = "MI409", TagAddress = "WRN_FLS_FLMON", TagDescription = "W509 Flame on when not commanded to be on")]
        public bool WRN_FLS_FLMON { get; set; }
        [Tag(TagName = "MI410", TagAddress = "WRN_FLMOUT", TagDescription = "W510 Flame off when commanded to be on")]
        public bool WRN_FLMOUT { get; set; }
        [Tag(TagName = "MI411", TagAddress = "WRN_PG_COOLDN", TagDescription = "W511 Purge gate is closed during cooldown")]
        public bool WRN_PG_COOLDN { get; set; }
        [Tag(TagName = "MI412", TagAddress = "WRN_PGO_RSTST", TagDescription = "W512 Purge gate is open during green drop or start of roast or during profile roast")]
        public bool WRN_PGO_RSTST { get; set; }
        [Tag(TagName = "MI413", TagAddress = "WRN_ADSW_STUCK", TagDescription = "W513 Operator open auto door switch is stuck on")]
        public bool WRN_ADSW_STUCK { get; set; }
        [Tag(TagName = "MI414", TagAddress = "WRN_BCUFLT", TagDescription = "W514 BCU system is faulted and needs to be reset")]
        public bool WRN_BCUFLT { get; set; }
        [Tag(TagName = "MI415", TagAddress = "WRN_BCUIGNTPOS", TagDescription = "W515 BCU ignite position is on when it should be off")]
        public bool WRN_BCUIGNTPOS { get; set; }
        [Tag(TagName = "MI416", TagAddress = "WRN_BCUCLDPOS", TagDescription = "W516 BCU closed position is off when it should be on")]
        public bool WRN_BCUCLDPOS { get; set; }
        [Tag(TagName = "MI417", TagAddress = "WRN_BCUOPNPOS", TagDescription = "W517 BCU open position is on when it should be off")]
        public bool WRN_BCUOPNPOS { get; set; }
        [Tag(TagName = "MI418", TagAddress = "WRN_EMAIL", TagDescription = "W518 Email attempted to send but failed")]
        public bool WRN_EMAIL { get; set; }
        [Tag(TagName = "MI419", TagAddress = "WRN_BNRLIT_F", TagDescription = "W519 Burner failed to ignite")]
        public bool WRN_BNRLIT_F { get; set; }
        [Tag(TagName = "MI420", TagAddress = "WRN_CFOff", TagDescription = "W520 Circ Fan drive is off when requested on")]
        public bool WRN_CFOff { get; set; }
        [Tag(TagName = "MI421", TagAddress = "WRN_ACThresh", TagDescription = "W521 Auto Air Cool bean temperature exceeded. Auto Air Cool skipped")]
        public bool WRN_ACThresh { get; set; }
        [Tag(TagName = "MI422", TagAddress = "WRN_AGOpnSWF", TagDescription = "W522 Auto gate confirm open switch is not operating")]
        public bool WRN_AGOpnSWF { get; set; }
        [Tag(TagName = "MI423", TagAddress = "WRN_AGClsSWF", TagDescription = "W523 Auto gate confirm closed switch is not operating")]
        public bool WRN_AGClsSWF { get; set; }
        [Tag(TagName = "MI424", TagAddress = "WRN_AGSWOvr", TagDescription = "W524 Auto gate auxiliary switch local override detected")]
        public bool WRN_AGSWOvr { get; set; }
        [Tag(TagName = "MI425", TagAddress = "WRN_ADCloIgnt", TagDescription = "W525 Close drop roasted gate before trying to ignite the burner.")]
        public bool WRN_ADCloIgnt { get; set; }
        [Tag(TagName = "MI426", TagAddress = "WRN_CSIWarn", TagDescription = "W526 External CSI System Warning")]
        public bool WRN_CSIWarn { get; set; }
        [Tag(TagName = "MI427", TagAddress = "WRN_CSIFault", TagDescription = "W527 External CSI System Fault")]
        public bool WRN_CSIFault { get; set; }
        [Tag(TagName = "MI428", TagAddress = "WRN_CSIWDDrop", TagDescription = "W528 External CSI Communications Watch Dog Drop")]
        public bool WRN_CSIWDDrop { get; set; }
        [Tag(TagName = "MI429", TagAddress = "WRN_CSINotRdy", TagDescription = "W529 External CSI Not Ready at Roast EOR")]
        public bool WRN_CSINotRdy { get; set; }
        [Tag(TagName = "MI430", TagAddress = "WRN_PSIOn", TagDescription = "W530 PSI Switch is on prior to a purge")]
        public bool WRN_PSIOn { get; set; }
        [Tag(TagName = "MI431", TagAddress = "WRN_PSIOff", TagDescription = "W531 PSI Switch did not turn on and remain on while ignited")]
        public bool WRN_PSIOff { get; set; }
        [Tag(TagName = "MI432", TagAddress = "WRN_CLRPdlFlt", TagDescription = "W532 Cooler Paddle motor faulted")]
        public bool WRN_CLRPdlFlt { get; set; }
        #endregion
        #region Faults
        /// <summary>
        /// The property name drops an underscore that the key keeps. UpdateValues matches
        /// "F0_FAULT_EXISTS", while GetValue needs "F0_FAULTEXISTS".
        /// </summary>
        [Tag(TagName = "MI284", TagAddress = "F0_FAULT_EXISTS", TagDescription = "ESTOP Fault HasA")]
        public bool F0_FAULTEXISTS { get; set; }
        [Tag(TagName = "MI318", TagAddress = "F1_FAULT_EXISTS", TagDescription = "F1 Level Fault HasA")]
        public bool F1_FAULTEXISTS { get; set; }
        [Tag(TagName = "MC44", TagAddress = "SCRstFaults", TagDescription = "Resets all current faults")]
        public bool SCRstFaults { get; set; }
        [Tag(TagName = "MI450", TagAddress = "PGOFault", TagDescription = "F550 Purge Gate go to open exceeded timer setpoint")]
        public bool PGOFault { get; set; }
        [Tag(TagName = "MI451", TagAddress = "PGCFault", TagDescription = "F551 Purge Gate go to close exceeded timer setpoint")]
        public bool PGCFault { get; set; }
        [Tag(TagName = "MI452", TagAddress = "FLT_UT_AIR", TagDescription = "F552 Utilities air supply - air is off")]
        public bool FLT_UT_AIR { get; set; }
        [Tag(TagName = "MI453", TagAddress = "FLT_CHAFF_HT", TagDescription = "F553 Chaff high temperature switch is on")]
        public bool FLT_CHAFF_HT { get; set; }
        [Tag(TagName = "MI454", TagAddress = "FLT_CAB_PSOFF", TagDescription = "F554 Combustion Air Pressure switch DSI - Off during operation")]
        public bool FLT_CAB_PSOFF { get; set; }
        [Tag(TagName = "MI455", TagAddress = "FLT_UT_WATER", TagDescription = "F555 Utilities water supply - water is off")]
        public bool FLT_UT_WATER { get; set; }
        [Tag(TagName = "MI456", TagAddress = "FLT_HIGH_GAS", TagDescription = "F556 High gas pressure switch is on")]
        public bool FLT_HIGH_GAS { get; set; }
        [Tag(TagName = "MI457", TagAddress = "FLT_CFSW_OFF", TagDescription = "F557 Circulation fan not running during operation")]
        public bool FLT_CFSW_OFF { get; set; }
        [Tag(TagName = "MI458", TagAddress = "FLT_DCH_OFF", TagDescription = "F558 Discharge gate switch is not showing closed")]
        public bool FLT_DCH_OFF { get; set; }
        [Tag(TagName = "MI459", TagAddress = "FLT_PRG_FLMON", TagDescription = "F559 Flame is on during purge sequence")]
        public bool FLT_PRG_FLMON { get; set; }
        [Tag(TagName = "MI460", TagAddress = "FLT_ESTOP", TagDescription = "F560 E-Stop Switch is on")]
        public bool FLT_ESTOP { get; set; }
        [Tag(TagName = "MI461", TagAddress = "FLT_PGC_ISON", TagDescription = "F561 Purge gate is showing closed when it should be open")]
        public bool FLT_PGC_ISON { get; set; }
        [Tag(TagName = "MI462", TagAddress = "FLT_PGO_ISON", TagDescription = "F562 Purge gate is showing open when it should be closed")]
        public bool FLT_PGO_ISON { get; set; }
        [Tag(TagName = "MI463", TagAddress = "FLT_DRUMDRV", TagDescription = "F563 Drum drive is faulted")]
        public bool FLT_DRUMDRV { get; set; }
        [Tag(TagName = "MI464", TagAddress = "FLT_BCUFLTED", TagDescription = "F564 BCU faulted during ignite sequence")]
        public bool FLT_BCUFLTED { get; set; }
        [Tag(TagName = "MI465", TagAddress = "FLT_BEANTC", TagDescription = "F565 Bean thermocouple is faulted")]
        public bool FLT_BEANTC { get; set; }
        [Tag(TagName = "MI466", TagAddress = "FLT_INLETTC", TagDescription = "F566 Inlet Air thermocouple is faulted")]
        public bool FLT_INLETTC { get; set; }
        [Tag(TagName = "MI467", TagAddress = "FLT_STACKTC", TagDescription = "F567 Stack thermocouple is faulted")]
        public bool FLT_STACKTC { get; set; }
        [Tag(TagName = "MI468", TagAddress = "FLT_RTNAIRTC", TagDescription = "F568 Return air thermocouple is faulted")]
        public bool FLT_RTNAIRTC { get; set; }
        [Tag(TagName = "MI469", TagAddress = "FLT_BCUCAB_ON", TagDescription = "F569 BCU combustion air blower when it should be off")]
        public bool FLT_BCUCAB_ON { get; set; }
        [Tag(TagName = "MI470", TagAddress = "FLT_BCUCAB_OFF", TagDescription = "F570 BCU combustion air blower is not on during operation")]
        public bool FLT_BCUCAB_OFF { get; set; }
        [Tag(TagName = "MI471", TagAddress = "FLT_BCUIG_OFF", TagDescription = "F571 BCU Ignite position is off during ignition")]
        public bool FLT_BCUIG_OFF { get; set; }
        [Tag(TagName = "MI472", TagAddress = "FLT_BCUCLD_ON", TagDescription = "F572 BCU close position is on when it should be off")]
        public bool FLT_BCUCLD_ON { get; set; }
        [Tag(TagName = "MI473", TagAddress = "FLT_BCUOPN_ON", TagDescription = "F573 BCU open postioin is on when it should be off")]
        public bool FLT_BCUOPN_ON { get; set; }
        [Tag(TagName = "MI474", TagAddress = "FLT_BEAN_HI", TagDescription = "F574 Bean temperature too high fault")]
        public bool FLT_BEAN_HI { get; set; }
        [Tag(TagName = "MI475", TagAddress = "FLT_INLET_HI", TagDescription = "F575 Inlet Air temperature too high fault")]
        public bool FLT_INLET_HI { get; set; }
        [Tag(TagName = "MI476", TagAddress = "FLT_STACKT_HI", TagDescription = "F576 Stack temperature is too high fault")]
        public bool FLT_STACKT_HI { get; set; }
        [Tag(TagName = "MI477", TagAddress = "FLT_RTNAIR_HI", TagDescription = "F577 Return air temperature is too high fault")]
        public bool FLT_RTNAIR_HI { get; set; }
        [Tag(TagName = "MI478", TagAddress = "FLT_STKCTRL_HI", TagDescription = "F578 Stack controller high limit has tripped")]
        public bool FLT_STKCTRL_HI { get; set; }
        #endregion
        #region Ignored
        /// <summary>
        /// The internal setter limits writes to this assembly. With no Tag, UpdateValues never
        /// fills it, but it sits in AllProperties and takes part in _EQUALS_.
        /// </summary>
        [Ignore]
        public string DeviceID { get; internal set; }
        /// <summary>
        /// Also compared in _EQUALS_, so two snapshots with identical readings but different
        /// timestamps are unequal.
        /// </summary>
        [Ignore]
        public DateTime Timestamp { get; internal set; }
        /// <summary>
        /// Dictionary does not override Equals, so _EQUALS_ compares this by reference. Two
        /// instances filled from separate dictionary objects are unequal even when the contents
        /// match.
        /// </summary>
        [Ignore]
        public Dictionary<string, object> RawData
        {
            get
            {
                return _rawData;
            }
            set
            {
                this._rawData = value;
            }
        }
        #endregion
        /// <summary>
        /// MemberwiseClone copies fields without running the constructor. The copy shares the
        /// AllProperties cache and the RawData dictionary with the original. Its value-type and
        /// string properties can be reassigned separately afterwards.
        /// </summary>
        public RRModbusCSV DeepCopy()
        {
            return (RRModbusCSV)this.MemberwiseClone();
        }
        /// <summary>
        /// Walks this instance's AllProperties and reads both sides through GetValue. It stops at
        /// the first difference, and a null other gives false.
        /// </summary>
        public bool _EQUALS_(RRModbusCSV other)
        {
            if(other == null)
            {
                return false;
            }
            foreach(var valuepair in AllProperties)
            {
                var valsource = GetValue(valuepair.Key);
                var valother = other.GetValue(valuepair.Key);
                // Both null counts as equal and moves on, so two empty CurProduct strings do not
                // make the instances differ.
                if(valsource != null || valother != null)
                {
                    // Equals on the boxed value compares by value for bool, ushort, double and the
                    // enum: 60.0 against 60.0 is equal, true against false is not. A null on only
                    // this side fails the first test, and a null on only the other side fails
                    // Equals.
                    if(valsource == null || !valsource.Equals(valother))
                    {
                        return false;
                    }
                }
            }
            // Reached only when every cached property matched, including DeviceID, Timestamp and
            // RawData.
            return true;
        }
        /// <summary>
        /// The negation of _EQUALS_, so a null other gives true.
        /// </summary>
        public bool _NOTEQUALS_(RRModbusCSV other)
        {
            return !_EQUALS_(other);
        }
    }
}
