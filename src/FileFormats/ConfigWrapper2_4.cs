/*
 * Presents the members of a version 2.4 roaster configuration object as annotated properties for a
 * property grid and for validation. Each getter reads, and each setter writes, a member of the
 * wrapped object in _lsrConfigFile2_4 with no conversion or checking, so values in Deg Fx10,
 * milliseconds or counts are the raw stored numbers. Grid behaviour comes from attributes: every
 * property starts ReadOnly(true), and many start Browsable(false). MakeAllBrowsable,
 * MakeAllEditable and MakeAllNotEditable rewrite those attributes by reflection through
 * TypeDescriptor, keyed on the type and not on an instance, so their effect is shared by every
 * ConfigWrapper2_4.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// This is the wrapper for the 2.4 configuration
    /// </summary>
    public class ConfigWrapper2_4 : ConfigWrapBase<LSRBeijeriXCFLib.LSRRoasterConfig2_4>
    {
        /// <summary>
        /// Every property in this class reads and writes through this reference. It is assigned
        /// once, in the constructor, and never reassigned in this class. Setters change the wrapped
        /// object directly, so any other holder of that same object sees the edits. This class
        /// makes no null check of its own on it.
        /// </summary>
        LSRBeijeriXCFLib.LSRRoasterConfig2_4 _lsrConfigFile2_4;  // the raw configfile

        /// <summary>
        /// Config Wrapper constructor
        /// </summary>
        /// <param name="cw2wrap">Config Wrapper</param>
        public ConfigWrapper2_4(LSRBeijeriXCFLib.LSRRoasterConfig2_4 cw2wrap) : base(cw2wrap)
        {
            // The same argument also goes to the base constructor. This field keeps it typed as
            // the 2.4 configuration, so the properties below can reach its members by name.
            _lsrConfigFile2_4 = cw2wrap;
        }

        /// <summary>
        /// FileRev has only a getter, so it stays read-only even after MakeAllEditable runs. It is
        /// also left out of all three Make lists, so its Browsable(true) and ReadOnly(true)
        /// attributes are never rewritten and it is always shown and always locked.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Configuration Revision")]
        [Category("Info")]
        [DisplayName("Configuration Revision")]
        public string FileRev
        {
            get
            {
                return _lsrConfigFile2_4.ObjectRev;
            }
        }

        /// <summary>
        /// Like every property below, this passes straight through to the wrapped member of the
        /// same name. ReadOnly(true) only stops the grid from editing it; code can still call the
        /// setter at any time. The Description says false means Fahrenheit.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("All temperatures shown will be in Deg C (Deg F if disabled)")]
        [Category("Info")]
        [DisplayName("Deg C Enabled")]
        public bool DegCEnabled
        {
            get
            {
                return _lsrConfigFile2_4.DegCEnabled;
            }
            set
            {
                _lsrConfigFile2_4.DegCEnabled = value;
            }
        }

        /// <summary>
        /// BCUEnabled is visible in the grid from the start, because it is declared
        /// Browsable(true). It stays read-only until MakeAllEditable runs.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("The roaster uses the BCU control code.")]
        [Category("Burner")]
        [DisplayName("BCU Enabled")]
        public bool BCUEnabled
        {
            get
            {
                return _lsrConfigFile2_4.BCUEnabled;
            }
            set
            {
                _lsrConfigFile2_4.BCUEnabled = value;
            }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Auto Air Cool is enabled.")]
        [Category("Air Cool")]
        [DisplayName("Auto Air Cool Enabled")]
        public bool AACOn
        {
            get
            {
                return _lsrConfigFile2_4.AACOn;
            }
            set
            {
                _lsrConfigFile2_4.AACOn = value;
            }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Auto Email generated at the end of a roast.")]
        [Category("Screen")]
        [DisplayName("EoR Auto Email Enabled")]
        public bool AutoEmail
        {
            get
            {
                return _lsrConfigFile2_4.AutoEmail;
            }
            set
            {
                _lsrConfigFile2_4.AutoEmail = value;
            }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Toggles if the buzzer turns on at End of Roast (EoR).")]
        [Category("Roaster")]
        [DisplayName("Buzzer at EoR Enabled")]
        public bool BzrAtEOR
        {
            get
            {
                return _lsrConfigFile2_4.BzrAtEOR;
            }
            set
            {
                _lsrConfigFile2_4.BzrAtEOR = value;
            }
        }

        /// <summary>
        /// AutoDoor, AutoHopper, CSIEnabled, DestonerEn and DischargeEn share the Factory category,
        /// so the grid groups them together. Being Browsable(true), they are shown even before
        /// MakeAllBrowsable runs.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Enables the Automatic Door system.")]
        [Category("Factory")]
        [DisplayName("Auto Door Enabled")]
        public bool AutoDoor
        {
            get
            {
                return _lsrConfigFile2_4.AutoDoor;
            }
            set
            {
                _lsrConfigFile2_4.AutoDoor = value;
            }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Enables the Automatic Hopper System")]
        [Category("Factory")]
        [DisplayName("Auto Hopper Enabled")]
        public bool AutoHopper
        {
            get
            {
                return _lsrConfigFile2_4.AutoHopper;
            }
            set
            {
                _lsrConfigFile2_4.AutoHopper = value;
            }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Enables the operation with a roaster's attached CSI system.")]
        [Category("Factory")]
        [DisplayName("CSI System Enabled")]
        public bool CSIEnabled
        {
            get
            {
                return _lsrConfigFile2_4.CSIEnabled;
            }
            set
            {
                _lsrConfigFile2_4.CSIEnabled = value;
            }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Enables the operation with a roaster's attached destoner system.")]
        [Category("Factory")]
        [DisplayName("Destoner System Enabled")]
        public bool DestonerEn
        {
            get
            {
                return _lsrConfigFile2_4.DestonerEn;
            }
            set
            {
                _lsrConfigFile2_4.DestonerEn = value;
            }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Enables the operation with a roaster's Auto Gate system.")]
        [Category("Factory")]
        [DisplayName("Discharge Gate (Auto Gate) System Enabled")]
        public bool DischargeEn
        {
            get
            {
                return _lsrConfigFile2_4.DischargeEn;
            }
            set
            {
                _lsrConfigFile2_4.DischargeEn = value;
            }
        }

        /// <summary>
        /// The Description gives the meaning of false as lbs. Nothing in this class converts any
        /// stored value when this flag changes. For example, MaxBatchSz keeps its own lbs x 10
        /// scaling whatever this flag holds.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("All mass units will be in kg (lbs if disabled)")]
        [Category("Screen")]
        [DisplayName("Mass in kg Enabled")]
        public bool MassKg
        {
            get
            {
                return _lsrConfigFile2_4.MassKg;
            }
            set
            {
                _lsrConfigFile2_4.MassKg = value;
            }
        }


        [Browsable(true)]
        [ReadOnly(true)]
        [Description("When enabled, color change marker times are allowed to be tracked.")]
        [Category("Screen")]
        [DisplayName("Color Change Tracking Enabled")]
        public bool ColorChgOk
        {
            get
            {
                return _lsrConfigFile2_4.ColorChgOk;
            }
            set
            {
                _lsrConfigFile2_4.ColorChgOk = value;
            }
        }

        /// <summary>
        /// The property name, including its leading s, must match the string used in the three Make
        /// lists exactly. Renaming it without updating them makes the TypeDescriptor lookup return
        /// null.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("When enabled, the roast's 1st crack marker times are allowed to be tracked.")]
        [Category("Screen")]
        [DisplayName("First Crack Tracking Enabled")]
        public bool s1stCrackOk
        {
            get
            {
                return _lsrConfigFile2_4.s1stCrackOk;
            }
            set
            {
                _lsrConfigFile2_4.s1stCrackOk = value;
            }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        [Description("When enabled, the roast's 2nd crack marker times are allowed to be tracked.")]
        [Category("Screen")]
        [DisplayName("Second Crack Tracking Enabled")]
        public bool s2ndCrackOk
        {
            get
            {
                return _lsrConfigFile2_4.s2ndCrackOk;
            }
            set
            {
                _lsrConfigFile2_4.s2ndCrackOk = value;
            }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Toggles if the beans auto drop at End of Roast (EoR).")]
        [Category("Roaster")]
        [DisplayName("Auto Drop Enabled")]
        public bool AutoDropEn
        {
            get
            {
                return _lsrConfigFile2_4.AutoDropEn;
            }
            set
            {
                _lsrConfigFile2_4.AutoDropEn = value;
            }
        }

        /// <summary>
        /// This is the first property hidden by Browsable(false). It stays out of the grid until
        /// MakeAllBrowsable runs. The value is a percentage times 100, so the Range of 2000 to
        /// 10000 means 20.00% to 100.00%. The setter does not apply the Range; any ushort is
        /// stored. Nothing here keeps this minimum at or below CABUserPcntMx.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("CAB Allowed user percentage (2000-10000) %x100 minimum.")]
        [Range(2000, 10000, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [Category("Factory")]
        [DisplayName("CAB Allowed percentage minimum.")]
        public ushort CABUserPcntMn
        { 
            get
            {
                return _lsrConfigFile2_4.CABUserPcntMn;
            }
            set
            {
                _lsrConfigFile2_4.CABUserPcntMn = value;
            }
        }

        /// <summary>
        /// This is the upper end of the pair with CABUserPcntMn, in the same percentage times 100
        /// scale. For example, 8550 means 85.50%. The two values are stored independently and never
        /// compared here.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("CAB Allowed user percentage (2000-10000) %x100 maximum.")]
        [Range(2000, 10000, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [Category("Factory")]
        [DisplayName("CAB Allowed percentage maximum.")]
        public ushort CABUserPcntMx
        {
            get
            {
                return _lsrConfigFile2_4.CABUserPcntMx;
            }
            set
            {
                _lsrConfigFile2_4.CABUserPcntMx = value;
            }
        }

        /// <summary>
        /// The value is in milliseconds, so the Range of 1000 to 10000 spans 1 to 10 seconds. The
        /// DisplayFormat "{0:d} milliseconds" renders 2500 as "2500 milliseconds". It is hidden
        /// from the grid until MakeAllBrowsable runs.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Purge Go to Open Gate Warning Threshold Setting (milliseconds).")]
        [Range(1000, 10000, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [Category("Factory")]
        [DisplayFormat(DataFormatString = "{0:d} milliseconds")]
        [DisplayName("Purge Gate G2O Gate Waring.")]
        public ushort PG2OWarnThr
        {
            get
            {
                return _lsrConfigFile2_4.PG2OWarnThr;
            }
            set
            {
                _lsrConfigFile2_4.PG2OWarnThr = value;
            }
        }

        /// <summary>
        /// This is the close-gate counterpart of PG2OWarnThr, with the same millisecond range and
        /// format. The two thresholds are unrelated in this code, and either may be larger.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Range(1000, 10000, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [Description("Purge Go to Close Gate Warning Threshold Setting (milliseconds).")]
        [DisplayFormat(DataFormatString = "{0:d} milliseconds")]
        [Category("Factory")]
        [DisplayName("Purge Gate G2C Gate Waring.")]
        public ushort PG2CWarnThr
        {
            get
            {
                return _lsrConfigFile2_4.PG2CWarnThr;
            }
            set
            {
                _lsrConfigFile2_4.PG2CWarnThr = value;
            }
        }

        /// <summary>
        /// The value is in milliseconds. The Range of 5000 to 40000 means 5 to 40 seconds, and its
        /// top fits under the ushort limit of 65535. It is browsable from the start but read-only
        /// until MakeAllEditable runs.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Charge Green Drop Timer (milliseconds)")]
        [Range(5000, 40000, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} milliseconds")]
        [Category("Roaster")]
        [DisplayName("Charge Green Time")]
        public ushort DrpGreenTmr
        {
            get
            {
                return _lsrConfigFile2_4.DrpGreenTmr;
            }
            set
            {
                _lsrConfigFile2_4.DrpGreenTmr = value;
            }
        }

        /// <summary>
        /// The value is in seconds. The Range of 30 to 180 spans half a minute to three minutes.
        /// For example, 90 is shown as "90 seconds".
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Post Roast / Door Open Timer (Seconds)")]
        [Range(30, 180, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} seconds")]
        [Category("Roaster")]
        [DisplayName("Post Roast Time")]
        public ushort PstRoastTmr
        {
            get
            {
                return _lsrConfigFile2_4.PstRoastTmr;
            }
            set
            {
                _lsrConfigFile2_4.PstRoastTmr = value;
            }
        }

        /// <summary>
        /// The unit here is minutes, unlike the neighbouring second and millisecond timers. So 1 to
        /// 10 means one to ten whole minutes.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Post Roast Cooling Timer (minutes)")]
        [Range(1, 10, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} minutes")]
        [Category("Roaster")]
        [DisplayName("Post Roast Cooling Time")]
        public ushort CoolTime
        {
            get
            {
                return _lsrConfigFile2_4.CoolTime;
            }
            set
            {
                _lsrConfigFile2_4.CoolTime = value;
            }

        }

        /// <summary>
        /// The value is in whole seconds, from 1 to 10. Zero is outside the Range but would still
        /// be stored by the setter.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Chaff Quench On Time (Seconds)")]
        [Range(1, 10, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} seconds")]
        [Category("Roaster")]
        [DisplayName("Chaff Quench Time")]
        public ushort ChfQTmr
        {
            get
            {
                return _lsrConfigFile2_4.ChfQTmr;
            }
            set
            {
                _lsrConfigFile2_4.ChfQTmr = value;
            }

        }

        /// <summary>
        /// Motor setpoints are in raw counts, from 0 to 4095. The Max and Min pair for CAB, and the
        /// one for Circ below, are separate stored values. Nothing here requires the Min to stay
        /// below the Max.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("CAB 100Pcnt Max Motor Counts Setpoint.")]
        [Range(0, 4095, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [Category("Factory")]
        [DisplayName("CAB 100% Max Motor Counts")]
        public ushort CABMxCnts
        {
            get
            {
                return _lsrConfigFile2_4.CABMxCnts;
            }
            set
            {
                _lsrConfigFile2_4.CABMxCnts = value;
            }

        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("CAB 20Pcnt Min Motor Counts Setpoint.")]
        [Range(0, 4095, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [Category("Factory")]
        [DisplayName("CAB 20% Min Motor Counts")]
        public ushort CABMnCnts
        {
            get
            {
                return _lsrConfigFile2_4.CABMnCnts;
            }
            set
            {
                _lsrConfigFile2_4.CABMnCnts = value;
            }

        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Circ 100% Max Motor Counts Setpoint.")]
        [Range(0, 4095, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [Category("Factory")]
        [DisplayName("CIRC 100% Max Motor Counts")]
        public ushort CIRMxCnts
        {
            get
            {
                return _lsrConfigFile2_4.CIRMxCnts;
            }
            set
            {
                _lsrConfigFile2_4.CIRMxCnts = value;
            }

        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Circ 20% Min Motor Counts Setpoint.")]
        [Range(0, 4095, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [Category("Factory")]
        [DisplayName("CIRC 20% Min Motor Counts")]
        public ushort CIRMnCnts
        {
            get
            {
                return _lsrConfigFile2_4.CIRMnCnts;
            }
            set
            {
                _lsrConfigFile2_4.CIRMnCnts = value;
            }
        }

        /// <summary>
        /// Temperatures here are stored in tenths of a degree F. So 4000 means 400.0 °F, and the
        /// Range of 1000 to 5000 spans 100.0 to 500.0 °F. TSBMaxTmp and TSBMinTmp share the same
        /// Range and are not compared, so a Min above the Max would be accepted.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Thermal Standby Max Trigger Point (Deg Fx10).")]
        [Range(1000, 5000, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} Deg Fx10")]
        [Category("Roaster")]
        [DisplayName("Thermal Standby Max Temperature")]
        public ushort TSBMaxTmp
        {
            get
            {
                return _lsrConfigFile2_4.TSBMaxTmp;
            }
            set
            {
                _lsrConfigFile2_4.TSBMaxTmp = value;
            }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Thermal Standby Min Trigger Point (Deg Fx10).")]
        [Range(1000, 5000, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} Deg Fx10")]
        [Category("Roaster")]
        [DisplayName("Thermal Standby Min Temperature")]
        public ushort TSBMinTmp
        {
            get
            {
                return _lsrConfigFile2_4.TSBMinTmp;
            }
            set
            {
                _lsrConfigFile2_4.TSBMinTmp = value;
            }
        }

        /// <summary>
        /// The value is in seconds, from 5 to 120. The DisplayFormat capitalises "Seconds", unlike
        /// the other timers. For example, 45 is shown as "45 Seconds".
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Auto Air Cool Time (Seconds).")]
        [Category("Air Cool")]
        [Range(5, 120, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} Seconds")]
        [DisplayName("Auto Air Cool Time")]
        public ushort ACTirValue
        {
            get
            {
                return _lsrConfigFile2_4.ACTirValue;
            }
            set
            {
                _lsrConfigFile2_4.ACTirValue = value;
            }
        }

        /// <summary>
        /// This is a temperature difference in tenths of a degree F, measured before EoR. The Range
        /// of 1 to 35 means 0.1 to 3.5 °F. For example, 20 is shown as "20 Δ°Fx10" and stands for
        /// 2.0 °F.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Auto Air degrees before EoR Temperature Trigger Setpoint  (Δ°Fx10).")]
        [Category("Roaster")]
        [DisplayName("Auto Air Cool Temperature")]
        [Range(1, 35, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} Δ°Fx10")]
        public ushort AACDeb4EOR
        {
            get
            {
                return _lsrConfigFile2_4.AACDeb4EOR;
            }
            set
            {
                _lsrConfigFile2_4.AACDeb4EOR = value;
            }

        }

        /// <summary>
        /// The value is in seconds, from 10 to 300, so up to five minutes. It belongs to the
        /// Roaster category, while the AutoHopper switch that it pairs with sits under Factory.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Auto Hopper turn off time (Seconds).")]
        [Category("Roaster")]
        [DisplayName("Auto Hopper Turn Off Time")]
        [Range(10, 300, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} Seconds")]
        public ushort AHTimeSec
        {
            get
            {
                return _lsrConfigFile2_4.AHTimeSec;
            }
            set
            {
                _lsrConfigFile2_4.AHTimeSec = value;
            }
        }

        /// <summary>
        /// PID gains are stored times 100, so 150 means a gain of 1.50. The Range of 0 to 65535 is
        /// the whole ushort range, so validation accepts every value the type can hold. PID_I and
        /// PID_D below use the same scaling.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Profile PID - Proportional Gain  x 100.")]
        [Category("Burner")]
        [DisplayName("Profile Proportional Gain")]
        [Range(0, 65535, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        public ushort PID_P
        {
            get
            {
                return _lsrConfigFile2_4.PID_P;
            }
            set
            {
                _lsrConfigFile2_4.PID_P = value;
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Profile PID - Integral Gain Gain  x 100.")]
        [Category("Burner")]
        [DisplayName("Profile Integral Gain")]
        [Range(0, 65535, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        public ushort PID_I
        {
            get
            {
                return _lsrConfigFile2_4.PID_I;
            }
            set
            {
                _lsrConfigFile2_4.PID_I = value;
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Profile PID - Derivative Gain  x 100.")]
        [Category("Burner")]
        [DisplayName("Profile Derivative Gain")]
        [Range(0, 65535, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        public ushort PID_D
        {
            get
            {
                return _lsrConfigFile2_4.PID_D;
            }
            set
            {
                _lsrConfigFile2_4.PID_D = value;
            }
        }

        /// <summary>
        /// Warning thresholds are in tenths of a degree F. The Range of 6500 to 6900 means 650.0 to
        /// 690.0 °F. The matching fault threshold _InletHighFlt has its own Range of 5000 to 7000.
        /// No rule here keeps the warning below the fault.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Inlet Air Warning Temperature Threshold (Deg Fx10).")]
        [Category("Burner")]
        [DisplayName("Inlet Warning Temperature")]
        [Range(6500, 6900, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} °Fx10")]
        public ushort HMIInletWarn
        {
            get
            {
                return _lsrConfigFile2_4.HMIInletWarn;
            }
            set
            {
                _lsrConfigFile2_4.HMIInletWarn = value;
            }
        }

        /// <summary>
        /// The value is in tenths of a degree F. The Range of 6300 to 6450 means 630.0 to 645.0 °F.
        /// Its fault counterpart _RetHighFlt allows 5000 to 6700.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Return Air Warning Temperature Threshold (Deg Fx10).")]
        [Category("Burner")]
        [DisplayName("Return Warning Temperature")]
        [Range(6300, 6450, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} °Fx10")]
        public ushort HMIRetAWarn
        {
            get
            {
                return _lsrConfigFile2_4.HMIRetAWarn;
            }
            set
            {
                _lsrConfigFile2_4.HMIRetAWarn = value;
            }
        }

        /// <summary>
        /// The Range of 5000 to 5200 means 500.0 to 520.0 °F. The Bean fault threshold _beanHiFlt
        /// allows 500.0 to 530.0 °F, and the two are never compared.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Bean Warning Temperature Threshold (Deg Fx10).")]
        [Category("Burner")]
        [DisplayName("Bean Warning Temperature")]
        [Range(5000, 5200, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} °Fx10")]
        public ushort HMIBeanWarn
        {
            get
            {
                return _lsrConfigFile2_4.HMIBeanWarn;
            }
            set
            {
                _lsrConfigFile2_4.HMIBeanWarn = value;
            }
        }

        /// <summary>
        /// This property name keeps the leading underscore of the wrapped member. The strings in
        /// the Make lists must carry that underscore too, because TypeDescriptor matches property
        /// names exactly.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Inlet Air Fault Temperature Threshold (Deg Fx10).")]
        [Category("Factory")]
        [DisplayName("Inlet Air Fault Temperature")]
        [Range(5000, 7000, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} °Fx10")]
        public ushort _InletHighFlt
        {
            get
            {
                return _lsrConfigFile2_4._InletHighFlt;
            }
            set
            {
                _lsrConfigFile2_4._InletHighFlt = value;
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Return Air Fault Temperature Threshold (Deg Fx10).")]
        [Category("Factory")]
        [DisplayName("Return Air Fault Temperature")]
        [Range(5000, 6700, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} °Fx10")]
        public ushort _RetHighFlt
        {
            get
            {
                return _lsrConfigFile2_4._RetHighFlt;
            }
            set
            {
                _lsrConfigFile2_4._RetHighFlt = value;
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Bean Fault Temperature Threshold (Deg Fx10).")]
        [Category("Factory")]
        [DisplayName("Bean Fault Temperature")]
        [Range(5000, 5300, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} °Fx10")]
        public ushort _beanHiFlt
        {
            get
            {
                return _lsrConfigFile2_4._beanHiFlt;
            }
            set
            {
                _lsrConfigFile2_4._beanHiFlt = value;
            }
        }

        /// <summary>
        /// The value is a raw motor count, from 0 to 4095, the same scale as CABMxCnts and
        /// CABMnCnts.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Ignite CAB Speed (Counts).")]
        [Category("Factory")]
        [DisplayName("CAB Ignite Speed")]
        [Range(0, 4095, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        public ushort _IgntCABSpeed
        {
            get
            {
                return _lsrConfigFile2_4._IgntCABSpeed;
            }
            set
            {
                _lsrConfigFile2_4._IgntCABSpeed = value;
            }
        }

        /// <summary>
        /// This property sits under Operational, while its CAB counterpart sits under Factory. So
        /// the grid shows the two ignite speeds in different groups.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Ignite CIRC Speed (Counts).")]
        [Category("Operational")]
        [Range(0, 4095, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayName("CIRC Ignite Speed")]
        public ushort _IgntCIRCSpeed
        {
            get
            {
                return _lsrConfigFile2_4._IgntCIRCSpeed;
            }
            set
            {
                _lsrConfigFile2_4._IgntCIRCSpeed = value;
            }
        }

        /// <summary>
        /// Stack thresholds are the largest temperatures in this class. The Range of 15000 to 17500
        /// in tenths means 1500.0 to 1750.0 °F, which still fits in a ushort.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Stack Air Fault Threshold (Deg Fx10).")]
        [Category("Factory")]
        [DisplayName("Stack Fault Temperature")]
        [Range(15000, 17500, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} °Fx10")]
        public ushort _stkHighFlt
        {
            get
            {
                return _lsrConfigFile2_4._stkHighFlt;
            }
            set
            {
                _lsrConfigFile2_4._stkHighFlt = value;
            }
        }

        /// <summary>
        /// The Range of 15500 to 16500 means 1550.0 to 1650.0 °F. This lies inside the 1500.0 to
        /// 1750.0 °F span allowed for _stkHighFlt, but any ordering between the two values is left
        /// unchecked. This property is grouped under Roaster, and _stkHighFlt under Factory.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Stack Air Waring Threshold (Deg Fx10).")]
        [Category("Roaster")]
        [DisplayName("Stack Fault Temperature")]
        [Range(15500, 16500, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} °Fx10")]
        public ushort HMIStkWarn
        {
            get
            {
                return _lsrConfigFile2_4.HMIStkWarn;
            }
            set
            {
                _lsrConfigFile2_4.HMIStkWarn = value;
            }
        }

        /// <summary>
        /// This is a plain count with no unit, from 0 to 20. It is browsable from the start.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Auto Thermal Standby Shut Off Count.")]
        [Category("Burner")]
        [Range(0, 20, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayName("Thermal Standby Count")]
        public ushort ShutOffCnt
        {
            get
            {
                return _lsrConfigFile2_4.ShutOffCnt;
            }
            set
            {
                _lsrConfigFile2_4.ShutOffCnt = value;
            }
        }

        /// <summary>
        /// This is a temperature difference before EoR, in tenths of a degree F. The Range of 0 to
        /// 50 means 0.0 to 5.0 °F. Zero is allowed here, unlike AACDeb4EOR, whose Range starts at
        /// 1.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Cooling Fan auto trigger deg before EOR (Δ°Fx10).")]
        [Category("Roaster")]
        [DisplayName("Cooling Fan Pre EoR Temperature")]
        [Range(0, 50, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} Δ°Fx10")]
        public ushort CooFanTrig
        {
            get
            {
                return _lsrConfigFile2_4.CooFanTrig;
            }
            set
            {
                _lsrConfigFile2_4.CooFanTrig = value;
            }
        }

        /// <summary>
        /// The batch correction table has five IBS entries, at 20, 40, 60, 80 and 100 percent of
        /// batch size. Each entry is a percentage from 0 to 100. They are five independent
        /// properties; this class neither interpolates between them nor requires them to be in
        /// order.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Batch Correction IBS Setting at 20% (Percent).")]
        [Category("Roaster")]
        [DisplayName("IBS Correction @ 20%")]
        [Range(0, 100, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} %")]
        public ushort BCIBS20
        {
            get
            {
                return _lsrConfigFile2_4.BCIBS20;
            }
            set
            {
                _lsrConfigFile2_4.BCIBS20 = value;
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Batch Correction IBS Setting at 40% (Percent).")]
        [Category("Roaster")]
        [DisplayName("IBS Correction @ 40%")]
        [Range(0, 100, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} %")]
        public ushort BCIBS40
        {
            get
            {
                return _lsrConfigFile2_4.BCIBS40;
            }
            set
            {
                _lsrConfigFile2_4.BCIBS40 = value;
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Batch Correction IBS Setting at 60% (Percent).")]
        [Category("Roaster")]
        [DisplayName("IBS Correction @ 60%")]
        [Range(0, 100, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} %")]
        public ushort BCIBS60
        {
            get
            {
                return _lsrConfigFile2_4.BCIBS60;
            }
            set
            {
                _lsrConfigFile2_4.BCIBS60 = value;
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Batch Correction IBS Setting at 80% (Percent).")]
        [Category("Roaster")]
        [DisplayName("IBS Correction @ 80%")]
        [Range(0, 100, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} %")]
        public ushort BCIBS80
        {
            get
            {
                return _lsrConfigFile2_4.BCIBS80;
            }
            set
            {
                _lsrConfigFile2_4.BCIBS80 = value;
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Batch Correction IBS Setting at 100% (Percent).")]
        [Category("Roaster")]
        [DisplayName("IBS Correction @ 100%")]
        [Range(0, 100, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} %")]
        public ushort BCIBS100
        {
            get
            {
                return _lsrConfigFile2_4.BCIBS100;
            }
            set
            {
                _lsrConfigFile2_4.BCIBS100 = value;
            }
        }

        /// <summary>
        /// This is the charge temperature column of the same five-point table. The Range of 1000 to
        /// 5200 in tenths means 100.0 to 520.0 °F. For example, 4250 is shown as "4250 Δ°Fx10" and
        /// stands for 425.0.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Batch Correction Charge Temperature at 20% (Deg Fx10).")]
        [Category("Roaster")]
        [DisplayName("Batch Charge Temp Correction @ 20%")]
        [Range(1000, 5200, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} Δ°Fx10")]
        public ushort BCCT20
        {
            get
            {
                return _lsrConfigFile2_4.BCCT20;
            }
            set
            {
                _lsrConfigFile2_4.BCCT20 = value;
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Batch Correction Charge Temperature at 40% (Deg Fx10).")]
        [Category("Roaster")]
        [DisplayName("Batch Charge Temp Correction @ 40%")]
        [Range(1000, 5200, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} Δ°Fx10")]
        public ushort BCCT40
        {
            get
            {
                return _lsrConfigFile2_4.BCCT40;
            }
            set
            {
                _lsrConfigFile2_4.BCCT40 = value;
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Batch Correction Charge Temperature at 60% (Deg Fx10).")]
        [Category("Roaster")]
        [DisplayName("Batch Charge Temp Correction @ 60%")]
        [Range(1000, 5200, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} Δ°Fx10")]
        public ushort BCCT60
        {
            get
            {
                return _lsrConfigFile2_4.BCCT60;
            }
            set
            {
                _lsrConfigFile2_4.BCCT60 = value;
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Batch Correction Charge Temperature at 80% (Deg Fx10).")]
        [Category("Roaster")]
        [DisplayName("Batch Charge Temp Correction @ 80%")]
        [Range(1000, 5200, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} Δ°Fx10")]
        public ushort BCCT80
        {
            get
            {
                return _lsrConfigFile2_4.BCCT80;
            }
            set
            {
                _lsrConfigFile2_4.BCCT80 = value;
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Batch Correction Charge Temperature at 100% (Deg Fx10).")]
        [Category("Roaster")]
        [DisplayName("Batch Charge Temp Correction @ 100%")]
        [Range(1000, 5200, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} Δ°Fx10")]
        public ushort BCCT100
        {
            get
            {
                return _lsrConfigFile2_4.BCCT100;
            }
            set
            {
                _lsrConfigFile2_4.BCCT100 = value;
            }
        }

        /// <summary>
        /// Batch size is stored in tenths of a pound. So the Range of 30 to 1600 means 3.0 to 160.0
        /// lbs, and 350 means 35.0 lbs.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Roaster Maximum Batch Size (Lbs x 10).")]
        [Category("Roaster")]
        [DisplayName("Max Batch Size")]
        [Range(30, 1600, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} lbs x 10")]
        public ushort MaxBatchSz
        {
            get
            {
                return _lsrConfigFile2_4.MaxBatchSz;
            }
            set
            {
                _lsrConfigFile2_4.MaxBatchSz = value;
            }

        }

        /// <summary>
        /// The value is in seconds, from 30 to 600, so half a minute to ten minutes. DSStayONTm
        /// below uses the same Range under the same Auto Gate category.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Time the Auto Gate will remain open (Seconds).")]
        [Category("Auto Gate")]
        [DisplayName("Auto Gate Stay Open Time")]
        [Range(30, 600, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} seconds")]
        public ushort AGStayOPNTm
        {
            get
            {
                return _lsrConfigFile2_4.AGStayOPNTm;
            }
            set
            {
                _lsrConfigFile2_4.AGStayOPNTm = value;
            }

        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Time the Destoner will remain on (Seconds).")]
        [Category("Auto Gate")]
        [DisplayName("Destoner Stay On Time")]
        [Range(30, 600, ErrorMessage = "Value for {0} must be between {1} and {2}")]
        [DisplayFormat(DataFormatString = "{0:d} seconds")]
        public ushort DSStayONTm
        {
            get
            {
                return _lsrConfigFile2_4.DSStayONTm;
            }
            set
            {
                _lsrConfigFile2_4.DSStayONTm = value;
            }

        }

        /// <summary>
        /// From this property to the end of the class, no property carries a Range attribute. So
        /// validation based on DataAnnotations accepts any ushort value for them. Per its
        /// Description, the value is a temperature difference in tenths of a degree F.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("CSI System Start Trigger Temperature before EOR (Delta Deg Fx10).")]
        [Category("System")]
        [DisplayName("Destoner Pre EoR Temperature Trigger")]
        public ushort CSIDB4EOR
        {
            get
            {
                return _lsrConfigFile2_4.CSIDB4EOR;
            }
            set
            {
                _lsrConfigFile2_4.CSIDB4EOR = value;
            }
        }

        /// <summary>
        /// The value is in seconds, with no Range, so 0 to 65535 is accepted.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("CSI System Incineration Duration (Seconds).")]
        [Category("System")]
        [DisplayName("CSI System Incineration Time ")]
        public ushort CSIDuration
        {
            get
            {
                return _lsrConfigFile2_4.CSIDuration;
            }
            set
            {
                _lsrConfigFile2_4.CSIDuration = value;
            }
        }

        /// <summary>
        /// The Description gives this as a difference in tenths of a degree. There is no
        /// DisplayFormat, so the grid shows the bare number.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Cooling Target Threshold (Delta Def Fx10).")]
        [Category("System")]
        [DisplayName("Cooling Target Threshold ")]
        public ushort CoolTrgSP
        {
            get
            {
                return _lsrConfigFile2_4.CoolTrgSP;
            }
            set
            {
                _lsrConfigFile2_4.CoolTrgSP = value;
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Air Cool Maximum Threshold (Def Fx10).")]
        [Category("System")]
        [DisplayName("Air Cool Maximum Threshold")]
        public ushort ACMaxTemp
        {
            get
            {
                return _lsrConfigFile2_4.ACMaxTemp;
            }
            set
            {
                _lsrConfigFile2_4.ACMaxTemp = value;
            }
        }

        /// <summary>
        /// These Air Cool maximums are raw motor counts, like the CAB and Circ setpoints above.
        /// Unlike those, they have no 0 to 4095 Range attached.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Air Cool CIRC Maximum Value (Counts).")]
        [Category("System")]
        [DisplayName("Air Cool CIRC Maximum")]
        public ushort ACCIRCMax
        {
            get
            {
                return _lsrConfigFile2_4.ACCIRCMax;
            }
            set
            {
                _lsrConfigFile2_4.ACCIRCMax = value;
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Air Cool CAB Maximum Value (Counts).")]
        [Category("System")]
        [DisplayName("Air Cool CAB Maximum")]
        public ushort ACCABMax
        {
            get
            {
                return _lsrConfigFile2_4.ACCABMax;
            }
            set
            {
                _lsrConfigFile2_4.ACCABMax = value;
            }
        }

        /// <summary>
        /// Per the Description, the model is stored as a small ID from 0 to 4. Nothing here rejects
        /// other values, such as 7; they are stored as given.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Roaster Model ID number (0=LR, 1=S7, 2=S15, 3=S35, 4=S70).")]
        [Category("System")]
        [DisplayName("Roaster Model")]
        public ushort _RoasterMod
        {
            get
            {
                return _lsrConfigFile2_4._RoasterMod;
            }
            set
            {
                _lsrConfigFile2_4._RoasterMod = value;
            }
        }

        /// <summary>
        /// Speed is stored in hundredths of a hertz. So 6000 is 60.00 Hz and 4550 is 45.50 Hz. It
        /// is browsable from the start, in the Operational category.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Drum Speed Setting in Hz X 100 (60 Hz = 6000).")]
        [Category("Operational")]
        [DisplayName("Drum Speed")]
        public ushort DrumSpeed
        {
            get
            {
                return _lsrConfigFile2_4.DrumSpeed;
            }
            set
            {
                _lsrConfigFile2_4.DrumSpeed = value;
            }
        }

        /// <summary>
        /// Per the Description, 0 and 1 are the defined schemes. Any other ushort passes through
        /// unchanged.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Roaster IO Scheme (0=H2, 1=BRX).")]
        [Category("System")]
        [DisplayName("Roaster IO Scheme")]
        public ushort _IOScheme
        {
            get
            {
                return _lsrConfigFile2_4._IOScheme;
            }
            set
            {
                _lsrConfigFile2_4._IOScheme = value;
            }
        }

        /// <summary>
        /// This uses the same hundredths of a hertz scale as DrumSpeed, where 6000 means 60 Hz.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("Cooler Fan Speed (60 Hz = 6000).")]
        [Category("Operational")]
        [DisplayName("Cooler Fan Speed")]
        public ushort CoolSpeed
        {
            get
            {
                return _lsrConfigFile2_4.CoolSpeed;
            }
            set
            {
                _lsrConfigFile2_4.CoolSpeed = value;
            }
        }

        /// <summary>
        /// This flag is browsable from the start. The wrapped member shares its underscore-prefixed
        /// name.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [Description("MPA burner mode enabled.")]
        [Category("Burner")]
        [DisplayName("MPA Enabled")]
        public bool _MPAEnabled
        {
            get
            {
                return _lsrConfigFile2_4._MPAEnabled;
            }
            set
            {
                _lsrConfigFile2_4._MPAEnabled = value;
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("Process Quench Enabled.")]
        [Category("System")]
        [DisplayName("Process Quench Enabled")]
        public bool _PrcsQuenchEn
        {
            get
            {
                return _lsrConfigFile2_4._PrcsQuenchEn;
            }
            set
            {
                _lsrConfigFile2_4._PrcsQuenchEn = value;
            }
        }

        /// <summary>
        /// Unlike the properties above, this wrapper name drops the leading underscore of the
        /// wrapped member _IdlCABMxCnt. The Make lists use "IdlCABMxCnt", because TypeDescriptor
        /// looks up this class's own property names. The Typ value in the Description is only text;
        /// nothing here assigns it as a default.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Category("System")]
        [DisplayName("Idle CAB Max Counts")]
        [Description("CAB Idle 100Pcnt Max Motor Counts Setting (Typ 4095)")]
        public ushort IdlCABMxCnt
        {
            get
            {
                return _lsrConfigFile2_4._IdlCABMxCnt;
            }
            set
            {
                _lsrConfigFile2_4._IdlCABMxCnt = value;
            }

        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Category("System")]
        [DisplayName("Idle CAB Min Counts")]
        [Description("CAB Idle 20Pcnt Min Motor Counts Setting (Typ 1200)")]
        public ushort IdlCABMnCnt
        {
            get
            {
                return _lsrConfigFile2_4._IdlCABMnCnt;
            }
            set
            {
                _lsrConfigFile2_4._IdlCABMnCnt = value;
            }

        }

        [Browsable(false)]
        [ReadOnly(true)]
        [Category("System")]
        [DisplayName("Idle CIRC Max Counts")]
        [Description("Circ Idle 100Pcnt Max Motor Counts Setting (Typ 3210)")]
        public ushort IdlCIRMxCnt
        {
            get
            {
                return _lsrConfigFile2_4._IdlCIRMxCnt;
            }
            set
            {
                _lsrConfigFile2_4._IdlCIRMxCnt = value;
            }

        }

        /// <summary>
        /// This is the last of the idle motor count settings. Like the other three, it has no
        /// Range, and the wrapped member has a leading underscore that the property name drops.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [Category("System")]
        [DisplayName("Idle CIRC Min Counts")]
        [Description("Circ Idle 20Pcnt Min Motor Counts Setting (Typ 1842)")]
        public ushort IdlCIRMnCnt
        {
            get
            {
                return _lsrConfigFile2_4._IdlCIRMnCnt;

            }
            set
            {
                _lsrConfigFile2_4._IdlCIRMnCnt = value;
            }

        }

        /// <summary>
        /// Make all browsable before writing out the property grid
        /// </summary>
        public void MakeAllBrowsable()
        {
            // The list names every property of this class except FileRev, in declaration order.
            // Each call sets that property's Browsable flag to true. No method in this class sets
            // Browsable back to false, so once run, hidden properties stay visible for all
            // instances. Any property added later must be named here to become visible.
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

            // The list continues with the hidden Burner, Factory and System settings. Each of
            // these starts as Browsable(false).
            MakeBrowsable("PID_P");
            MakeBrowsable("PID_I" );
            MakeBrowsable("PID_D");
            MakeBrowsable("HMIInletWarn");
            MakeBrowsable("HMIRetAWarn");
            MakeBrowsable("HMIBeanWarn" );
            MakeBrowsable("_InletHighFlt");
            MakeBrowsable("_RetHighFlt");
            MakeBrowsable("_beanHiFlt");
            MakeBrowsable("_IgntCABSpeed");
            MakeBrowsable("_IgntCIRCSpeed");
            MakeBrowsable("_stkHighFlt");
            MakeBrowsable("HMIStkWarn");
            MakeBrowsable("ShutOffCnt");
            MakeBrowsable("CooFanTrig");
            MakeBrowsable("BCIBS20");
            MakeBrowsable("BCIBS40");
            MakeBrowsable("BCIBS60" );
            MakeBrowsable("BCIBS80" );
            MakeBrowsable("BCIBS100");
            MakeBrowsable("BCCT20");
            MakeBrowsable("BCCT40" );
            MakeBrowsable("BCCT60");
            MakeBrowsable("BCCT80" );
            MakeBrowsable("BCCT100");
            MakeBrowsable("MaxBatchSz" );
            MakeBrowsable("AGStayOPNTm");
            MakeBrowsable("DSStayONTm");
            MakeBrowsable("CSIDB4EOR");
            MakeBrowsable("CSIDuration");
            MakeBrowsable("CoolTrgSP");
            MakeBrowsable("ACMaxTemp");
            MakeBrowsable("ACCIRCMax");
            MakeBrowsable("ACCABMax");
            MakeBrowsable("_RoasterMod");
            MakeBrowsable("DrumSpeed");
            MakeBrowsable("_IOScheme");
            MakeBrowsable("CoolSpeed");
            MakeBrowsable("_MPAEnabled" );
            MakeBrowsable("_PrcsQuenchEn");
            MakeBrowsable("IdlCABMxCnt");
            MakeBrowsable("IdlCABMnCnt");
            MakeBrowsable("IdlCIRMxCnt");
            // This is the last entry. An unknown or misspelled name anywhere in this list throws
            // in MakeBrowsable and stops the method partway, so the names after it keep their old
            // flags.
            MakeBrowsable("IdlCIRMnCnt");
        }

        /// <summary>
        /// Make all editable
        /// </summary>
        public void MakeAllEditable()
        {
            // The names and order match MakeAllBrowsable. Each call clears the ReadOnly flag, so
            // the grid lets the user edit every listed property. FileRev has no setter and is not
            // listed, so it stays locked. MakeAllNotEditable reverses this method for the same
            // names.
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

            // The same property names continue here, so both visible and hidden settings become
            // editable. A hidden one still needs MakeAllBrowsable before it appears in the grid.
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
            MakeEditable("IdlCABMxCnt");
            MakeEditable("IdlCABMnCnt");
            MakeEditable("IdlCIRMxCnt");
            MakeEditable("IdlCIRMnCnt");

        }
        
        /// <summary>
        /// Make all not editable
        /// </summary>
        public void MakeAllNotEditable()
        {
            // This is the inverse of MakeAllEditable over the same list. Each call sets ReadOnly
            // back to true, which returns every listed property to the state it was declared with.
            // Browsable flags are left as they are.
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

            // Locking covers the hidden settings as well. Any property later made visible by
            // MakeAllBrowsable therefore still shows as read-only after this method runs.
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
            MakeNotEditable("BCIBS20" );
            MakeNotEditable("BCIBS40" );
            MakeNotEditable("BCIBS60" );
            MakeNotEditable("BCIBS80");
            MakeNotEditable("BCIBS100" );
            MakeNotEditable("BCCT20");
            MakeNotEditable("BCCT40" );
            MakeNotEditable("BCCT60");
            MakeNotEditable("BCCT80" );
            MakeNotEditable("BCCT100");
            MakeNotEditable("MaxBatchSz");
            MakeNotEditable("AGStayOPNTm" );
            MakeNotEditable("DSStayONTm" );
            MakeNotEditable("CSIDB4EOR" );
            MakeNotEditable("CSIDuration");
            MakeNotEditable("CoolTrgSP" );
            MakeNotEditable("ACMaxTemp" );
            MakeNotEditable("ACCIRCMax");
            MakeNotEditable("ACCABMax" );
            MakeNotEditable("_RoasterMod");
            MakeNotEditable("DrumSpeed" );
            MakeNotEditable("_IOScheme" );
            MakeNotEditable("CoolSpeed" );
            MakeNotEditable("_MPAEnabled");
            MakeNotEditable("_PrcsQuenchEn" );
            MakeNotEditable("IdlCABMxCnt");
            MakeNotEditable("IdlCABMnCnt");   
            MakeNotEditable("IdlCIRMxCnt");
            // The list ends with the idle motor counts, matching the end of the other two lists.
            // Keeping the three lists identical keeps the editable and locked states symmetric.
            MakeNotEditable("IdlCIRMnCnt");   

        }


        /// <summary>
        /// Make the field browseable in the properrty grid
        /// </summary>
        /// <param name="FieldName">Name of field</param>
        private void MakeBrowsable(string FieldName)
        {
            // The lookup uses typeof(ConfigWrapper2_4), not this, so the attribute object changed
            // belongs to the type's property description and is shared by every instance. The as
            // cast yields null only if the property has no BrowsableAttribute. Every listed
            // property declares one.
            BrowsableAttribute attrib = TypeDescriptor.GetProperties(typeof(ConfigWrapper2_4))[FieldName].Attributes[typeof(BrowsableAttribute)] as BrowsableAttribute;
            // BrowsableAttribute has no public setter, so the backing field of its Browsable
            // property is written through reflection. An unknown FieldName makes the indexer above
            // return null and throws a NullReferenceException.
            attrib.GetType().GetField("<Browsable>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(attrib, true);
        }

        /// <summary>
        /// Make the field read/write
        /// </summary>
        /// <param name="FieldName">Name of field</param>
        private void MakeEditable(string FieldName)
        {
            // This works like MakeBrowsable but targets ReadOnlyAttribute and writes false. The
            // lookup is by type, so every ConfigWrapper2_4 becomes editable at once. A name
            // missing from this class makes the indexer return null and throws
            // NullReferenceException.
            ReadOnlyAttribute res = TypeDescriptor.GetProperties(typeof(ConfigWrapper2_4))[FieldName].Attributes[typeof(ReadOnlyAttribute)] as ReadOnlyAttribute;
            // ReadOnlyAttribute is immutable through its public API, so the backing field of its
            // IsReadOnly property is flipped by reflection.
            res.GetType().GetField("<IsReadOnly>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(res, false);
        }

        /// <summary>
        /// Make the field read only
        /// </summary>
        /// <param name="FieldName">Name of field</param>
        private void MakeNotEditable(string FieldName)
        {
            // This mirrors MakeEditable and writes true, restoring the declared ReadOnly(true). It
            // shares the same rules: the lookup is keyed on the type, the change affects every
            // instance, and an unknown name throws NullReferenceException.
            ReadOnlyAttribute res = TypeDescriptor.GetProperties(typeof(ConfigWrapper2_4))[FieldName].Attributes[typeof(ReadOnlyAttribute)] as ReadOnlyAttribute;
            // GetField returns null if ReadOnlyAttribute keeps IsReadOnly in a field with another
            // name. The SetValue call then throws NullReferenceException instead of silently doing
            // nothing.
            res.GetType().GetField("<IsReadOnly>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(res, true);
        }

    }
}
