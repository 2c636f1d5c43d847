/*
 * Presents the fields of an LSRRoasterConfig2_1 as typed, annotated properties that a
 * property-grid style view can list, group and edit. Every property forwards its getter and setter
 * straight to the wrapped config held in _lsrConfigFile2_1, so the wrapper stores no values of its
 * own and each write lands in that config at once. The ComponentModel attributes set each
 * property's label, group and whether it starts hidden or locked. The DataAnnotations Range and
 * DisplayFormat attributes carry limits and unit text that the setters never check.
 * MakeAllBrowsable, MakeAllEditable and MakeAllNotEditable later flip the Browsable and ReadOnly
 * flags of those attributes in place by reflection, looking each property up by its name string.
 */
using System;
using LSRBeijeriXCFLib;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Resources;


namespace roaster_core.FileFormats
{

    /// <summary>
    /// Typed view over one LSRRoasterConfig2_1, which the constructor also hands to ConfigWrapBase.
    /// Most numeric settings are unsigned 16-bit fixed-point values whose unit and scale sit in the
    /// Description text. For example, Deg Fx10 means tenths of a degree Fahrenheit, so a stored
    /// 4250 reads as 425.0 °F, and Hz X 100 means 6000 is 60.00 Hz.
    /// </summary>
    public class ConfigWrapper2_1 : ConfigWrapBase<LSRRoasterConfig2_1>
    {
        /// <summary>
        /// The wrapped config in its concrete type. Every property below reads and writes through
        /// this field, so it must be assigned before any property is used; the constructor does
        /// that and nothing else in the class reassigns it.
        /// </summary>
        LSRRoasterConfig2_1 _lsrConfigFile2_1;

        //Constructor
        public ConfigWrapper2_1(LSRRoasterConfig2_1 cw2wrap) : base(cw2wrap)
        {
            // The argument goes both to the base constructor and into this field. The properties
            // declared in this class use only the field.
            _lsrConfigFile2_1 = cw2wrap;
        }

        /// <summary>
        /// Get Configuration file Revision
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Configuration Revision"),
        Category("Info"),
        DisplayName("Configuration Revision")
        ]
        public string FileRev
        {
            // Getter only, and the name is absent from all three MakeAll lists. The revision
            // therefore stays listed and locked whichever of those methods has run.
            get { return _lsrConfigFile2_1.ObjectRev; }
        }

        /// <summary>
        /// Temperature Units Deg C or F
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("All temperatures shown will be in Deg C (Deg F if disabled)"),
        Category("Info"),
        DisplayName("Deg C Enabled")
        ]
        public bool DegCEnabled
        {
            // The bool flags from here on have setters but carry ReadOnly(true). A grid shows them
            // locked until MakeAllEditable clears that flag, while code can still assign them
            // directly at any time.
            get { return _lsrConfigFile2_1.DegCEnabled; }
            set { _lsrConfigFile2_1.DegCEnabled = value; }
        }

        /// <summary>
        /// Category strings group properties in a categorized grid, so BCUEnabled appears with
        /// PID_P, PID_I, PID_D and the other Burner entries regardless of where they sit in this
        /// class.
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("The roaster uses the BCU control code."),
        Category("Burner"),
        DisplayName("BCU Enabled")
        ]
        public bool BCUEnabled
        {
            // Reads the flag from the wrapped config on every access. A change made to that config
            // object by other code shows up here without any step in the wrapper.
            get { return _lsrConfigFile2_1.BCUEnabled; }
            set { _lsrConfigFile2_1.BCUEnabled = value; }
        }

        /// <summary>
        /// Shares the Air Cool category with ACTirValue, so the enable flag and its duration appear
        /// together when grouped.
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Auto Air Cool is enabled."),
        Category("Air Cool"),
        DisplayName("Auto Air Cool Enabled")
        ]
        public bool AACOn
        {
            get { return _lsrConfigFile2_1.AACOn; }
            set { _lsrConfigFile2_1.AACOn = value; }
        }

        /// <summary>
        /// Auto Email generated at the end of a roast.
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Auto Email generated at the end of a roast."),
        Category("Screen"),
        DisplayName("EoR Auto Email Enabled")
        ]
        public bool AutoEmail
        {
            // The setter writes to the wrapped config immediately. This class keeps no
            // pending-change buffer or undo, so an edit committed in a grid changes the config
            // object as soon as the value is set.
            get { return _lsrConfigFile2_1.AutoEmail; }
            set { _lsrConfigFile2_1.AutoEmail = value; }
        }

        /// <summary>
        /// Toggles if the buzzer turns on at End of Roast (EoR).
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Toggles if the buzzer turns on at End of Roast (EoR)."),
        Category("Roaster"),
        DisplayName("Buzzer at EoR Enabled")
        ]
        public bool BzrAtEOR
        {
            // Browsable(true) is already set here, so this flag is listed from the start and
            // MakeAllBrowsable changes nothing visible for it.
            get { return _lsrConfigFile2_1.BzrAtEOR; }
            set { _lsrConfigFile2_1.BzrAtEOR = value; }
        }

        /// <summary>
        /// Enables the Automatic Door system.
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Enables the Automatic Door system."),
        Category("Factory"),
        DisplayName("Auto Door Enabled")
        ]
        public bool AutoDoor
        {
            // Factory flags such as this one start visible, unlike most Factory numeric settings
            // further down, which are declared Browsable(false) until MakeAllBrowsable runs.
            get { return _lsrConfigFile2_1.AutoDoor; }
            set { _lsrConfigFile2_1.AutoDoor = value; }
        }

        /// <summary>
        /// Enables the Automatic Hopper System
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Enables the Automatic Hopper System"),
        Category("Factory"),
        DisplayName("Auto Hopper Enabled")
        ]
        public bool AutoHopper
        {
            // The flag only switches the feature in the config. Its matching turn-off time is
            // AHTimeSec, bounded to 10 to 300 seconds by its Range attribute.
            get { return _lsrConfigFile2_1.AutoHopper; }
            set { _lsrConfigFile2_1.AutoHopper = value; }
        }

        /// <summary>
        /// Enables the operation with a roaster's attached CSI system.
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Enables the operation with a roaster's attached CSI system."),
        Category("Factory"),
        DisplayName("CSI System Enabled")
        ]
        public bool CSIEnabled
        {
            // The trigger and duration settings for this system are CSIDB4EOR and CSIDuration.
            // Both start hidden and carry no Range, so only this flag is visible by default.
            get { return _lsrConfigFile2_1.CSIEnabled; }
            set { _lsrConfigFile2_1.CSIEnabled = value; }
        }

        /// <summary>
        /// Enables the operation with a roaster's attached destoner system.
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Enables the operation with a roaster's attached destoner system."),
        Category("Factory"),
        DisplayName("Destoner System Enabled")
        ]
        public bool DestonerEn
        {
            // The stay-on time for this system is DSStayONTm, which is filed under the Auto Gate
            // category rather than next to this flag.
            get { return _lsrConfigFile2_1.DestonerEn; }
            set { _lsrConfigFile2_1.DestonerEn = value; }
        }

        /// <summary>
        /// Enables the operation with a roaster's Auto Gate system.
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Enables the operation with a roaster's Auto Gate system."),
        Category("Factory"),
        DisplayName("Discharge Gate (Auto Gate) System Enabled")
        ]
        public bool DischargeEn
        {
            // AGStayOPNTm holds the stay-open time for this gate, in its own Auto Gate category.
            // This flag sits in Factory.
            get { return _lsrConfigFile2_1.DischargeEn; }
            set { _lsrConfigFile2_1.DischargeEn = value; }
        }

        /// <summary>
        /// Nothing in this class converts stored values when this flag changes. MaxBatchSz, for
        /// instance, keeps its Lbs x 10 scale whatever MassKg holds.
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("All mass units will be in kg (lbs if disabled)"),
        Category("Screen"),
        DisplayName("Mass in kg Enabled")
        ]
        public bool MassKg
        {
            get { return _lsrConfigFile2_1.MassKg; }
            set { _lsrConfigFile2_1.MassKg = value; }
        }

        /// <summary>
        /// When enabled, color change marker times are allowed to be tracked.
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("When enabled, color change marker times are allowed to be tracked."),
        Category("Screen"),
        DisplayName("Color Change Tracking Enabled")
        ]
        public bool ColorChgOk
        {
            // Like the other bool flags, the value passes through unchanged; setting it has no
            // effect on any other property here.
            get { return _lsrConfigFile2_1.ColorChgOk; }
            set { _lsrConfigFile2_1.ColorChgOk = value; }
        }

        /// <summary>
        /// When enabled, the roast's 1st crack marker times are allowed to be tracked.
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("When enabled, the roast's 1st crack marker times are allowed to be tracked."),
        Category("Screen"),
        DisplayName("First Crack Tracking Enabled")
        ]
        public bool s1stCrackOk
        {
            // The name, leading s included, must match the strings in the MakeAll lists exactly,
            // or the descriptor lookup in those methods finds no property.
            get { return _lsrConfigFile2_1.s1stCrackOk; }
            set { _lsrConfigFile2_1.s1stCrackOk = value; }
        }

        /// <summary>
        /// When enabled, the roast's 2nd crack marker times are allowed to be tracked.
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("When enabled, the roast's 2nd crack marker times are allowed to be tracked."),
        Category("Screen"),
        DisplayName("Second Crack Tracking Enabled")
        ]
        public bool s2ndCrackOk
        {
            // Same naming rule as s1stCrackOk: the MakeAll lists refer to it by the exact string
            // s2ndCrackOk.
            get { return _lsrConfigFile2_1.s2ndCrackOk; }
            set { _lsrConfigFile2_1.s2ndCrackOk = value; }
        }

        /// <summary>
        /// Toggles if the beans auto drop at End of Roast (EoR).
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Toggles if the beans auto drop at End of Roast (EoR)."),
        Category("Roaster"),
        DisplayName("Auto Drop Enabled")
        ]
        public bool AutoDropEn
        {
            // Last of the bool flags, and the last name in the first group of each MakeAll list.
            get { return _lsrConfigFile2_1.AutoDropEn; }
            set { _lsrConfigFile2_1.AutoDropEn = value; }
        }

        /// <summary>
        /// CAB Allowed user percentage (2000-10000) %x100 minimum.
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("CAB Allowed user percentage (2000-10000) %x100 minimum."),
        Range(2000, 10000, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        Category("Factory"),
        DisplayName("CAB Allowed percentage minimum.")
        ]
        public ushort CABUserPcntMn
        {
            // Percent times 100: 2000 is 20.00 % and 10000 is 100.00 %. The setter stores any
            // ushort; the Range bounds are only acted on when something runs DataAnnotations
            // validation against this object.
            get { return _lsrConfigFile2_1.CABUserPcntMn; }
            set { _lsrConfigFile2_1.CABUserPcntMn = value; }
        }

        /// <summary>
        /// CAB Allowed user percentage (2000-10000) %x100 maximum.
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("CAB Allowed user percentage (2000-10000) %x100 maximum."),
        Range(2000, 10000, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        Category("Factory"),
        DisplayName("CAB Allowed percentage maximum.")
        ]
        public ushort CABUserPcntMx
        {
            // Same scale and bounds as CABUserPcntMn. Nothing in this class requires the maximum
            // to be at or above the minimum; each value is limited only by its own Range.
            get { return _lsrConfigFile2_1.CABUserPcntMx; }
            set { _lsrConfigFile2_1.CABUserPcntMx = value; }
        }

        /// <summary>
        /// Purge Go to Open Gate Warning Threshold Setting (milliseconds).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        DisplayFormat(DataFormatString = "{0:d} milliseconds"),
        Description("Purge Go to Open Gate Warning Threshold Setting (milliseconds)."),
        Range(1000, 10000, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        Category("Factory"),
        DisplayName("Purge Gate G2O Gate Waring.")
        ]
        public ushort PG2OWarnThr
        {
            // Milliseconds, so the 1000 to 10000 bounds are 1 to 10 seconds. The DisplayFormat
            // string turns a value of 2500 into "2500 milliseconds", with the d specifier writing
            // plain decimal digits.
            get { return _lsrConfigFile2_1.PG2OWarnThr; }
            set { _lsrConfigFile2_1.PG2OWarnThr = value; }
        }

        /// <summary>
        /// Purge Go to Close Gate Warning Threshold Setting (milliseconds).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Range(1000, 10000, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        Description("Purge Go to Close Gate Warning Threshold Setting (milliseconds)."),
        DisplayFormat(DataFormatString = "{0:d} milliseconds"),
        Category("Factory"),
        DisplayName("Purge Gate G2C Gate Waring.")
        ]
        public ushort PG2CWarnThr
        {
            // Same bounds and unit as PG2OWarnThr. The attributes are listed in a different order
            // here, which changes nothing because attribute order carries no meaning.
            get { return _lsrConfigFile2_1.PG2CWarnThr; }
            set { _lsrConfigFile2_1.PG2CWarnThr = value; }
        }

        /// <summary>
        /// Charge Green Drop Timer (milliseconds)
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Charge Green Drop Timer (milliseconds)"),
        Range(5000, 40000, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} milliseconds"),
        Category("Roaster"),
        DisplayName("Charge Green Time")
        ]
        public ushort DrpGreenTmr
        {
            // 5000 to 40000 milliseconds is 5 to 40 seconds and fits below the ushort ceiling of
            // 65535. A stored 15000 means a 15 second drop.
            get { return _lsrConfigFile2_1.DrpGreenTmr; }
            set { _lsrConfigFile2_1.DrpGreenTmr = value; }
        }

        /// <summary>
        /// Post Roast / Door Open Timer (Seconds)
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Post Roast / Door Open Timer (Seconds)"),
        Range(30, 180, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} seconds"),
        Category("Roaster"),
        DisplayName("Post Roast Time")
        ]
        public ushort PstRoastTmr
        {
            // Seconds, not milliseconds like DrpGreenTmr above. The 30 to 180 bound spans half a
            // minute to three minutes.
            get { return _lsrConfigFile2_1.PstRoastTmr; }
            set { _lsrConfigFile2_1.PstRoastTmr = value; }
        }

        /// <summary>
        /// Post Roast Cooling Timer (minutes)
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Range(1, 10, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        Description("Post Roast Cooling Timer (minutes)"),
        DisplayFormat(DataFormatString = "{0:d} minutes"),
        Category("Roaster"),
        DisplayName("Post Roast Cooling Time")
        ]
        public ushort CoolTime
        {
            // Minutes, so within the Roaster group three neighbouring timers use milliseconds,
            // seconds and minutes. Each value must be read in its own unit; a 3 here is three
            // minutes.
            get { return _lsrConfigFile2_1.CoolTime; }
            set { _lsrConfigFile2_1.CoolTime = value; }
        }

        /// <summary>
        /// Chaff Quench On Time (Seconds)
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Chaff Quench On Time (Seconds)"),
        Range(1, 10, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} seconds"),
        Category("Roaster"),
        DisplayName("Chaff Quench Time")
        ]
        public ushort ChfQTmr
        {
            // Seconds, 1 to 10. A value of 0 is below the Range but is still stored if assigned
            // directly.
            get { return _lsrConfigFile2_1.ChfQTmr; }
            set { _lsrConfigFile2_1.ChfQTmr = value; }
        }

        /// <summary>
        /// CAB 100Pcnt Max Motor Counts Setpoint.
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Range(0, 4095, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        Description("CAB 100Pcnt Max Motor Counts Setpoint."),
        Category("Factory"),
        DisplayName("CAB 100% Max Motor Counts")
        ]
        public ushort CABMxCnts
        {
            // Motor counts bounded to 0 to 4095, the span of a 12-bit value (2 to the 12th, minus
            // 1). Any larger ushort falls outside the Range.
            get { return _lsrConfigFile2_1.CABMxCnts; }
            set { _lsrConfigFile2_1.CABMxCnts = value; }
        }

        /// <summary>
        /// CAB 20Pcnt Min Motor Counts Setpoint.
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Range(0, 4095, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        Description("CAB 20Pcnt Min Motor Counts Setpoint."),
        Category("Factory"),
        DisplayName("CAB 20% Min Motor Counts")
        ]
        public ushort CABMnCnts
        {
            // Same 0 to 4095 bound as CABMxCnts. No code here keeps this minimum below the
            // maximum.
            get { return _lsrConfigFile2_1.CABMnCnts; }
            set { _lsrConfigFile2_1.CABMnCnts = value; }
        }


        /// <summary>
        /// Circ 100% Max Motor Counts Setpoint.
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Range(0, 4095, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        Description("Circ 100% Max Motor Counts Setpoint."),
        Category("Factory"),
        DisplayName("CIRC 100% Max Motor Counts")
        ]
        public ushort CIRMxCnts
        {
            // CIRC counterpart of CABMxCnts, with the same 0 to 4095 count range.
            get { return _lsrConfigFile2_1.CIRMxCnts; }
            set { _lsrConfigFile2_1.CIRMxCnts = value; }
        }

        /// <summary>
        /// Circ 20% Min Motor Counts Setpoint.
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Range(0, 4095, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        Description("Circ 20% Min Motor Counts Setpoint."),
        Category("Factory"),
        DisplayName("CIRC 20% Min Motor Counts")
        ]
        public ushort CIRMnCnts
        {
            // CIRC counterpart of CABMnCnts; as with the CAB pair, minimum and maximum are bounded
            // independently.
            get { return _lsrConfigFile2_1.CIRMnCnts; }
            set { _lsrConfigFile2_1.CIRMnCnts = value; }
        }

        /// <summary>
        /// Thermal Standby Max Trigger Point (Deg Fx10).
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Range(1000, 5000, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        Description("Thermal Standby Max Trigger Point (Deg Fx10)."),
        DisplayFormat(DataFormatString = "{0:d} Deg Fx10"),
        Category("Roaster"),
        DisplayName("Thermal Standby Max Temperature")
        ]
        public ushort TSBMaxTmp
        {
            // Tenths of a degree: the 1000 to 5000 bound is 100.0 to 500.0 °F, so 4000 means 400.0
            // °F.
            get { return _lsrConfigFile2_1.TSBMaxTmp; }
            set { _lsrConfigFile2_1.TSBMaxTmp = value; }
        }

        /// <summary>
        /// Thermal Standby Min Trigger Point (Deg Fx10).
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Range(1000, 5000, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        Description("Thermal Standby Min Trigger Point (Deg Fx10)."),
        DisplayFormat(DataFormatString = "{0:d} Deg Fx10"),
        Category("Roaster"),
        DisplayName("Thermal Standby Min Temperature")
        ]
        public ushort TSBMinTmp
        {
            // Same scale and bound as TSBMaxTmp. Nothing here checks that the minimum lies below
            // the maximum.
            get { return _lsrConfigFile2_1.TSBMinTmp; }
            set { _lsrConfigFile2_1.TSBMinTmp = value; }
        }

        /// <summary>
        /// Auto Air Cool Time (Seconds).
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Auto Air Cool Time (Seconds)."),
        Category("Air Cool"),
        Range(5, 120, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} Seconds"),
        DisplayName("Auto Air Cool Time")
        ]
        public ushort ACTirValue
        {
            // Seconds, 5 to 120, so up to two minutes of air cooling. The DisplayFormat suffix
            // here is capitalised "Seconds".
            get { return _lsrConfigFile2_1.ACTirValue; }
            set { _lsrConfigFile2_1.ACTirValue = value; }
        }

        /// <summary>
        /// Auto Air degrees before EoR Temperature Trigger Setpoint  (Δ°Fx10).
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Auto Air degrees before EoR Temperature Trigger Setpoint  (Δ°Fx10)."),
        Category("Roaster"),
        DisplayName("Auto Air Cool Temperature"),
        Range(1, 35, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} Δ°Fx10")
        ]
        public ushort AACDeb4EOR
        {
            // A difference in tenths of a degree, so 1 to 35 spans 0.1 to 3.5 °F before the
            // end-of-roast temperature; a stored 20 triggers 2.0 °F early.
            get { return _lsrConfigFile2_1.AACDeb4EOR; }
            set { _lsrConfigFile2_1.AACDeb4EOR = value; }
        }

        /// <summary>
        /// Auto Hopper turn off time (Seconds).
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Auto Hopper turn off time (Seconds)."),
        Category("Roaster"),
        DisplayName("Auto Hopper Turn Off Time"),
        Range(10, 300, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} Seconds")
        ]
        public ushort AHTimeSec
        {
            // Seconds, 10 to 300, that is up to five minutes.
            get { return _lsrConfigFile2_1.AHTimeSec; }
            set { _lsrConfigFile2_1.AHTimeSec = value; }
        }

        /// <summary>
        /// Profile PID - Proportional Gain  x 100.
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Profile PID - Proportional Gain  x 100."),
        Category("Burner"),
        DisplayName("Profile Proportional Gain"),
        Range(0, 65535, ErrorMessage = "Value for {0} must be between {1} and {2}")
        ]
        public ushort PID_P
        {
            // Gain times 100, so 150 means a gain of 1.50. The Range of 0 to 65535 is the whole
            // ushort range, so validation can never reject a value here.
            get { return _lsrConfigFile2_1.PID_P; }
            set { _lsrConfigFile2_1.PID_P = value; }
        }

        /// <summary>
        /// Profile PID - Integral Gain Gain  x 100.
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Profile PID - Integral Gain Gain  x 100."),
        Category("Burner"),
        DisplayName("Profile Integral Gain"),
        Range(0, 65535, ErrorMessage = "Value for {0} must be between {1} and {2}")
        ]
        public ushort PID_I
        {
            // Same times-100 scale as PID_P: 25 means 0.25. Like the other gains, every ushort
            // passes its Range.
            get { return _lsrConfigFile2_1.PID_I; }
            set { _lsrConfigFile2_1.PID_I = value; }
        }

        /// <summary>
        /// Profile PID - Derivative Gain  x 100.
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Profile PID - Derivative Gain  x 100."),
        Category("Burner"),
        DisplayName("Profile Derivative Gain"),
        Range(0, 65535, ErrorMessage = "Value for {0} must be between {1} and {2}")
        ]
        public ushort PID_D
        {
            // Times 100 as well; 0 means no derivative term.
            get { return _lsrConfigFile2_1.PID_D; }
            set { _lsrConfigFile2_1.PID_D = value; }
        }

        /// <summary>
        /// Inlet Air Warning Temperature Threshold (Deg Fx10).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Inlet Air Warning Temperature Threshold (Deg Fx10)."),
        Category("Burner"),
        DisplayName("Inlet Warning Temperature"),
        Range(6500, 6900, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} °Fx10")
        ]
        public ushort HMIInletWarn
        {
            // Tenths of a degree: 6500 to 6900 is 650.0 to 690.0 °F. The fault threshold for the
            // same air, _InletHighFlt, sits in the Factory category with a wider 5000 to 7000
            // bound.
            get { return _lsrConfigFile2_1.HMIInletWarn; }
            set { _lsrConfigFile2_1.HMIInletWarn = value; }
        }

        /// <summary>
        /// Return Air Warning Temperature Threshold (Deg Fx10).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Return Air Warning Temperature Threshold (Deg Fx10)."),
        Category("Burner"),
        DisplayName("Return Warning Temperature"),
        Range(6300, 6450, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} °Fx10")
        ]
        public ushort HMIRetAWarn
        {
            // 6300 to 6450 is 630.0 to 645.0 °F, a narrow window. Its fault counterpart
            // _RetHighFlt allows 5000 to 6700.
            get { return _lsrConfigFile2_1.HMIRetAWarn; }
            set { _lsrConfigFile2_1.HMIRetAWarn = value; }
        }

        /// <summary>
        /// Bean Warning Temperature Threshold (Deg Fx10).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Bean Warning Temperature Threshold (Deg Fx10)."),
        Category("Burner"),
        DisplayName("Bean Warning Temperature"),
        Range(5000, 5200, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} °Fx10")
        ]
        public ushort HMIBeanWarn
        {
            // 5000 to 5200 is 500.0 to 520.0 °F. The bean fault threshold below allows 5000 to
            // 5300.
            get { return _lsrConfigFile2_1.HMIBeanWarn; }
            set { _lsrConfigFile2_1.HMIBeanWarn = value; }
        }

        /// <summary>
        /// Inlet Air Fault Temperature Threshold (Deg Fx10).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Inlet Air Fault Temperature Threshold (Deg Fx10)."),
        Category("Factory"),
        DisplayName("Inlet Air Fault Temperature"),
        Range(5000, 7000, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} °Fx10")
        ]
        public ushort _InletHighFlt
        {
            // 5000 to 7000 is 500.0 to 700.0 °F. The warning and fault bounds are separate
            // attributes, and no code ties one to the other.
            get { return _lsrConfigFile2_1._InletHighFlt; }
            set { _lsrConfigFile2_1._InletHighFlt = value; }
        }

        /// <summary>
        /// Return Air Fault Temperature Threshold (Deg Fx10).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Return Air Fault Temperature Threshold (Deg Fx10)."),
        Category("Factory"),
        DisplayName("Return Air Fault Temperature"),
        Range(5000, 6700, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} °Fx10")
        ]
        public ushort _RetHighFlt
        {
            // 5000 to 6700 is 500.0 to 670.0 °F.
            get { return _lsrConfigFile2_1._RetHighFlt; }
            set { _lsrConfigFile2_1._RetHighFlt = value; }
        }

        /// <summary>
        /// Bean Fault Temperature Threshold (Deg Fx10).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Bean Fault Temperature Threshold (Deg Fx10)."),
        Category("Factory"),
        DisplayName("Bean Fault Temperature"),
        Range(5000, 5300, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} °Fx10")
        ]
        public ushort _beanHiFlt
        {
            // 5000 to 5300 is 500.0 to 530.0 °F. The lower-case b in the name must match the
            // MakeAll strings exactly.
            get { return _lsrConfigFile2_1._beanHiFlt; }
            set { _lsrConfigFile2_1._beanHiFlt = value; }
        }

        /// <summary>
        /// Ignite CAB Speed (Counts).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Ignite CAB Speed (Counts)."),
        Category("Factory"),
        DisplayName("CAB Ignite Speed"),
        Range(0, 4095, ErrorMessage = "Value for {0} must be between {1} and {2}")
        ]
        public ushort _IgntCABSpeed
        {
            // Counts on the same 0 to 4095 scale as CABMxCnts and CABMnCnts. No DisplayFormat is
            // set, so only the bare number is shown.
            get { return _lsrConfigFile2_1._IgntCABSpeed; }
            set { _lsrConfigFile2_1._IgntCABSpeed = value; }
        }

        /// <summary>
        /// Ignite CIRC Speed (Counts).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Ignite CIRC Speed (Counts)."),
        Category("Operational"),
        Range(0, 4095, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayName("CIRC Ignite Speed")
        ]
        public ushort _IgntCIRCSpeed
        {
            // Filed under Operational, while the CAB ignite speed above sits in Factory, so the
            // two ignite speeds appear in different groups.
            get { return _lsrConfigFile2_1._IgntCIRCSpeed; }
            set { _lsrConfigFile2_1._IgntCIRCSpeed = value; }
        }

        /// <summary>
        /// Stack Air Fault Threshold (Deg Fx10).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Stack Air Fault Threshold (Deg Fx10)."),
        Category("Factory"),
        DisplayName("Stack Fault Temperature"),
        Range(15000, 17500, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} °Fx10")
        ]
        public ushort _stkHighFlt
        {
            // Tenths of a degree: 15000 to 17500 is 1500.0 to 1750.0 °F, still below the ushort
            // limit of 65535.
            get { return _lsrConfigFile2_1._stkHighFlt; }
            set { _lsrConfigFile2_1._stkHighFlt = value; }
        }

        /// <summary>
        /// Stack Air Waring Threshold (Deg Fx10).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Stack Air Waring Threshold (Deg Fx10)."),
        Category("Roaster"),
        DisplayName("Stack Fault Temperature"),
        Range(15500, 16500, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} °Fx10")
        ]
        public ushort HMIStkWarn
        {
            // 15500 to 16500 is 1550.0 to 1650.0 °F. That band lies inside the fault bound of
            // _stkHighFlt, but each is checked only against its own Range.
            get { return _lsrConfigFile2_1.HMIStkWarn; }
            set { _lsrConfigFile2_1.HMIStkWarn = value; }
        }

        /// <summary>
        /// Auto Thermal Standby Shut Off Count.
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Auto Thermal Standby Shut Off Count."),
        Category("Burner"),
        Range(0, 20, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayName("Thermal Standby Count")
        ]
        public ushort ShutOffCnt
        {
            // A plain count with no unit, 0 to 20, so no DisplayFormat is attached.
            get { return _lsrConfigFile2_1.ShutOffCnt; }
            set { _lsrConfigFile2_1.ShutOffCnt = value; }
        }

        /// <summary>
        /// Cooling Fan auto trigger deg before EOR (Δ°Fx10).
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Cooling Fan auto trigger deg before EOR (Δ°Fx10)."),
        Category("Roaster"),
        DisplayName("Cooling Fan Pre EoR Temperature"),
        Range(0, 50, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} Δ°Fx10")
        ]
        public ushort CooFanTrig
        {
            // Tenths of a degree difference: 0 to 50 is 0.0 to 5.0 °F before end of roast, so 0
            // triggers right at that temperature.
            get { return _lsrConfigFile2_1.CooFanTrig; }
            set { _lsrConfigFile2_1.CooFanTrig = value; }
        }

        /// <summary>
        /// Batch Correction IBS Setting at 20% (Percent).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Batch Correction IBS Setting at 20% (Percent)."),
        Category("Roaster"),
        DisplayName("IBS Correction @ 20%"),
        Range(0, 100, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} %")
        ]
        public ushort BCIBS20
        {
            // Whole percent, 0 to 100, unlike the CAB percentages, which are stored times 100. The
            // five BCIBS values form points at 20, 40, 60, 80 and 100 % that are stored
            // separately; nothing here interpolates between them.
            get { return _lsrConfigFile2_1.BCIBS20; }
            set { _lsrConfigFile2_1.BCIBS20 = value; }
        }

        /// <summary>
        /// Batch Correction IBS Setting at 40% (Percent).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Batch Correction IBS Setting at 40% (Percent)."),
        Category("Roaster"),
        DisplayName("IBS Correction @ 40%"),
        Range(0, 100, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} %")
        ]
        public ushort BCIBS40
        {
            // Second of the five IBS points; same 0 to 100 whole-percent bound.
            get { return _lsrConfigFile2_1.BCIBS40; }
            set { _lsrConfigFile2_1.BCIBS40 = value; }
        }

        /// <summary>
        /// Batch Correction IBS Setting at 60% (Percent).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Batch Correction IBS Setting at 60% (Percent)."),
        Category("Roaster"),
        DisplayName("IBS Correction @ 60%"),
        Range(0, 100, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} %")
        ]
        public ushort BCIBS60
        {
            // Third IBS point; it is set independently of its neighbours.
            get { return _lsrConfigFile2_1.BCIBS60; }
            set { _lsrConfigFile2_1.BCIBS60 = value; }
        }

        /// <summary>
        /// Batch Correction IBS Setting at 80% (Percent).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Batch Correction IBS Setting at 80% (Percent)."),
        Category("Roaster"),
        DisplayName("IBS Correction @ 80%"),
        Range(0, 100, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} %")
        ]
        public ushort BCIBS80
        {
            // Fourth IBS point, with the same bound and display suffix.
            get { return _lsrConfigFile2_1.BCIBS80; }
            set { _lsrConfigFile2_1.BCIBS80 = value; }
        }
        
        /// <summary>
        /// Batch Correction IBS Setting at 100% (Percent).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Batch Correction IBS Setting at 100% (Percent)."),
        Category("Roaster"),
        DisplayName("IBS Correction @ 100%"),
        Range(0, 100, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} %")
        ]
        public ushort BCIBS100
        {
            // Last IBS point; 100 here means 100 %, not 1.00 %.
            get { return _lsrConfigFile2_1.BCIBS100; }
            set { _lsrConfigFile2_1.BCIBS100 = value; }
        }

        /// <summary>
        /// Batch Correction Charge Temperature at 20% (Deg Fx10).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Batch Correction Charge Temperature at 20% (Deg Fx10)."),
        Category("Roaster"),
        DisplayName("Batch Charge Temp Correction @ 20%"),
        Range(1000, 5200, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} Δ°Fx10")
        ]
        public ushort BCCT20
        {
            // 1000 to 5200 in tenths of a degree is 100.0 to 520.0. The BCCT values are the
            // charge-temperature counterparts of the BCIBS points at the same five batch
            // percentages.
            get { return _lsrConfigFile2_1.BCCT20; }
            set { _lsrConfigFile2_1.BCCT20 = value; }
        }

        /// <summary>
        /// Batch Correction Charge Temperature at 40% (Deg Fx10).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Batch Correction Charge Temperature at 40% (Deg Fx10)."),
        Category("Roaster"),
        DisplayName("Batch Charge Temp Correction @ 40%"),
        Range(1000, 5200, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} Δ°Fx10")
        ]
        public ushort BCCT40
        {
            // Second charge-temperature point, with the same bound and scale as BCCT20.
            get { return _lsrConfigFile2_1.BCCT40; }
            set { _lsrConfigFile2_1.BCCT40 = value; }
        }

        /// <summary>
        /// Batch Correction Charge Temperature at 60% (Deg Fx10).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Batch Correction Charge Temperature at 60% (Deg Fx10)."),
        Category("Roaster"),
        DisplayName("Batch Charge Temp Correction @ 60%"),
        Range(1000, 5200, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} Δ°Fx10")
        ]
        public ushort BCCT60
        {
            // Third point; each of the five is stored and bounded on its own.
            get { return _lsrConfigFile2_1.BCCT60; }
            set { _lsrConfigFile2_1.BCCT60 = value; }
        }

        /// <summary>
        /// Batch Correction Charge Temperature at 80% (Deg Fx10).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Batch Correction Charge Temperature at 80% (Deg Fx10)."),
        Category("Roaster"),
        DisplayName("Batch Charge Temp Correction @ 80%"),
        Range(1000, 5200, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} Δ°Fx10")
        ]
        public ushort BCCT80
        {
            // Fourth point, same 1000 to 5200 bound.
            get { return _lsrConfigFile2_1.BCCT80; }
            set { _lsrConfigFile2_1.BCCT80 = value; }
        }

        /// <summary>
        /// Batch Correction Charge Temperature at 100% (Deg Fx10).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Batch Correction Charge Temperature at 100% (Deg Fx10)."),
        Category("Roaster"),
        DisplayName("Batch Charge Temp Correction @ 100%"),
        Range(1000, 5200, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} Δ°Fx10")
        ]
        public ushort BCCT100
        {
            // Last charge-temperature point, for the 100 % batch.
            get { return _lsrConfigFile2_1.BCCT100; }
            set { _lsrConfigFile2_1.BCCT100 = value; }
        }

        /// <summary>
        /// Roaster Maximum Batch Size (Lbs x 10).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Roaster Maximum Batch Size (Lbs x 10)."),
        Category("Roaster"),
        DisplayName("Max Batch Size"),
        Range(30, 1600, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} lbs x 10")
        ]
        public ushort MaxBatchSz
        {
            // Pounds times 10: 30 to 1600 is 3.0 to 160.0 lbs, so 700 means a 70.0 lb batch. The
            // scale stays in pounds whatever MassKg holds.
            get { return _lsrConfigFile2_1.MaxBatchSz; }
            set { _lsrConfigFile2_1.MaxBatchSz = value; }
        }

        /// <summary>
        /// Time the Auto Gate will remain open (Seconds).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Time the Auto Gate will remain open (Seconds)."),
        Category("Auto Gate"),
        DisplayName("Auto Gate Stay Open Time"),
        Range(30, 600, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} seconds")
        ]
        public ushort AGStayOPNTm
        {
            // Seconds, 30 to 600, half a minute to ten minutes.
            get { return _lsrConfigFile2_1.AGStayOPNTm; }
            set { _lsrConfigFile2_1.AGStayOPNTm = value; }
        }

        /// <summary>
        /// Time the Destoner will remain on (Seconds).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Time the Destoner will remain on (Seconds)."),
        Category("Auto Gate"),
        DisplayName("Destoner Stay On Time"),
        Range(30, 600, ErrorMessage = "Value for {0} must be between {1} and {2}"),
        DisplayFormat(DataFormatString = "{0:d} seconds")
        ]
        public ushort DSStayONTm
        {
            // Same 30 to 600 second bound as AGStayOPNTm, and filed in the same Auto Gate
            // category.
            get { return _lsrConfigFile2_1.DSStayONTm; }
            set { _lsrConfigFile2_1.DSStayONTm = value; }
        }

        /// <summary>
        /// CSI System Start Trigger Temperature before EOR (Delta Deg Fx10).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("CSI System Start Trigger Temperature before EOR (Delta Deg Fx10)."),
        Category("System"),
        DisplayName("Destoner Pre EoR Temperature Trigger")
        ]
        public ushort CSIDB4EOR
        {
            // No Range attribute, so validation accepts every ushort, 0 to 65535. As a
            // tenths-of-a-degree difference, 100 would mean 10.0 °F before end of roast.
            get { return _lsrConfigFile2_1.CSIDB4EOR; }
            set { _lsrConfigFile2_1.CSIDB4EOR = value; }
        }

        /// <summary>
        /// CSI System Incineration Duration (Seconds).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("CSI System Incineration Duration (Seconds)."),
        Category("System"),
        DisplayName("CSI System Incineration Time ")
        ]
        public ushort CSIDuration
        {
            // Seconds with no Range or DisplayFormat, so any ushort is accepted and shown as a
            // bare number.
            get { return _lsrConfigFile2_1.CSIDuration; }
            set { _lsrConfigFile2_1.CSIDuration = value; }
        }

        /// <summary>
        /// Cooling Target Threshold (Delta Def Fx10).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Cooling Target Threshold (Delta Def Fx10)."),
        Category("System"),
        DisplayName("Cooling Target Threshold ")
        ]
        public ushort CoolTrgSP
        {
            // A tenths-of-a-degree value with no Range, so any ushort is accepted.
            get { return _lsrConfigFile2_1.CoolTrgSP; }
            set { _lsrConfigFile2_1.CoolTrgSP = value; }
        }

        /// <summary>
        /// Air Cool Maximum Threshold (Def Fx10).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Air Cool Maximum Threshold (Def Fx10)."),
        Category("System"),
        DisplayName("Air Cool Maximum Threshold")
        ]
        public ushort ACMaxTemp
        {
            // Tenths of a degree with no Range: 3000 would read as 300.0.
            get { return _lsrConfigFile2_1.ACMaxTemp; }
            set { _lsrConfigFile2_1.ACMaxTemp = value; }
        }

        /// <summary>
        /// Air Cool CIRC Maximum Value (Counts).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Air Cool CIRC Maximum Value (Counts)."),
        Category("System"),
        DisplayName("Air Cool CIRC Maximum")
        ]
        public ushort ACCIRCMax
        {
            // Counts with no Range here, unlike the 0 to 4095 bound on the other CIRC counts; a
            // value above 4095 passes validation.
            get { return _lsrConfigFile2_1.ACCIRCMax; }
            set { _lsrConfigFile2_1.ACCIRCMax = value; }
        }

        /// <summary>
        /// Air Cool CAB Maximum Value (Counts).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Air Cool CAB Maximum Value (Counts)."),
        Category("System"),
        DisplayName("Air Cool CAB Maximum")
        ]
        public ushort ACCABMax
        {
            // CAB counterpart of ACCIRCMax, also without a Range.
            get { return _lsrConfigFile2_1.ACCABMax; }
            set { _lsrConfigFile2_1.ACCABMax = value; }
        }

        /// <summary>
        /// Roaster Model ID number (0=LR, 1=S7, 2=S15, 3=S35, 4=S70).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Roaster Model ID number (0=LR, 1=S7, 2=S15, 3=S35, 4=S70)."),
        Category("System"),
        DisplayName("Roaster Model")
        ]
        public ushort _RoasterMod
        {
            // The model codes exist only in the Description text. The ushort accepts any number,
            // and nothing here maps a code to a model name or rejects an unknown one.
            get { return _lsrConfigFile2_1._RoasterMod; }
            set { _lsrConfigFile2_1._RoasterMod = value; }
        }

        /// <summary>
        /// Drum Speed Setting in Hz X 100 (60 Hz = 6000).
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Drum Speed Setting in Hz X 100 (60 Hz = 6000)."),
        Category("Operational"),
        DisplayName("Drum Speed")
        ]
        public ushort DrumSpeed
        {
            // Hz times 100: 6000 is 60.00 Hz and 4500 is 45.00 Hz. Browsable from the start,
            // unlike most System settings around it.
            get { return _lsrConfigFile2_1.DrumSpeed; }
            set { _lsrConfigFile2_1.DrumSpeed = value; }
        }

        /// <summary>
        /// Roaster IO Scheme (0=H2, 1=BRX).
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Roaster IO Scheme (0=H2, 1=BRX)."),
        Category("System"),
        DisplayName("Roaster IO Scheme")
        ]
        public ushort _IOScheme
        {
            // Only 0 and 1 are named in the Description, but with no Range any ushort is stored.
            get { return _lsrConfigFile2_1._IOScheme; }
            set { _lsrConfigFile2_1._IOScheme = value; }
        }

        /// <summary>
        /// Cooler Fan Speed (60 Hz = 6000).
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("Cooler Fan Speed (60 Hz = 6000)."),
        Category("Operational"),
        DisplayName("Cooler Fan Speed")
        ]
        public ushort CoolSpeed
        {
            // Same Hz times 100 scale as DrumSpeed, so 3000 is 30.00 Hz.
            get { return _lsrConfigFile2_1.CoolSpeed; }
            set { _lsrConfigFile2_1.CoolSpeed = value; }
        }

        /// <summary>
        /// MPA burner mode enabled.
        /// </summary>
        [
        Browsable(true),
        ReadOnly(true),
        Description("MPA burner mode enabled."),
        Category("System"),
        DisplayName("MPA Enabled")
        ]
        public bool _MPAEnabled
        {
            // A bool that is Browsable(true) from the start. The leading underscore is part of the
            // name used by the MakeAll lists.
            get { return _lsrConfigFile2_1._MPAEnabled; }
            set { _lsrConfigFile2_1._MPAEnabled = value; }
        }

        /// <summary>
        /// Process Quench Enabled.
        /// </summary>
        [
        Browsable(false),
        ReadOnly(true),
        Description("Process Quench Enabled."),
        Category("System"),
        DisplayName("Process Quench Enabled")
        ]
        public bool _PrcsQuenchEn
        {
            // Starts hidden. It is the last name in each MakeAll list.
            get { return _lsrConfigFile2_1._PrcsQuenchEn; }
            set { _lsrConfigFile2_1._PrcsQuenchEn = value; }
        }

        /// <summary>
        /// Makes all fields browsable.
        /// </summary>
        public void MakeAllBrowsable ()
        {
           // Sets Browsable to true on every property declared in this class except FileRev, so
           // those declared Browsable(false) start showing; those already true are unaffected. The
           // names follow the property order above. A new property must be added here by its exact
           // name, or it keeps its declared Browsable value.
           MakeBrowsable("DegCEnabled");
           MakeBrowsable("BCUEnabled");
           MakeBrowsable("AACOn");
           MakeBrowsable("AutoEmail");
           MakeBrowsable("BzrAtEOR");
           MakeBrowsable("AutoDoor");
           MakeBrowsable("AutoHopper");
           MakeBrowsable("CSIEnabled");
           MakeBrowsable("DestonerEn");
           MakeBrowsable("DischargeEn");
           MakeBrowsable("MassKg");
           MakeBrowsable("ColorChgOk");
           MakeBrowsable("s1stCrackOk");
           MakeBrowsable("s2ndCrackOk");
           MakeBrowsable("AutoDropEn");

           // The two CAB user percentage limits are the first hidden properties revealed.
           MakeBrowsable("CABUserPcntMn");
           MakeBrowsable("CABUserPcntMx");

           MakeBrowsable("PG2OWarnThr");
           MakeBrowsable("PG2CWarnThr");
           MakeBrowsable("DrpGreenTmr");
           MakeBrowsable("PstRoastTmr");
           MakeBrowsable("CoolTime");
           MakeBrowsable("ChfQTmr");
           MakeBrowsable("CABMxCnts");
           MakeBrowsable("CABMnCnts");
           MakeBrowsable("CIRMxCnts");
           MakeBrowsable("CIRMnCnts");
           MakeBrowsable("TSBMaxTmp");
           MakeBrowsable("TSBMinTmp");
           MakeBrowsable("ACTirValue");
           MakeBrowsable("AACDeb4EOR");
           MakeBrowsable("AHTimeSec");

           // The Burner PID gains and the temperature thresholds follow; most of them start
           // hidden.
           MakeBrowsable("PID_P");
           MakeBrowsable("PID_I");
           MakeBrowsable("PID_D");
           MakeBrowsable("HMIInletWarn");
           MakeBrowsable("HMIRetAWarn");
           MakeBrowsable("HMIBeanWarn");
           MakeBrowsable("_InletHighFlt");
           MakeBrowsable("_RetHighFlt");
           MakeBrowsable("_beanHiFlt");
           MakeBrowsable("_IgntCABSpeed");
           MakeBrowsable("_IgntCIRCSpeed");
           MakeBrowsable("_stkHighFlt");
           MakeBrowsable("HMIStkWarn");
           MakeBrowsable("ShutOffCnt");
           MakeBrowsable("CooFanTrig");

           // The batch-correction points, batch size, gate, destoner, CSI and cooling settings.
           MakeBrowsable("BCIBS20");
           MakeBrowsable("BCIBS40");
           MakeBrowsable("BCIBS60");
           MakeBrowsable("BCIBS80");
           MakeBrowsable("BCIBS100");
           MakeBrowsable("BCCT20");
           MakeBrowsable("BCCT40");
           MakeBrowsable("BCCT60");
           MakeBrowsable("BCCT80");
           MakeBrowsable("BCCT100");
           MakeBrowsable("MaxBatchSz");
           MakeBrowsable("AGStayOPNTm");
           MakeBrowsable("DSStayONTm");
           MakeBrowsable("CSIDB4EOR");
           MakeBrowsable("CSIDuration");
           MakeBrowsable("CoolTrgSP");

           // The remaining System and Operational settings, ending with the two bool flags that
           // have leading underscores.
           MakeBrowsable("ACMaxTemp");
           MakeBrowsable("ACCIRCMax");
           MakeBrowsable("ACCABMax");
           MakeBrowsable("_RoasterMod");
           MakeBrowsable("DrumSpeed");
           MakeBrowsable("_IOScheme");
           MakeBrowsable("CoolSpeed");
           MakeBrowsable("_MPAEnabled");
           MakeBrowsable("_PrcsQuenchEn");    
        }

        /// <summary>
        /// Makes all fields editable.
        /// </summary>
        public void MakeAllEditable()
        {
            // Sets ReadOnly to false on the same names, in the same order, as MakeAllBrowsable. It
            // leaves Browsable alone, so a property still hidden becomes editable but does not
            // appear until MakeAllBrowsable runs. FileRev is not listed and has no setter in any
            // case.
            MakeEditable("DegCEnabled");
            MakeEditable("BCUEnabled");
            MakeEditable("AACOn");
            MakeEditable("AutoEmail");
            MakeEditable("BzrAtEOR");
            MakeEditable("AutoDoor");
            MakeEditable("AutoHopper");
            MakeEditable("CSIEnabled");
            MakeEditable("DestonerEn");
            MakeEditable("DischargeEn");
            MakeEditable("MassKg");
            MakeEditable("ColorChgOk");
            MakeEditable("s1stCrackOk");
            MakeEditable("s2ndCrackOk");
            MakeEditable("AutoDropEn");

            MakeEditable("CABUserPcntMn");
            MakeEditable("CABUserPcntMx");

            MakeEditable("PG2OWarnThr");
            MakeEditable("PG2CWarnThr");
            MakeEditable("DrpGreenTmr");
            MakeEditable("PstRoastTmr");
            MakeEditable("CoolTime");
            MakeEditable("ChfQTmr");
            MakeEditable("CABMxCnts");
            MakeEditable("CABMnCnts");
            MakeEditable("CIRMxCnts");
            MakeEditable("CIRMnCnts");
            MakeEditable("TSBMaxTmp");
            MakeEditable("TSBMinTmp");
            MakeEditable("ACTirValue");
            MakeEditable("AACDeb4EOR");
            MakeEditable("AHTimeSec");

            MakeEditable("PID_P");
            MakeEditable("PID_I");
            MakeEditable("PID_D");
            MakeEditable("HMIInletWarn");
            MakeEditable("HMIRetAWarn");
            MakeEditable("HMIBeanWarn");
            MakeEditable("_InletHighFlt");
            MakeEditable("_RetHighFlt");
            MakeEditable("_beanHiFlt");
            MakeEditable("_IgntCABSpeed");
            MakeEditable("_IgntCIRCSpeed");
            MakeEditable("_stkHighFlt");
            MakeEditable("HMIStkWarn");
            MakeEditable("ShutOffCnt");
            MakeEditable("CooFanTrig");

            MakeEditable("BCIBS20");
            MakeEditable("BCIBS40");
            MakeEditable("BCIBS60");
            MakeEditable("BCIBS80");
            MakeEditable("BCIBS100");
            MakeEditable("BCCT20");
            MakeEditable("BCCT40");
            MakeEditable("BCCT60");
            MakeEditable("BCCT80");
            MakeEditable("BCCT100");
            MakeEditable("MaxBatchSz");
            MakeEditable("AGStayOPNTm");
            MakeEditable("DSStayONTm");
            MakeEditable("CSIDB4EOR");
            MakeEditable("CSIDuration");
            MakeEditable("CoolTrgSP");

            MakeEditable("ACMaxTemp");
            MakeEditable("ACCIRCMax");
            MakeEditable("ACCABMax");
            MakeEditable("_RoasterMod");
            MakeEditable("DrumSpeed");
            MakeEditable("_IOScheme");
            MakeEditable("CoolSpeed");
            MakeEditable("_MPAEnabled");
            MakeEditable("_PrcsQuenchEn");
        }

        /// <summary>
        /// Makes all fields non-editable.
        /// </summary>
        public void MakeAllNotEditable()
        {
            // Sets ReadOnly back to true for the same list, undoing MakeAllEditable. Every listed
            // property is declared ReadOnly(true), so calling this before MakeAllEditable changes
            // nothing visible. Browsable is left as it is.
            MakeNotEditable("DegCEnabled");
            MakeNotEditable("BCUEnabled");
            MakeNotEditable("AACOn");
            MakeNotEditable("AutoEmail");
            MakeNotEditable("BzrAtEOR");
            MakeNotEditable("AutoDoor");
            MakeNotEditable("AutoHopper");
            MakeNotEditable("CSIEnabled");
            MakeNotEditable("DestonerEn");
            MakeNotEditable("DischargeEn");
            MakeNotEditable("MassKg");
            MakeNotEditable("ColorChgOk");
            MakeNotEditable("s1stCrackOk");
            MakeNotEditable("s2ndCrackOk");
            MakeNotEditable("AutoDropEn");

            MakeNotEditable("CABUserPcntMn");
            MakeNotEditable("CABUserPcntMx");

            MakeNotEditable("PG2OWarnThr");
            MakeNotEditable("PG2CWarnThr");
            MakeNotEditable("DrpGreenTmr");
            MakeNotEditable("PstRoastTmr");
            MakeNotEditable("CoolTime");
            MakeNotEditable("ChfQTmr");
            MakeNotEditable("CABMxCnts");
            MakeNotEditable("CABMnCnts");
            MakeNotEditable("CIRMxCnts");
            MakeNotEditable("CIRMnCnts");
            MakeNotEditable("TSBMaxTmp");
            MakeNotEditable("TSBMinTmp");
            MakeNotEditable("ACTirValue");
            MakeNotEditable("AACDeb4EOR");
            MakeNotEditable("AHTimeSec");

            MakeNotEditable("PID_P");
            MakeNotEditable("PID_I");
            MakeNotEditable("PID_D");
            MakeNotEditable("HMIInletWarn");
            MakeNotEditable("HMIRetAWarn");
            MakeNotEditable("HMIBeanWarn");
            MakeNotEditable("_InletHighFlt");
            MakeNotEditable("_RetHighFlt");
            MakeNotEditable("_beanHiFlt");
            MakeNotEditable("_IgntCABSpeed");
            MakeNotEditable("_IgntCIRCSpeed");
            MakeNotEditable("_stkHighFlt");
            MakeNotEditable("HMIStkWarn");
            MakeNotEditable("ShutOffCnt");
            MakeNotEditable("CooFanTrig");

            MakeNotEditable("BCIBS20");
            MakeNotEditable("BCIBS40");
            MakeNotEditable("BCIBS60");
            MakeNotEditable("BCIBS80");
            MakeNotEditable("BCIBS100");
            MakeNotEditable("BCCT20");
            MakeNotEditable("BCCT40");
            MakeNotEditable("BCCT60");
            MakeNotEditable("BCCT80");
            MakeNotEditable("BCCT100");
            MakeNotEditable("MaxBatchSz");
            MakeNotEditable("AGStayOPNTm");
            MakeNotEditable("DSStayONTm");
            MakeNotEditable("CSIDB4EOR");
            MakeNotEditable("CSIDuration");
            MakeNotEditable("CoolTrgSP");

            MakeNotEditable("ACMaxTemp");
            MakeNotEditable("ACCIRCMax");
            MakeNotEditable("ACCABMax");
            MakeNotEditable("_RoasterMod");
            MakeNotEditable("DrumSpeed");
            MakeNotEditable("_IOScheme");
            MakeNotEditable("CoolSpeed");
            MakeNotEditable("_MPAEnabled");
            MakeNotEditable("_PrcsQuenchEn");
        }
        /// <summary>
        /// Reveals one property, named by the string FieldName, by writing true into its Browsable
        /// attribute. It only ever writes true; nothing in this class sets the flag back to false.
        /// </summary>
        private void MakeBrowsable(string FieldName)
        {
            // The lookup goes through the type's descriptors rather than this instance, so the
            // attribute object changed here is the one later descriptor queries for
            // ConfigWrapper2_1 report, not one tied to this wrapper. If the name matches no
            // property, the indexer yields null and the Attributes access throws
            // NullReferenceException.
            BrowsableAttribute attribute = (BrowsableAttribute)TypeDescriptor.GetProperties(typeof(ConfigWrapper2_1))[FieldName].Attributes[typeof(BrowsableAttribute)];
            // Reaches the backing field of BrowsableAttribute.Browsable by reflection because the
            // attribute exposes no setter.
            FieldInfo fieldToChange = attribute.GetType().GetField("<Browsable>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
            // Writes the flag directly into the attribute object. If GetField found no field by
            // that exact name, it returned null and this call throws NullReferenceException.
            fieldToChange.SetValue(attribute, true);
        }
        /// <summary>
        /// Unlocks one property, named by FieldName, by writing false into the field behind its
        /// ReadOnly attribute. This mirrors MakeBrowsable in lookup and in failure on an unknown
        /// name.
        /// </summary>
        private void MakeEditable(string FieldName)
        {
            // Same type-level descriptor lookup as in MakeBrowsable, so the change is not scoped
            // to this wrapper instance.
            ReadOnlyAttribute attribute = (ReadOnlyAttribute)TypeDescriptor.GetProperties(typeof(ConfigWrapper2_1))[FieldName].Attributes[typeof(ReadOnlyAttribute)];
            // The backing field of ReadOnlyAttribute.IsReadOnly holds the flag.
            FieldInfo fieldToChange = attribute.GetType().GetField("<IsReadOnly>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
            // False clears the read-only flag, so a grid reading the attribute afterwards allows
            // the property's setter to be used.
            fieldToChange.SetValue(attribute, false);
        }
        /// <summary>
        /// Locks one property, named by FieldName, again. It is the exact reverse of MakeEditable
        /// and uses the same lookup and the same backing field.
        /// </summary>
        private void MakeNotEditable(string FieldName)
        {
            // A name not declared in this class makes the descriptor indexer return null and this
            // line throw NullReferenceException.
            ReadOnlyAttribute attribute = (ReadOnlyAttribute)TypeDescriptor.GetProperties(typeof(ConfigWrapper2_1))[FieldName].Attributes[typeof(ReadOnlyAttribute)];
            // The field name string must match exactly; otherwise GetField returns null and the
            // next line throws.
            FieldInfo fieldToChange = attribute.GetType().GetField("<IsReadOnly>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
            // True restores the state declared on every listed property, so calling this on a
            // property that was never unlocked leaves it as it was.
            fieldToChange.SetValue(attribute, true);
        }
    }
}
