/*
 * Loads, copies, converts and saves a roaster configuration held as an LSRRoasterConfig2_4 object,
 * and keeps a ConfigWrapper2_4 built over that same object in Configs_wr. A loaded file is
 * accepted only when the object reports ObjectRev "2.4". Merge pulls settings from older
 * configuration classes by copying fields one by one into the current object; v1.x data first
 * passes through a temporary v2.0x configuration. Every merge copy ends by clearing _issaved, and
 * SaveFile writes the object only when a target file is given.
 */
using LSRBeijeriXCFLib;
using System;
using System.IO;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// Fields that a merge does not copy keep whatever value the object already had, either from
    /// the loaded file or from a freshly constructed LSRRoasterConfig2_4.
    /// </summary>
    public class LSR2_4Configs : LSR2xConfigsBase
    {
        ////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Data members
        protected LSRRoasterConfig2_4 _lsrConfigFile = null;

        /// <summary>
        /// Stays null when a stream load is rejected; otherwise it is rebuilt each time JSONFile is
        /// assigned, so it wraps the current object rather than an earlier one.
        /// </summary>
        public ConfigWrapper2_4 Configs_wr { get; private set; } = null;
        ////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Properties
        public LSRRoasterConfig2_4 JSONFile
        {
            get { return _lsrConfigFile; }
            set
            {
                // Assigning through this setter is what keeps Configs_wr in step; code that writes
                // _lsrConfigFile directly, as FileTypeTestNLoad does, leaves the existing wrapper
                // in place.
                _lsrConfigFile = value;
                Configs_wr = new ConfigWrapper2_4(_lsrConfigFile);
            }
        }
        ////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Constructor/Destructors
        /// <summary>
        /// Create a config object from file 
        /// </summary>
        /// <param name="Stream2Open"> Stream of file </param>
        public LSR2_4Configs(Stream Stream2Open) : base(Stream2Open)
        {
            // When _fileTypeCorrect is false after the base constructor, Configs_wr stays null, so
            // callers must check it before use.
            if (_fileTypeCorrect)
            {
                Configs_wr = new ConfigWrapper2_4(_lsrConfigFile);
            }
        }

        /// <summary>
        /// Create a config copy 
        /// </summary>
        /// <param name="Config2Copy"> If not null, the copy is made from this passed file </param>
        public LSR2_4Configs(LSR2_4Configs Config2Copy = null)
            : base(Config2Copy)
        {
            // A null argument gives a fresh default configuration; otherwise the copy takes
            // ShallowCopy of the source's JSONFile, and if that property is null the call throws
            // NullReferenceException.
            if (Config2Copy != null)
            {
                // Going through the JSONFile setter builds a new Configs_wr over the copied object
                // instead of sharing the source's wrapper.
                JSONFile = Config2Copy.JSONFile.ShallowCopy();
            }
            else
            {
                // Both branches assign through the setter, so an instance built by this
                // constructor always ends with a non-null Configs_wr.
                JSONFile = new LSRRoasterConfig2_4();
            }
        }
        ////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Methods
        /// <summary>
        /// Copies all relevant information from a v1.x, v2.0x or v2.1 file. 
        /// </summary>
        /// <param name="Config2Convert"> Config file to copy from. </param>
        public override void Merge(LSR2xConfigsBase Config2Convert)
        {
            // Branches are tested in order and the first type match wins; a null argument or any
            // other subclass falls through to the exception.
            if (Config2Convert is LSR1_xConfigs_2xMasq)
            {
                // The as cast cannot yield null here because the is test just succeeded.
                var tmpConfig = Config2Convert as LSR1_xConfigs_2xMasq;
                // Temporary empty v2.0x config, used only as a conversion step.
                LSR2_0xConfigs conv2l2pt0 = new LSR2_0xConfigs((LSR2_0xConfigs)null);

                // The temporary v2.0x object is handed the v1.x config first, and Copy1XData reads
                // only its CF_File afterwards, so this call must come before the copy.
                conv2l2pt0.Merge(tmpConfig);
                Copy1XData(conv2l2pt0);
            }
            else if (Config2Convert is LSR2_0xConfigs)
            {
                var tmpConfig = Config2Convert as LSR2_0xConfigs;
                // v2.0x data is copied straight from its CF_File with no intermediate conversion.
                Copy2_0xData(tmpConfig);
            }
            else if (Config2Convert is LSR2_1Configs)
            {
                var tmpConfig = Config2Convert as LSR2_1Configs;
                Copy2_1Data(tmpConfig);
            }
            else
            {
                // Reached for null as well, since a null reference matches none of the is tests.
                throw new Exception("v2.4 can only merge from a v1.x or a v2.0x file");
            }
        }

        /// <summary>
        /// Copies only 14 settings; fields such as BCUEnabled, the PID gains or the BCIBS and BCCT
        /// values are left as they were before the merge.
        /// </summary>
        private void Copy1XData(LSR2_0xConfigs ConfigtoMerge)
        {
            // Values come from the temporary v2.0x object, so they are whatever its Merge produced
            // from the v1.x source.
            JSONFile.TSBMaxTmp = ConfigtoMerge.CF_File.TSBMaxTmp;
            JSONFile.TSBMinTmp = ConfigtoMerge.CF_File.TSBMinTmp;
            JSONFile.AHTimeSec = ConfigtoMerge.CF_File.AHTimeSec;
            JSONFile.DrpGreenTmr = ConfigtoMerge.CF_File.DrpGreenTmr;
            JSONFile.PstRoastTmr = ConfigtoMerge.CF_File.PstRoastTmr;
            JSONFile.ChfQTmr = ConfigtoMerge.CF_File.ChfQTmr;
            JSONFile.CoolTime = ConfigtoMerge.CF_File.CoolTime;
            JSONFile.AACOn = ConfigtoMerge.CF_File.AACOn;
            JSONFile.DegCEnabled = ConfigtoMerge.CF_File.DegCEnabled;
            JSONFile.BzrAtEOR = ConfigtoMerge.CF_File.BzrAtEOR;
            JSONFile.AutoEmail = ConfigtoMerge.CF_File.AutoEmail;
            JSONFile.AACDeb4EOR = ConfigtoMerge.CF_File.AACDeb4EOR;
            JSONFile.ACTirValue = ConfigtoMerge.CF_File.ACTirValue;
            JSONFile.RoasterID = ConfigtoMerge.CF_File.RoasterID;

            // Cleared after the copy, as in the other two copy methods, so a merge always leaves
            // the object marked as not saved.
            _issaved = false;
        }

        /// <summary>
        /// Copies 67 fields from a v2.0x config's CF_File: the same set Copy2_1Data uses without
        /// the six fields _RoasterMod, DrumSpeed, _IOScheme, CoolSpeed, _MPAEnabled and
        /// _PrcsQuenchEn, which keep their existing values.
        /// </summary>
        private void Copy2_0xData(LSR2_0xConfigs ConfigtoMerge)
        {
            JSONFile.DegCEnabled = ConfigtoMerge.CF_File.DegCEnabled;
            JSONFile.BCUEnabled = ConfigtoMerge.CF_File.BCUEnabled;
            JSONFile.AACOn = ConfigtoMerge.CF_File.AACOn;
            JSONFile.AutoEmail = ConfigtoMerge.CF_File.AutoEmail;
            JSONFile.BzrAtEOR = ConfigtoMerge.CF_File.BzrAtEOR;
            JSONFile.AutoDoor = ConfigtoMerge.CF_File.AutoDoor;
            JSONFile.AutoHopper = ConfigtoMerge.CF_File.AutoHopper;
            JSONFile.CSIEnabled = ConfigtoMerge.CF_File.CSIEnabled;
            JSONFile.DestonerEn = ConfigtoMerge.CF_File.DestonerEn;
            JSONFile.DischargeEn = ConfigtoMerge.CF_File.DischargeEn;
            JSONFile.MassKg = ConfigtoMerge.CF_File.MassKg;
            JSONFile.ColorChgOk = ConfigtoMerge.CF_File.ColorChgOk;
            JSONFile.s1stCrackOk = ConfigtoMerge.CF_File.s1stCrackOk;
            JSONFile.s2ndCrackOk = ConfigtoMerge.CF_File.s2ndCrackOk;
            JSONFile.AutoDropEn = ConfigtoMerge.CF_File.AutoDropEn;
            JSONFile.CABUserPcntMn = ConfigtoMerge.CF_File.CABUserPcntMn;
            JSONFile.CABUserPcntMx = ConfigtoMerge.CF_File.CABUserPcntMx;
            JSONFile.PG2OWarnThr = ConfigtoMerge.CF_File.PG2OWarnThr;
            JSONFile.PG2CWarnThr = ConfigtoMerge.CF_File.PG2CWarnThr;
            JSONFile.DrpGreenTmr = ConfigtoMerge.CF_File.DrpGreenTmr;
            JSONFile.PstRoastTmr = ConfigtoMerge.CF_File.PstRoastTmr;
            JSONFile.CoolTime = ConfigtoMerge.CF_File.CoolTime;
            JSONFile.ChfQTmr = ConfigtoMerge.CF_File.ChfQTmr;
            JSONFile.CABMxCnts = ConfigtoMerge.CF_File.CABMxCnts;
            JSONFile.CABMnCnts = ConfigtoMerge.CF_File.CABMnCnts;
            JSONFile.CIRMxCnts = ConfigtoMerge.CF_File.CIRMxCnts;
            JSONFile.CIRMnCnts = ConfigtoMerge.CF_File.CIRMnCnts;
            JSONFile.TSBMaxTmp = ConfigtoMerge.CF_File.TSBMaxTmp;
            JSONFile.TSBMinTmp = ConfigtoMerge.CF_File.TSBMinTmp;
            JSONFile.ACTirValue = ConfigtoMerge.CF_File.ACTirValue;
            JSONFile.AACDeb4EOR = ConfigtoMerge.CF_File.AACDeb4EOR;
            JSONFile.AHTimeSec = ConfigtoMerge.CF_File.AHTimeSec;
            JSONFile.PID_P = ConfigtoMerge.CF_File.PID_P;
            JSONFile.PID_I = ConfigtoMerge.CF_File.PID_I;
            JSONFile.PID_D = ConfigtoMerge.CF_File.PID_D;
            JSONFile.HMIInletWarn = ConfigtoMerge.CF_File.HMIInletWarn;
            JSONFile.HMIRetAWarn = ConfigtoMerge.CF_File.HMIRetAWarn;
            JSONFile.HMIBeanWarn = ConfigtoMerge.CF_File.HMIBeanWarn;
            JSONFile._InletHighFlt = ConfigtoMerge.CF_File._InletHighFlt;
            JSONFile._RetHighFlt = ConfigtoMerge.CF_File._RetHighFlt;
            JSONFile._beanHiFlt = ConfigtoMerge.CF_File._beanHiFlt;
            JSONFile._IgntCABSpeed = ConfigtoMerge.CF_File._IgntCABSpeed;
            JSONFile._IgntCIRCSpeed = ConfigtoMerge.CF_File._IgntCIRCSpeed;
            JSONFile._stkHighFlt = ConfigtoMerge.CF_File._stkHighFlt;
            JSONFile.HMIStkWarn = ConfigtoMerge.CF_File.HMIStkWarn;
            JSONFile.ShutOffCnt = ConfigtoMerge.CF_File.ShutOffCnt;
            JSONFile.CooFanTrig = ConfigtoMerge.CF_File.CooFanTrig;
            JSONFile.BCIBS20 = ConfigtoMerge.CF_File.BCIBS20;
            JSONFile.BCIBS40 = ConfigtoMerge.CF_File.BCIBS40;
            JSONFile.BCIBS60 = ConfigtoMerge.CF_File.BCIBS60;
            JSONFile.BCIBS80 = ConfigtoMerge.CF_File.BCIBS80;
            JSONFile.BCIBS100 = ConfigtoMerge.CF_File.BCIBS100;
            JSONFile.BCCT20 = ConfigtoMerge.CF_File.BCCT20;
            JSONFile.BCCT40 = ConfigtoMerge.CF_File.BCCT40;
            JSONFile.BCCT60 = ConfigtoMerge.CF_File.BCCT60;
            JSONFile.BCCT80 = ConfigtoMerge.CF_File.BCCT80;
            JSONFile.BCCT100 = ConfigtoMerge.CF_File.BCCT100;
            JSONFile.MaxBatchSz = ConfigtoMerge.CF_File.MaxBatchSz;
            JSONFile.AGStayOPNTm = ConfigtoMerge.CF_File.AGStayOPNTm;
            JSONFile.DSStayONTm = ConfigtoMerge.CF_File.DSStayONTm;
            JSONFile.CSIDB4EOR = ConfigtoMerge.CF_File.CSIDB4EOR;
            JSONFile.CSIDuration = ConfigtoMerge.CF_File.CSIDuration;
            JSONFile.CoolTrgSP = ConfigtoMerge.CF_File.CoolTrgSP;
            JSONFile.ACMaxTemp = ConfigtoMerge.CF_File.ACMaxTemp;
            JSONFile.ACCIRCMax = ConfigtoMerge.CF_File.ACCIRCMax;
            JSONFile.ACCABMax = ConfigtoMerge.CF_File.ACCABMax;
            JSONFile.RoasterID = ConfigtoMerge.CF_File.RoasterID;

            _issaved = false;
        }

        /// <summary>
        /// Copies 73 fields, all those in Copy2_0xData plus six more; a field added to
        /// LSRRoasterConfig2_4 needs its own line in each copy method that should carry it, or
        /// merges leave it untouched.
        /// </summary>
        private void Copy2_1Data(LSR2_1Configs ConfigtoMerge)
        {
            JSONFile.DegCEnabled = ConfigtoMerge.CF_File.DegCEnabled;
            JSONFile.BCUEnabled = ConfigtoMerge.CF_File.BCUEnabled;
            JSONFile.AACOn = ConfigtoMerge.CF_File.AACOn;
            JSONFile.AutoEmail = ConfigtoMerge.CF_File.AutoEmail;
            JSONFile.BzrAtEOR = ConfigtoMerge.CF_File.BzrAtEOR;
            JSONFile.AutoDoor = ConfigtoMerge.CF_File.AutoDoor;
            JSONFile.AutoHopper = ConfigtoMerge.CF_File.AutoHopper;
            JSONFile.CSIEnabled = ConfigtoMerge.CF_File.CSIEnabled;
            JSONFile.DestonerEn = ConfigtoMerge.CF_File.DestonerEn;
            JSONFile.DischargeEn = ConfigtoMerge.CF_File.DischargeEn;
            JSONFile.MassKg = ConfigtoMerge.CF_File.MassKg;
            JSONFile.ColorChgOk = ConfigtoMerge.CF_File.ColorChgOk;
            JSONFile.s1stCrackOk = ConfigtoMerge.CF_File.s1stCrackOk;
            JSONFile.s2ndCrackOk = ConfigtoMerge.CF_File.s2ndCrackOk;
            JSONFile.AutoDropEn = ConfigtoMerge.CF_File.AutoDropEn;
            JSONFile.CABUserPcntMn = ConfigtoMerge.CF_File.CABUserPcntMn;
            JSONFile.CABUserPcntMx = ConfigtoMerge.CF_File.CABUserPcntMx;
            JSONFile.PG2OWarnThr = ConfigtoMerge.CF_File.PG2OWarnThr;
            JSONFile.PG2CWarnThr = ConfigtoMerge.CF_File.PG2CWarnThr;
            JSONFile.DrpGreenTmr = ConfigtoMerge.CF_File.DrpGreenTmr;
            JSONFile.PstRoastTmr = ConfigtoMerge.CF_File.PstRoastTmr;
            JSONFile.CoolTime = ConfigtoMerge.CF_File.CoolTime;
            JSONFile.ChfQTmr = ConfigtoMerge.CF_File.ChfQTmr;
            JSONFile.CABMxCnts = ConfigtoMerge.CF_File.CABMxCnts;
            JSONFile.CABMnCnts = ConfigtoMerge.CF_File.CABMnCnts;
            JSONFile.CIRMxCnts = ConfigtoMerge.CF_File.CIRMxCnts;
            JSONFile.CIRMnCnts = ConfigtoMerge.CF_File.CIRMnCnts;
            JSONFile.TSBMaxTmp = ConfigtoMerge.CF_File.TSBMaxTmp;
            JSONFile.TSBMinTmp = ConfigtoMerge.CF_File.TSBMinTmp;
            JSONFile.ACTirValue = ConfigtoMerge.CF_File.ACTirValue;
            JSONFile.AACDeb4EOR = ConfigtoMerge.CF_File.AACDeb4EOR;
            JSONFile.AHTimeSec = ConfigtoMerge.CF_File.AHTimeSec;
            JSONFile.PID_P = ConfigtoMerge.CF_File.PID_P;
            JSONFile.PID_I = ConfigtoMerge.CF_File.PID_I;
            JSONFile.PID_D = ConfigtoMerge.CF_File.PID_D;
            JSONFile.HMIInletWarn = ConfigtoMerge.CF_File.HMIInletWarn;
            JSONFile.HMIRetAWarn = ConfigtoMerge.CF_File.HMIRetAWarn;
            JSONFile.HMIBeanWarn = ConfigtoMerge.CF_File.HMIBeanWarn;
            JSONFile._InletHighFlt = ConfigtoMerge.CF_File._InletHighFlt;
            JSONFile._RetHighFlt = ConfigtoMerge.CF_File._RetHighFlt;
            JSONFile._beanHiFlt = ConfigtoMerge.CF_File._beanHiFlt;
            JSONFile._IgntCABSpeed = ConfigtoMerge.CF_File._IgntCABSpeed;
            JSONFile._IgntCIRCSpeed = ConfigtoMerge.CF_File._IgntCIRCSpeed;
            JSONFile._stkHighFlt = ConfigtoMerge.CF_File._stkHighFlt;
            JSONFile.HMIStkWarn = ConfigtoMerge.CF_File.HMIStkWarn;
            JSONFile.ShutOffCnt = ConfigtoMerge.CF_File.ShutOffCnt;
            JSONFile.CooFanTrig = ConfigtoMerge.CF_File.CooFanTrig;
            JSONFile.BCIBS20 = ConfigtoMerge.CF_File.BCIBS20;
            JSONFile.BCIBS40 = ConfigtoMerge.CF_File.BCIBS40;
            JSONFile.BCIBS60 = ConfigtoMerge.CF_File.BCIBS60;
            JSONFile.BCIBS80 = ConfigtoMerge.CF_File.BCIBS80;
            JSONFile.BCIBS100 = ConfigtoMerge.CF_File.BCIBS100;
            JSONFile.BCCT20 = ConfigtoMerge.CF_File.BCCT20;
            JSONFile.BCCT40 = ConfigtoMerge.CF_File.BCCT40;
            JSONFile.BCCT60 = ConfigtoMerge.CF_File.BCCT60;
            JSONFile.BCCT80 = ConfigtoMerge.CF_File.BCCT80;
            JSONFile.BCCT100 = ConfigtoMerge.CF_File.BCCT100;
            JSONFile.MaxBatchSz = ConfigtoMerge.CF_File.MaxBatchSz;
            JSONFile.AGStayOPNTm = ConfigtoMerge.CF_File.AGStayOPNTm;
            JSONFile.DSStayONTm = ConfigtoMerge.CF_File.DSStayONTm;
            JSONFile.CSIDB4EOR = ConfigtoMerge.CF_File.CSIDB4EOR;
            JSONFile.CSIDuration = ConfigtoMerge.CF_File.CSIDuration;
            JSONFile.CoolTrgSP = ConfigtoMerge.CF_File.CoolTrgSP;
            JSONFile.ACMaxTemp = ConfigtoMerge.CF_File.ACMaxTemp;
            JSONFile.ACCIRCMax = ConfigtoMerge.CF_File.ACCIRCMax;
            JSONFile.ACCABMax = ConfigtoMerge.CF_File.ACCABMax;
            // These six assignments are the only ones a v2.0x merge does not perform.
            JSONFile._RoasterMod = ConfigtoMerge.CF_File._RoasterMod;
            JSONFile.DrumSpeed = ConfigtoMerge.CF_File.DrumSpeed;
            JSONFile._IOScheme = ConfigtoMerge.CF_File._IOScheme;
            JSONFile.CoolSpeed = ConfigtoMerge.CF_File.CoolSpeed;
            JSONFile._MPAEnabled = ConfigtoMerge.CF_File._MPAEnabled;
            JSONFile._PrcsQuenchEn = ConfigtoMerge.CF_File._PrcsQuenchEn;
            JSONFile.RoasterID = ConfigtoMerge.CF_File.RoasterID;

            _issaved = false;
        }

        /// <summary>
        /// Tests the input file to see if it is valid
        /// </summary>
        /// <returns> TRUE if valid, FALSE if invalid</returns>
        protected override bool FileTypeTestNLoad(StreamReader passedStream)
        {
            // Resetting the result first means any early exit or exception leaves the file marked
            // invalid.
            _fileTypeCorrect = false;
            _format = LSRFormatTypes.LSR2_1ConfigFormat;

            try
            {
                // When FileHandle is set, passedStream is ignored and the object is loaded through
                // LSR_LoadConfig; passedStream is read only when there is no FileHandle.
                if (FileHandle != null)
                {
                    // The loaded object goes into the backing field, not JSONFile, so no wrapper
                    // is built here; the stream constructor builds it afterwards.
                    _lsrConfigFile = LSRRoasterConfig2_4.LSR_LoadConfig(FileHandle);
                    // A null return from either loader leaves _fileTypeCorrect false without
                    // raising anything.
                    if (_lsrConfigFile != null)
                    {
                        // The check is an exact string comparison: an object reporting "2.1" or
                        // "2.40" is rejected, although _lsrConfigFile still keeps it.
                        if (_lsrConfigFile.ObjectRev == "2.4")
                            _fileTypeCorrect = true;
                    }
                }
                else
                {
                    _lsrConfigFile = LSRRoasterConfig2_4.StreamLoad(passedStream, true);
                    if (_lsrConfigFile != null)
                    {
                        if (_lsrConfigFile.ObjectRev == "2.4")
                            _fileTypeCorrect = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any load exception is logged with only its message and turned into a false
                // result instead of propagating.
                RalrinorLoggingStatic.LLog.AppLog.Error(ex.Message);
                _fileTypeCorrect = false;
            }

            return _fileTypeCorrect;
        }

        /// <summary>
        /// Saves the file. 
        /// </summary>
        /// <param name="fiNew"> Optional file pointer to save to different LOCATION. </param>
        protected override void SaveFile(FileInfo fiNew = null)
        {
            // Nothing is written when fiNew is null, even if a configuration is loaded; the object
            // is saved only to an explicitly given file.
            if ((_lsrConfigFile != null) && (fiNew != null))
            {
                _lsrConfigFile.LSR_SaveConfig(fiNew);
            }

            return;
        }
    }
}
