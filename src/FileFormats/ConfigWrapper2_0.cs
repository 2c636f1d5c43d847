/*
 * Exposes the settings of an LSRRoasterConfig2_0x object as typed properties for a
 * TypeDescriptor-driven editor such as a PropertyGrid, which groups them by Category and labels
 * them with DisplayName and Description. Each property getter and setter forwards to the object
 * held in _lsrConfigFile, so the wrapper keeps no value of its own and checks no range or unit.
 * Every property is declared ReadOnly, and many are declared hidden. The MakeAll methods flip
 * those flags at run time by rewriting, through reflection, the attribute instances that
 * TypeDescriptor returns for the ConfigWrapper2_0 type. Because they act on type-level metadata,
 * their effect is not limited to the instance they are called on.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using LSRBeijeriXCFLib;

namespace roaster_core.FileFormats
{
	/// <summary>
	/// Binds the generic base to LSRRoasterConfig2_0x. The MakeAll methods are virtual, but the
	/// private helpers they call always look up properties on typeof(ConfigWrapper2_0). A property
	/// declared only in a subclass therefore cannot be found through them: its lookup returns null
	/// and the call throws.
	/// </summary>
	public class ConfigWrapper2_0 : ConfigWrapBase<LSRRoasterConfig2_0x>
	{
		/// <summary>
		/// The object every property below reads from and writes to. It is set once in the
		/// constructor and not reassigned anywhere in this class.
		/// </summary>
		LSRRoasterConfig2_0x _lsrConfigFile;

		/// <summary>
		/// Passes the same argument to the base constructor and also stores it here for the
		/// forwarding properties of this class.
		/// </summary>
		public ConfigWrapper2_0(LSRRoasterConfig2_0x cw2wrap) : base(cw2wrap)
		{
			_lsrConfigFile = cw2wrap;
		}
		/// <summary>
		/// Has only a getter and is left out of all three MakeAll name lists, so it stays visible
		/// and read-only whatever those methods do.
		/// </summary>
		[Browsable(true), ReadOnly(true), Description("Configuration Revision"),
			Category("General"), DisplayName("Configuration Revision")]
		public string FileRev
		{
			get { return _lsrConfigFile.ObjectRev; }
		}
		/// <summary>
		/// Setters like this one write straight through to the wrapped object. ReadOnly(true) only
		/// tells a property editor not to offer editing; it does not stop code from calling the
		/// setter.
		/// </summary>
		[Browsable(true), ReadOnly(true), Description("All temperatures shown will be in Deg C (Deg F if disabled)"),
			Category("General"), DisplayName("Deg C Enabled")]
		public bool DegCEnabled
		{
			get { return _lsrConfigFile.DegCEnabled; }
			set { _lsrConfigFile.DegCEnabled = value; }
		}
		[Browsable(true), ReadOnly(true), Description("The roaster uses the BCU control code."),
			Category("Operational"), DisplayName("BCU Enabled") ]
		public bool BCUEnabled
		{
			get { return _lsrConfigFile.BCUEnabled; }
			set { _lsrConfigFile.BCUEnabled = value; }
		}
		[Browsable(true), ReadOnly(true), Description("Auto Air Cool is enabled."),
			Category("Operational"), DisplayName("Auto Air Cool Enabled")]
		public bool AACOn
		{
			get { return _lsrConfigFile.AACOn; }
			set { _lsrConfigFile.AACOn = value; }
		}
		[Browsable(true), ReadOnly(true), Description("Auto Email generated at the end of a roast."),
			Category("Operational"), DisplayName("EoR Auto Email Enabled")]
		public bool AutoEmail
		{
			get { return _lsrConfigFile.AutoEmail; }
			set { _lsrConfigFile.AutoEmail = value; }
		}
		[Browsable(true), ReadOnly(true), Description("The audible buzzer will sound at the end of a roast."),
			Category("Operational"), DisplayName("Buzzer at EoR Enabled")]
		public bool BzrAtEOR
		{
			get { return _lsrConfigFile.BzrAtEOR; }
			set { _lsrConfigFile.BzrAtEOR = value; }
		}
		[Browsable(true), ReadOnly(true), Description("The automatic door will open at the end of a roast."),
			Category("Operational"), DisplayName("Auto Door Enabled")]
		public bool AutoDoor
		{
			get { return _lsrConfigFile.AutoDoor; }
			set { _lsrConfigFile.AutoDoor = value; }
		}
		[Browsable(true), ReadOnly(true), Description("The automatic door will open at the end of a roast."),
			Category("Operational"), DisplayName("Auto Hopper Enabled")]
		public bool AutoHopper
		{
			get { return _lsrConfigFile.AutoHopper; }
			set { _lsrConfigFile.AutoHopper = value; }
		}
		[Browsable(true), ReadOnly(true), Description("The roaster has an attached CSI system."),
			Category("System"), DisplayName("CSI System Enabled")]
		public bool CSIEnabled
		{
			get { return _lsrConfigFile.CSIEnabled; }
			set { _lsrConfigFile.CSIEnabled = value; }
		}
		[Browsable(true), ReadOnly(true), Description("The roaster has an attached Destoner system."),
			Category("System"), DisplayName("Destoner System Enabled")]
		public bool DestonerEn
		{
			get { return _lsrConfigFile.DestonerEn; }
			set { _lsrConfigFile.DestonerEn = value; }
		}
		[Browsable(true), ReadOnly(true), Description("The roaster has an attached discharge gate system."),
			Category("System"), DisplayName("Discharge Gate System Enabled")]
		public bool DischargeEn
		{
			get { return _lsrConfigFile.DischargeEn; }
			set { _lsrConfigFile.DischargeEn = value; }
		}
		/// <summary>
		/// Only a flag: this class does not rescale stored masses such as MaxBatchSz when it
		/// changes, and the getter returns the raw value.
		/// </summary>
		[Browsable(true), ReadOnly(true), Description("All mass units will be in kg (lbs if disabled)"),
			Category("General"), DisplayName("Mass in kg Enabled")]
		public bool MassKg
		{
			get { return _lsrConfigFile.MassKg; }
			set { _lsrConfigFile.MassKg = value; }
		}
		[Browsable(true), ReadOnly(true), Description("Track color change marker times when enabled."),
			Category("User"), DisplayName("Color Change Tracking Enabled")]
		public bool ColorChgOk
		{
			get { return _lsrConfigFile.ColorChgOk; }
			set { _lsrConfigFile.ColorChgOk = value; }
		}
		[Browsable(true), ReadOnly(true), Description("Track first crack marker times when enabled."),
			Category("User"), DisplayName("First Crack Tracking Enabled")]
		public bool s1stCrackOk
		{
			get { return _lsrConfigFile.s1stCrackOk; }
			set { _lsrConfigFile.s1stCrackOk = value; }
		}
		[Browsable(true), ReadOnly(true), Description("Track second crack marker times when enabled."),
			Category("User"), DisplayName("Second Crack Tracking Enabled")]
		public bool s2ndCrackOk
		{
			get { return _lsrConfigFile.s2ndCrackOk; }
			set { _lsrConfigFile.s2ndCrackOk = value; }
		}
		[Browsable(true), ReadOnly(true), Description("The roaster Automatic Door (AD) is enabled."),
			Category("System"), DisplayName("Auto Drop Enabled")]
		public bool AutoDropEn
		{
			get { return _lsrConfigFile.AutoDropEn; }
			set { _lsrConfigFile.AutoDropEn = value; }
		}
		/// <summary>
		/// Browsable(false) keeps this out of a property editor until MakeAllBrowsable runs. Per
		/// its description the value is a percentage times 100, so 2000 stands for 20.00% and 10000
		/// for 100.00%. The setter accepts any ushort and enforces neither that range nor that the
		/// minimum stays at or below CABUserPcntMx.
		/// </summary>
		[Browsable(false), ReadOnly(true), Description("CAB Allowed user percentage (2000-10000) %x100 minimum."),
			Category("System"), DisplayName("CAB Allowed percentage minimum.")]
		public ushort CABUserPcntMn
		{
			get { return _lsrConfigFile.CABUserPcntMn; }
			set { _lsrConfigFile.CABUserPcntMn = value; }
		}
		[Browsable(false), ReadOnly(true), Description("CAB Allowed user percentage (2000-10000) %x100 maximum."),
			Category("System"), DisplayName("CAB Allowed percentage maximum.")]
		public ushort CABUserPcntMx
		{
			get { return _lsrConfigFile.CABUserPcntMx; }
			set { _lsrConfigFile.CABUserPcntMx = value; }
		}
		/// <summary>
		/// Held in milliseconds in a ushort, so the largest storable threshold is 65535 ms, about
		/// 65.5 seconds.
		/// </summary>
		[Browsable(false), ReadOnly(true), Description("Purge Go to Open Gate Warning Threshold Setting (milliseconds)."),
			Category("System"), DisplayName("Purge Gate G2O Gate Waring.")]
		public ushort PG2OWarnThr
		{
			get { return _lsrConfigFile.PG2OWarnThr; }
			set { _lsrConfigFile.PG2OWarnThr = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Purge Go to Close Gate Warning Threshold Setting (milliseconds)."),
			Category("System"), DisplayName("Purge Gate G2C Gate Waring.")]
		public ushort PG2CWarnThr
		{
			get { return _lsrConfigFile.PG2CWarnThr; }
			set { _lsrConfigFile.PG2CWarnThr = value; }
		}
		/// <summary>
		/// Second-based timers held as ushort run from 0 to 65535 s, just over 18 hours; no upper
		/// bound below that is applied here.
		/// </summary>
		[Browsable(true), ReadOnly(true), Description("Charge Green Drop Timer (Seconds)"),
			Category("User"), DisplayName("Charge Green Time")]
		public ushort DrpGreenTmr
		{
			get { return _lsrConfigFile.DrpGreenTmr; }
			set { _lsrConfigFile.DrpGreenTmr = value; }
		}
		[Browsable(true), ReadOnly(true), Description("Post Roast / Door Open Timer (Seconds)"),
			Category("User"), DisplayName("Post Roast Time")]
		public ushort PstRoastTmr
		{
			get { return _lsrConfigFile.PstRoastTmr; }
			set { _lsrConfigFile.PstRoastTmr = value; }
		}
		[Browsable(true), ReadOnly(true), Description("Post Roast Cooling Timer (Seconds)"),
			Category("User"), DisplayName("Post Roast Cooling Time")]
		public ushort CoolTime
		{
			get { return _lsrConfigFile.CoolTime; }
			set { _lsrConfigFile.CoolTime = value; }
		}
		[Browsable(true), ReadOnly(true), Description("Chaff Quence On Time (Seconds)"),
			Category("User"), DisplayName("Chaff Quench Time")]
		public ushort ChfQTmr
		{
			get { return _lsrConfigFile.ChfQTmr; }
			set { _lsrConfigFile.ChfQTmr = value; }
		}
		/// <summary>
		/// Raw motor counts paired with CABMnCnts below; no ordering between the maximum and the
		/// minimum is checked in this class.
		/// </summary>
		[Browsable(false), ReadOnly(true), Description("CAB 100Pcnt Max Motor Counts Setpoint."),
			Category("System"), DisplayName("CAB 100% Max Motor Counts")]
		public ushort CABMxCnts
		{
			get { return _lsrConfigFile.CABMxCnts; }
			set { _lsrConfigFile.CABMxCnts = value; }
		}
		[Browsable(false), ReadOnly(true), Description("CAB 20Pcnt Min Motor Counts Setpoint."),
			Category("System"), DisplayName("CAB 20% Min Motor Counts")]
		public ushort CABMnCnts
		{
			get { return _lsrConfigFile.CABMnCnts; }
			set { _lsrConfigFile.CABMnCnts = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Circ 100Pcnt Max Motor Counts Setpoint."),
			Category("System"), DisplayName("CIRC 100% Max Motor Counts")]
		public ushort CIRMxCnts
		{
			get { return _lsrConfigFile.CIRMxCnts; }
			set { _lsrConfigFile.CIRMxCnts = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Circ 20Pcnt Min Motor Counts Setpoint."),
			Category("System"), DisplayName("CIRC 20% Min Motor Counts")]
		public ushort CIRMnCnts
		{
			get { return _lsrConfigFile.CIRMnCnts; }
			set { _lsrConfigFile.CIRMnCnts = value; }
		}
		/// <summary>
		/// Deg Fx10 means tenths of a degree Fahrenheit, so a stored 4255 reads as 425.5 °F, and
		/// the ushort limit of 65535 caps the value at 6553.5 °F. The value is passed through
		/// unscaled whatever DegCEnabled holds, and nothing here keeps TSBMinTmp below TSBMaxTmp.
		/// </summary>
		[Browsable(true), ReadOnly(true), Description("Thermal Standby Max Trigger Point (Deg Fx10)."),
			Category("User"), DisplayName("Thermal Standby Max Temperature")]
		public ushort TSBMaxTmp
		{
			get { return _lsrConfigFile.TSBMaxTmp; }
			set { _lsrConfigFile.TSBMaxTmp = value; }
		}
		[Browsable(true), ReadOnly(true), Description("Thermal Standby Min Trigger Point (Deg Fx10)."),
			Category("User"), DisplayName("Thermal Standby Min Temperature")]
		public ushort TSBMinTmp
		{
			get { return _lsrConfigFile.TSBMinTmp; }
			set { _lsrConfigFile.TSBMinTmp = value; }
		}
		[Browsable(true), ReadOnly(true), Description("Auto Air Cool Time (Seconds)."),
			Category("Operational"), DisplayName("Auto Air Cool Time")]
		public ushort ACTirValue
		{
			get { return _lsrConfigFile.ACTirValue; }
			set { _lsrConfigFile.ACTirValue = value; }
		}
		/// <summary>
		/// A distance below the end-of-roast temperature rather than an absolute temperature, still
		/// in tenths of a degree, so 150 means triggering 15.0 °F before EoR.
		/// </summary>
		[Browsable(true), ReadOnly(true), Description("Auto Air degrees before EoR Temperature Trigger Setpoint (Deg Fx10)."),
			Category("Operational"), DisplayName("Auto Air Cool Temperature")]
		public ushort AACDeb4EOR
		{
			get { return _lsrConfigFile.AACDeb4EOR; }
			set { _lsrConfigFile.AACDeb4EOR = value; }
		}
		[Browsable(true), ReadOnly(true), Description("Auto Hopper turn off time (Seconds)."),
			Category("Operational"), DisplayName("Auto Hopper Turn Off Time")]
		public ushort AHTimeSec
		{
			get { return _lsrConfigFile.AHTimeSec; }
			set { _lsrConfigFile.AHTimeSec = value; }
		}
		/// <summary>
		/// Gains are stored times 100, so a stored 250 is a gain of 2.50 and the finest step is
		/// 0.01. A ushort cannot hold a negative gain.
		/// </summary>
		[Browsable(false), ReadOnly(true), Description("Profile PID - Proportional Gain  x 100."),
			Category("Operational"), DisplayName("Profile Proportional Gain")]
		public ushort PID_P
		{
			get { return _lsrConfigFile.PID_P; }
			set { _lsrConfigFile.PID_P = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Profile PID - Integral Gain Gain  x 100."),
			Category("Operational"), DisplayName("Profile Integral Gain")]
		public ushort PID_I
		{
			get { return _lsrConfigFile.PID_I; }
			set { _lsrConfigFile.PID_I = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Profile PID - Derivative Gain  x 100."),
			Category("Operational"), DisplayName("Profile Derivative Gain")]
		public ushort PID_D
		{
			get { return _lsrConfigFile.PID_D; }
			set { _lsrConfigFile.PID_D = value; }
		}
        /// <summary>
        /// These warning thresholds sit beside the fault thresholds declared with a leading
        /// underscore. Nothing in this class checks that a warning value is below its matching
        /// fault value.
        /// </summary>
        [Browsable(false), ReadOnly(true), Description("Inlet Air Warning Temperature Threshold (Deg Fx10)."),
            Category("Operational"), DisplayName("Inlet Warning Temperature")]
        public ushort HMIInletWarn
        {
            get { return _lsrConfigFile.HMIInletWarn; }
            set { _lsrConfigFile.HMIInletWarn = value; }
        }
        [Browsable(false), ReadOnly(true), Description("Return Air Warning Temperature Threshold (Deg Fx10)."),
            Category("Operational"), DisplayName("Return Warning Temperature")]
        public ushort HMIRetAWarn
        {
            get { return _lsrConfigFile.HMIRetAWarn; }
            set { _lsrConfigFile.HMIRetAWarn = value; }
        }
        [Browsable(false), ReadOnly(true), Description("Bean Warning Temperature Threshold (Deg Fx10)."),
            Category("Operational"), DisplayName("Bean Warning Temperature")]
        public ushort HMIBeanWarn
        {
            get { return _lsrConfigFile.HMIBeanWarn; }
            set { _lsrConfigFile.HMIBeanWarn = value; }
        }
        /// <summary>
        /// The leading underscore is part of the public property name and of the strings the
        /// MakeAll methods pass, so a rename must change both or the lookup for this name fails.
        /// </summary>
        [Browsable(false), ReadOnly(true), Description("Inlet Air Fault Temperature Threshold (Deg Fx10)."),
            Category("System"), DisplayName("Inlet Air Fault Temperature")]
        public ushort _InletHighFlt
		{
			get { return _lsrConfigFile._InletHighFlt; }
			set { _lsrConfigFile._InletHighFlt = value; }
		}
        [Browsable(false), ReadOnly(true), Description("Return Air Fault Temperature Threshold (Deg Fx10)."),
			Category("System"), DisplayName("Return Air Fault Temperature")]
		public ushort _RetHighFlt
		{
			get { return _lsrConfigFile._RetHighFlt; }
			set { _lsrConfigFile._RetHighFlt = value; }
		}
        [Browsable(false), ReadOnly(true), Description("Bean Fault Temperature Threshold (Deg Fx10)."),
			Category("System"), DisplayName("Bean Fault Temperature")]
		public ushort _beanHiFlt
		{
			get { return _lsrConfigFile._beanHiFlt; }
			set { _lsrConfigFile._beanHiFlt = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Ignite CAB Speed (Counts)."),
			Category("System"), DisplayName("CAB Ignite Speed")]
		public ushort _IgntCABSpeed
		{
			get { return _lsrConfigFile._IgntCABSpeed; }
			set { _lsrConfigFile._IgntCABSpeed = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Ignite CIRC Speed (Counts)."),
			Category("Operational"), DisplayName("CIRC Ignite Speed")]
		public ushort _IgntCIRCSpeed
		{
			get { return _lsrConfigFile._IgntCIRCSpeed; }
			set { _lsrConfigFile._IgntCIRCSpeed = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Stack Air Fault Threshold (Deg Fx10)."),
			Category("System"), DisplayName("Stack Fault Temperature")]
		public ushort _stkHighFlt
		{
			get { return _lsrConfigFile._stkHighFlt; }
			set { _lsrConfigFile._stkHighFlt = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Stack Air Waring Threshold (Deg Fx10)."),
			Category("Operational"), DisplayName("Stack Fault Temperature")]
		public ushort HMIStkWarn
		{
			get { return _lsrConfigFile.HMIStkWarn; }
			set { _lsrConfigFile.HMIStkWarn = value; }
		}
		[Browsable(true), ReadOnly(true), Description("Auto Thermal Standby Shut Off Count."),
			Category("User"), DisplayName("Thermal Standby Count")]
		public ushort ShutOffCnt
		{
			get { return _lsrConfigFile.ShutOffCnt; }
			set { _lsrConfigFile.ShutOffCnt = value; }
		}
		/// <summary>
		/// Like AACDeb4EOR, a delta below EoR in tenths of a degree: 200 triggers the fan 20.0 °F
		/// before EoR.
		/// </summary>
		[Browsable(true), ReadOnly(true), Description("Cooling Fan auto trigger deg before EOR (Delta Deg Fx10)."),
			Category("User"), DisplayName("Cooling Fan Pre EoR Temperature")]
		public ushort CooFanTrig
		{
			get { return _lsrConfigFile.CooFanTrig; }
			set { _lsrConfigFile.CooFanTrig = value; }
		}
		/// <summary>
		/// The five BCIBS and five BCCT properties form two tables keyed at 20, 40, 60, 80 and 100
		/// percent. Each entry is a separate field on the wrapped object, and none is derived from
		/// or checked against another here.
		/// </summary>
		[Browsable(false), ReadOnly(true), Description("Batch Correction IBS Setting at 20% (Percent)."),
			Category("Operational"), DisplayName("IBS Correction @ 20%")]
		public ushort BCIBS20
		{
			get { return _lsrConfigFile.BCIBS20; }
			set { _lsrConfigFile.BCIBS20 = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Batch Correction IBS Setting at 40% (Percent)."),
			Category("Operational"), DisplayName("IBS Correction @ 40%")]
		public ushort BCIBS40
		{
			get { return _lsrConfigFile.BCIBS40; }
			set { _lsrConfigFile.BCIBS40 = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Batch Correction IBS Setting at 60% (Percent)."),
			Category("Operational"), DisplayName("IBS Correction @ 60%")]
		public ushort BCIBS60
		{
			get { return _lsrConfigFile.BCIBS60; }
			set { _lsrConfigFile.BCIBS60 = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Batch Correction IBS Setting at 80% (Percent)."),
			Category("Operational"), DisplayName("IBS Correction @ 80%")]
		public ushort BCIBS80
		{
			get { return _lsrConfigFile.BCIBS80; }
			set { _lsrConfigFile.BCIBS80 = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Batch Correction IBS Setting at 100% (Percent)."),
			Category("Operational"), DisplayName("IBS Correction @ 100%")]
		public ushort BCIBS100
		{
			get { return _lsrConfigFile.BCIBS100; }
			set { _lsrConfigFile.BCIBS100 = value; }
		}
		/// <summary>
		/// Charge-temperature table entries use the same tenths-of-a-degree scale as the other Deg
		/// Fx10 values, so 3950 is 395.0 °F.
		/// </summary>
		[Browsable(false), ReadOnly(true), Description("Batch Correction Charge Temperature at 20% (Deg Fx10)."),
			Category("Operational"), DisplayName("Batch Charge Temp Correction @ 20%")]
		public ushort BCCT20
		{
			get { return _lsrConfigFile.BCCT20; }
			set { _lsrConfigFile.BCCT20 = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Batch Correction Charge Temperature at 40% (Deg Fx10)."),
			Category("Operational"), DisplayName("Batch Charge Temp Correction @ 40%")]
		public ushort BCCT40
		{
			get { return _lsrConfigFile.BCCT40; }
			set { _lsrConfigFile.BCCT40 = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Batch Correction Charge Temperature at 60% (Deg Fx10)."),
			Category("Operational"), DisplayName("Batch Charge Temp Correction @ 60%")]
		public ushort BCCT60
		{
			get { return _lsrConfigFile.BCCT60; }
			set { _lsrConfigFile.BCCT60 = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Batch Correction Charge Temperature at 80% (Deg Fx10)."),
			Category("Operational"), DisplayName("Batch Charge Temp Correction @ 80%")]
		public ushort BCCT80
		{
			get { return _lsrConfigFile.BCCT80; }
			set { _lsrConfigFile.BCCT80 = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Batch Correction Charge Temperature at 100% (Deg Fx10)."),
			Category("Operational"), DisplayName("Batch Charge Temp Correction @ 100%")]
		public ushort BCCT100
		{
			get { return _lsrConfigFile.BCCT100; }
			set { _lsrConfigFile.BCCT100 = value; }
		}
		/// <summary>
		/// Lbs x 10 means 1500 stands for 150.0 lb and the largest storable size is 6553.5 lb. It
		/// is not converted when MassKg is set.
		/// </summary>
		[Browsable(false), ReadOnly(true), Description("Roaster Maximum Batch Size (Lbs x 10)."),
			Category("System"), DisplayName("Max Batch Size")]
		public ushort MaxBatchSz
		{
			get { return _lsrConfigFile.MaxBatchSz; }
			set { _lsrConfigFile.MaxBatchSz = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Time the Auto Gate will remain open (Seconds)."),
			Category("System"), DisplayName("Auto Gate Stay Open Time")]
		public ushort AGStayOPNTm
		{
			get { return _lsrConfigFile.AGStayOPNTm; }
			set { _lsrConfigFile.AGStayOPNTm = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Time the Destoner will remain on (Seconds)."),
			Category("System"), DisplayName("Destoner Stay On Time")]
		public ushort DSStayONTm
		{
			get { return _lsrConfigFile.DSStayONTm; }
			set { _lsrConfigFile.DSStayONTm = value; }
		}
		/// <summary>
		/// A delta before EoR in tenths of a degree, the same scale as AACDeb4EOR and CooFanTrig.
		/// </summary>
		[Browsable(false), ReadOnly(true), Description("CSI System Start Trigger Temperature before EOR (Delta Deg Fx10)."),
			Category("System"), DisplayName("Destoner Pre EoR Temperature Trigger")]
		public ushort CSIDB4EOR
		{
			get { return _lsrConfigFile.CSIDB4EOR; }
			set { _lsrConfigFile.CSIDB4EOR = value; }
		}
		[Browsable(false), ReadOnly(true), Description("CSI System Incineration Duration (Seconds)."),
			Category("System"), DisplayName("CSI System Incineration Time " )]
		public ushort CSIDuration
		{
			get { return _lsrConfigFile.CSIDuration; }
			set { _lsrConfigFile.CSIDuration = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Cooling Target Threshold (Delta Def Fx10)."),
			Category("System"), DisplayName("Cooling Target Threshold " )]
		public ushort CoolTrgSP
		{
			get { return _lsrConfigFile.CoolTrgSP; }
			set { _lsrConfigFile.CoolTrgSP = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Air Cool Maximum Threshold (Def Fx10)."),
			Category("System"), DisplayName("Air Cool Maximum Threshold")]
		public ushort ACMaxTemp
		{
			get { return _lsrConfigFile.ACMaxTemp; }
			set { _lsrConfigFile.ACMaxTemp = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Air Cool CIRC Maximum Value (Counts)."),
			Category("System"), DisplayName("Air Cool CIRC Maximum")]
		public ushort ACCIRCMax
		{
			get { return _lsrConfigFile.ACCIRCMax; }
			set { _lsrConfigFile.ACCIRCMax = value; }
		}
		[Browsable(false), ReadOnly(true), Description("Air Cool CAB Maximum Value (Counts)."),
			Category("System"), DisplayName("Air Cool CAB Maximum")]
		public ushort ACCABMax
		{
			get { return _lsrConfigFile.ACCABMax; }
			set { _lsrConfigFile.ACCABMax = value; }
		}

		/// <summary>
		/// Sets Browsable to true, by name, on the 66 properties that have setters, which is every
		/// property except FileRev. A property added to the class keeps its declared Browsable
		/// value unless its name is added here. A name that no longer matches a property makes
		/// MakeBrowsable throw, and the names after it in the list are then not processed.
		/// </summary>
		public virtual void MakeAllBrowsable()
		{
			// Names are plain strings checked only at run time, so each must match a property
			// declared above exactly, including case and any leading underscore.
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
			MakeBrowsable("ACMaxTemp");
			MakeBrowsable("ACCIRCMax");
			MakeBrowsable("ACCABMax");
		}

		/// <summary>
		/// Clears ReadOnly on the same 66 names, in the same order, as MakeAllBrowsable, so the
		/// three lists must be kept in step. It does not unhide properties declared
		/// Browsable(false), so showing every field as editable also needs MakeAllBrowsable.
		/// </summary>
		public virtual void MakeAllEditable()
		{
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
		}

		/// <summary>
		/// Sets ReadOnly back to true on the same names, returning them to their declared state.
		/// Browsable flags are left as they are, so properties made visible stay visible but
		/// locked.
		/// </summary>
		public virtual void MakeAllNotEditable()
		{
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
		}

		/// <summary>
		/// Rewrites the shared BrowsableAttribute instance that TypeDescriptor returns for the
		/// named property of ConfigWrapper2_0. BrowsableAttribute exposes no public setter, so the
		/// code writes its compiler-generated backing field through reflection. Because the lookup
		/// uses the type rather than this object, the change is not limited to this instance.
		/// </summary>
		private void MakeBrowsable(string FieldName)
		{
			// The indexer returns null for a name that matches no property, and the Attributes
			// access then throws NullReferenceException before anything is changed.
			BrowsableAttribute attr = (BrowsableAttribute)TypeDescriptor.GetProperties(typeof(ConfigWrapper2_0))[FieldName].Attributes[typeof(BrowsableAttribute)];
			// On .NET the flag lives in the backing field of BrowsableAttribute.Browsable.
			FieldInfo fld = attr.GetType().GetField("<Browsable>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);
			// If the runtime's attribute class keeps the flag under a different field name,
			// GetField returns null and this call throws NullReferenceException rather than
			// silently doing nothing.
			fld.SetValue(attr, true);
		}

		/// <summary>
		/// Same technique as MakeBrowsable, applied to ReadOnlyAttribute. Writing false into
		/// IsReadOnly is what lets a property editor accept input for the property.
		/// </summary>
		private void MakeEditable(string FieldName)
		{
			ReadOnlyAttribute attr = (ReadOnlyAttribute)TypeDescriptor.GetProperties(typeof(ConfigWrapper2_0))[FieldName].Attributes[typeof(ReadOnlyAttribute)];
			// On .NET the flag lives in the backing field of ReadOnlyAttribute.IsReadOnly.
			FieldInfo fld = attr.GetType().GetField("<IsReadOnly>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);
			// False means editable here, because the stored flag is IsReadOnly, the inverse of
			// editability.
			fld.SetValue(attr, false);
		}

		/// <summary>
		/// Mirror of MakeEditable that writes true. It repeats the lookup and field name rather
		/// than sharing them, so a change to either must be made in both methods.
		/// </summary>
		private void MakeNotEditable(string FieldName)
		{
			// Fails in the same way as MakeEditable when the name matches no property.
			ReadOnlyAttribute attr = (ReadOnlyAttribute)TypeDescriptor.GetProperties(typeof(ConfigWrapper2_0))[FieldName].Attributes[typeof(ReadOnlyAttribute)];
			FieldInfo fld = attr.GetType().GetField("<IsReadOnly>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);
			// True restores the read-only state every property is declared with.
			fld.SetValue(attr, true);
		}
	}
}
