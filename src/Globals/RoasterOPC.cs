/*
 * Defines string constants for OPC tag names, one per field, with no logic. Every value spells its
 * constant's name without the _TAG suffix, in mixed case, and the value string is the tag text, so
 * it is kept exactly as spelled. Because these are const, each value is compiled into any assembly
 * that uses it, so changing one means rebuilding those assemblies.
 */
namespace roaster_core.Globals
{
    public class RoasterOPC
    {
        /// <summary>
        /// The first seven values carry no OPC prefix; every value from OPCBeanTemp on begins with
        /// OPC.
        /// </summary>
        public const string CFLIBREVISION_TAG = "CFLibRevision";
        public const string DLDEVICEID_TAG = "DLDeviceID";
        public const string HMILIBREVISION_TAG = "HMILibRevision";
        public const string HMISOFTWAREPN_TAG = "HMISoftwarePN";
        public const string HMIVER_TAG = "HMIVer";
        public const string PLCPARTNO_TAG = "PLCPartNo";
        public const string PLCREVSTRING_TAG = "PLCRevString";
        public const string OPCBEANTEMP_TAG = "OPCBeanTemp";
        public const string OPCBEANTEMPROR_TAG = "OPCBeanTempRoR";
        public const string OPCINLETAIRTEMP_TAG = "OPCInletAirTemp";
        public const string OPCRETURNAIRTEMP_TAG = "OPCReturnAirTemp";
        public const string OPCSTACKTEMP_TAG = "OPCStackTemp";
        public const string OPCBURNERPCNT_TAG = "OPCBurnerPcnt";
        /// <summary>
        /// OPCResetWarnings and OPCAxResetFaultsNWarn are separate tags with separate values.
        /// </summary>
        public const string OPCRESETWARNINGS_TAG = "OPCResetWarnings";
        public const string OPCROASTERSTATE_TAG = "OPCRoasterState";
        public const string OPCWARNINGEXISTS_TAG = "OPCWarningExists";
        public const string OPCFAULTF0EXISTS_TAG = "OPCFaultF0Exists";
        public const string OPCFAULTF1EXISTS_TAG = "OPCFaultF1Exists";
        public const string OPCDEGCENABLED_TAG = "OPCDegCEnabled";
        public const string OPCMASSKG_TAG = "OPCMassKg";
        public const string OPCADBTNDISABLE_TAG = "OPCADBtnDisable";
        public const string OPCDROPGRNDISABLE_TAG = "OPCDropGrnDisable";
        public const string OPCTSHIGH_TAG = "OPCTSHigh";
        public const string OPCTSLOW_TAG = "OPCTSLow";
        public const string OPCCOOLINGPADDLEON_TAG = "OPCCoolingPaddleOn";
        public const string OPCCOOLINGFANON_TAG = "OPCCoolingFanOn";
        public const string OPCAUTOGATEOPEN_TAG = "OPCAutoGateOpen";
        public const string OPCCHGGATE2OPEN_TAG = "OPCchgGate2Open";
        public const string OPCGREENDROP_TAG = "OPCGreenDrop";
        public const string OPCROASTING_TAG = "OPCRoasting";
        public const string OPCRUNNIGRECIPE_TAG = "OPCRunnigRecipe";
        public const string OPCROASTTIMESEC_TAG = "OPCRoastTimeSec";
        public const string OPCROASTMODE_TAG = "OPCRoastMode";
        public const string OPCCURRENTROASTBATCHID_TAG = "OPCCurrentRoastBatchID";
        public const string OPCCURVETEMP_TAG = "OPCCurveTemp";
        public const string OPCCOLORCHANGEON_TAG = "OPCColorChangeOn";
        public const string OPCFIRSTCRACKON_TAG = "OPCFirstCrackOn";
        public const string OPCSECONDCRACKON_TAG = "OPCSecondCrackOn";
        /// <summary>
        /// The three roast log tags differ only in their final digit.
        /// </summary>
        public const string OPCROASTLOG1_TAG = "OPCRoastLog1";
        public const string OPCROASTLOG2_TAG = "OPCRoastLog2";
        public const string OPCROASTLOG3_TAG = "OPCRoastLog3";
        public const string OPCCHARGEROASTER_TAG = "OPCChargeRoaster";
        public const string OPCENDROAST_TAG = "OPCEndRoast";
        public const string OPCPRODUCTNAME_TAG = "OPCProductName";
        public const string OPCSTARTROASTTC_TAG = "OPCStartRoastTC";
        public const string OPCSTOPROASTTC_TAG = "OPCStopRoastTC";
        /// <summary>
        /// The four recipe-load tags share the OPCLoad or OPCRecipeNameToLoad naming and are listed
        /// together.
        /// </summary>
        public const string OPCRECIPENAMETOLOAD_TAG = "OPCRecipeNameToLoad";
        public const string OPCLOADRECIPE_TAG = "OPCLoadRecipe";
        public const string OPCLOADRECIPECOMPLETE_TAG = "OPCLoadRecipeComplete";
        public const string OPCLOADFAILCODE_TAG = "OPCLoadFailCode";
        public const string OPCCHARGETEMP_TAG = "OPCChargeTemp";
        public const string OPCENDPOINTTEMP_TAG = "OPCEndPointTemp";
        public const string OPCBATCHSIZE_TAG = "OPCBatchSize";
        public const string OPCAIRCOOLTIME_TAG = "OPCAirCoolTime";
        public const string OPCAIRCOOLTRIGGER_TAG = "OPCAirCoolTrigger";
        public const string OPCINITALBURNER_TAG = "OPCInitalBurner";
        public const string OPCACON_TAG = "OPCACOn";
        /// <summary>
        /// Every value from here on begins with OPCAx.
        /// </summary>
        public const string OPCAXMPLCCOMMSOK_TAG = "OPCAxMPLCCOMMsOk";
        public const string OPCAXSWESTOPTRIGGERED_TAG = "OPCAxSWESTOPTriggered";
        public const string OPCAXRESETFAULTSNWARN_TAG = "OPCAxResetFaultsNWarn";
        public const string OPCAXSITECALMODE_TAG = "OPCAxSiteCalMode";
        public const string OPCAXISINTERLOCKED_TAG = "OPCAxIsInterlocked";
        public const string OPCAXINTERLOCKPAUSE_TAG = "OPCAxInterlockPause";
        public const string OPCAXCLEARINTERLOCKPAUSE_TAG = "OPCAxClearInterlockPause";
        /// <summary>
        /// The destoner and hopper gates use the same six suffixes in the same order: GateGoOpen,
        /// GCmdOpen, GEn, GFlt, GSWClose, GSWOpen. Swapping the prefix finds the matching tag for
        /// the other gate.
        /// </summary>
        public const string OPCAXDESTONERGATEGOOPEN_TAG = "OPCAxDestonerGateGoOpen";
        public const string OPCAXDESTONERGCMDOPEN_TAG = "OPCAxDestonerGCmdOpen";
        public const string OPCAXDESTONERGEN_TAG = "OPCAxDestonerGEn";
        public const string OPCAXDESTONERGFLT_TAG = "OPCAxDestonerGFlt";
        public const string OPCAXDESTONERGSWCLOSE_TAG = "OPCAxDestonerGSWClose";
        public const string OPCAXDESTONERGSWOPEN_TAG = "OPCAxDestonerGSWOpen";
        public const string OPCAXHOPPERGATEGOOPEN_TAG = "OPCAxHopperGateGoOpen";
        public const string OPCAXHOPPERGCMDOPEN_TAG = "OPCAxHopperGCmdOpen";
        public const string OPCAXHOPPERGEN_TAG = "OPCAxHopperGEn";
        public const string OPCAXHOPPERGFLT_TAG = "OPCAxHopperGFlt";
        public const string OPCAXHOPPERGSWCLOSE_TAG = "OPCAxHopperGSWClose";
        public const string OPCAXHOPPERGSWOPEN_TAG = "OPCAxHopperGSWOpen";
        /// <summary>
        /// The hopper and CTray scale blocks share their suffixes in the same order, except
        /// SCBeanDetected, which only the hopper has.
        /// </summary>
        public const string OPCAXHOPPERSCEN_TAG = "OPCAxHopperSCEn";
        public const string OPCAXHOPPERSCFLT_TAG = "OPCAxHopperSCFlt";
        public const string OPCAXHOPPERGROSSWT_TAG = "OPCAxHopperGrossWt";
        public const string OPCAXHOPPERNETWT_TAG = "OPCAxHopperNetWt";
        public const string OPCAXHOPPERPEAKWT_TAG = "OPCAxHopperPeakWt";
        public const string OPCAXHOPPERSCCONFIDENCE_TAG = "OPCAxHopperSCConfidence";
        public const string OPCAXHOPPERSCNTMODE_TAG = "OPCAxHopperSCNTMode";
        public const string OPCAXHOPPERSCOP_TAG = "OPCAxHopperSCOp";
        public const string OPCAXHOPPERSCSTABLE_TAG = "OPCAxHopperSCStable";
        public const string OPCAXHOPPERSCBEANDETECTED_TAG = "OPCAxHopperSCBeanDetected";
        public const string OPCAXHOPPERSCTARE_TAG = "OPCAxHopperSCTare";
        public const string OPCAXHOPPERSCSETGROSSMD_TAG = "OPCAxHopperSCSetGrossMd";
        public const string OPCAXCTRAYSCEN_TAG = "OPCAxCTraySCEn";
        public const string OPCAXCTRAYSCFLT_TAG = "OPCAxCTraySCFlt";
        public const string OPCAXCTRAYGROSSWT_TAG = "OPCAxCTrayGrossWt";
        public const string OPCAXCTRAYNETWT_TAG = "OPCAxCTrayNetWt";
        public const string OPCAXCTRAYPEAKWT_TAG = "OPCAxCTrayPeakWt";
        public const string OPCAXCTRAYSCCONFIDENCE_TAG = "OPCAxCTraySCConfidence";
        public const string OPCAXCTRAYSCNTMODE_TAG = "OPCAxCTraySCNTMode";
        public const string OPCAXCTRAYSCOP_TAG = "OPCAxCTraySCOp";
        public const string OPCAXCTRAYSCSTABLE_TAG = "OPCAxCTraySCStable";
        public const string OPCAXCTRAYSCTARE_TAG = "OPCAxCTraySCTare";
        public const string OPCAXCTRAYSCSETGROSSMD_TAG = "OPCAxCTraySCSetGrossMd";
        /// <summary>
        /// The hopper and CTray calibration blocks each hold the same seven suffixes in the same
        /// order, from SCScaleReset to SCSetMaxScale.
        /// </summary>
        public const string OPCAXHOPPERSCSCALERESET_TAG = "OPCAxHopperSCScaleReset";
        public const string OPCAXHOPPERSCACTMIN_TAG = "OPCAxHopperSCActMin";
        public const string OPCAXHOPPERSCACTMAX_TAG = "OPCAxHopperSCActMax";
        public const string OPCAXHOPPERSCSCALEMINSET_TAG = "OPCAxHopperSCScaleMinSet";
        public const string OPCAXHOPPERSCSCALEMAXSET_TAG = "OPCAxHopperSCScaleMaxSet";
        public const string OPCAXHOPPERSCSETMINSCALE_TAG = "OPCAxHopperSCSetMinScale";
        public const string OPCAXHOPPERSCSETMAXSCALE_TAG = "OPCAxHopperSCSetMaxScale";
        public const string OPCAXCTRAYSCSCALERESET_TAG = "OPCAxCTraySCScaleReset";
        public const string OPCAXCTRAYSCACTMIN_TAG = "OPCAxCTraySCActMin";
        public const string OPCAXCTRAYSCACTMAX_TAG = "OPCAxCTraySCActMax";
        public const string OPCAXCTRAYSCSCALEMINSET_TAG = "OPCAxCTraySCScaleMinSet";
        public const string OPCAXCTRAYSCSCALEMAXSET_TAG = "OPCAxCTraySCScaleMaxSet";
        public const string OPCAXCTRAYSCSETMINSCALE_TAG = "OPCAxCTraySCSetMinScale";
        public const string OPCAXCTRAYSCSETMAXSCALE_TAG = "OPCAxCTraySCSetMaxScale";
    }
}
