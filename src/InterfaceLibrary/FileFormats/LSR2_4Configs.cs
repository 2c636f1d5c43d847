/*
 * Loads, converts and saves revision "2.4" roaster configuration files. The base constructor runs
 * FileTypeTestNLoad, which fills _lsrConfigFile from either the file handle or the passed stream.
 * The constructor body then builds Configs_wr over that object, but only when the revision
 * matched. Merge copies settings in from older configuration objects. A 1.x source is first turned
 * into a temporary 2.0x object, while 2.0x and 2.1 sources are copied field by field. Every copy
 * leaves the object marked unsaved, and SaveFile writes the object back out through
 * LSR_SaveConfig.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using LSRBeijeriXCFLib;
using System.Linq;

namespace roaster_core.InterfaceLibrary.FileFormats
{
    public class LSR2_4Configs : LSR2xConfigsBase
    {
        /// <summary>
        /// Holds the loaded 2.4 configuration. FileTypeTestNLoad assigns it while the base
        /// constructor is still running, before this class's constructor body starts.
        /// </summary>
        protected LSRRoasterConfig2_4 _lsrConfigFile;
        /// <summary>
        /// Wrapper built over _lsrConfigFile. It is rebuilt whenever JSONFile is assigned, and it
        /// stays null when a stream load fails the revision check.
        /// </summary>
        public ConfigWrapper2_4 Configs_wr { get; private set; }

        public LSRRoasterConfig2_4 JSONFile
        {
            get { return _lsrConfigFile; }
            // Assigning a new configuration also replaces the wrapper, so Configs_wr never points
            // at an object that has been swapped out. Writing _lsrConfigFile directly skips this
            // step.
            set
            {
                _lsrConfigFile = value;
                Configs_wr = new ConfigWrapper2_4(_lsrConfigFile);
            }
        }

        /// <summary>
        /// By the time this body runs, the base constructor has already called the overridden
        /// FileTypeTestNLoad, so _fileTypeCorrect and _lsrConfigFile are set.
        /// </summary>
        public LSR2_4Configs(Stream Stream2Open) : base(Stream2Open) 
        {
            // No wrapper is made when the stream was unreadable, could not seek, failed to load,
            // or had a revision other than "2.4".
            if (_fileTypeCorrect)
            {
                Configs_wr = new ConfigWrapper2_4(_lsrConfigFile);
            }
        }

        /// <summary>
        /// With no source object given, this starts from a default configuration. With a source, it
        /// takes a shallow copy of the source's configuration object, so the two instances do not
        /// share that top-level object.
        /// </summary>
        public LSR2_4Configs(LSR2_4Configs Config2Copy = null) : base(Config2Copy)
        {
            if (Config2Copy != null)
            {
                // This goes through the JSONFile setter, so a wrapper over the copy is built here
                // too.
                JSONFile = Config2Copy.JSONFile.ShallowCopy();
            }
            else
            {
                JSONFile = new LSRRoasterConfig2_4();
            }
        }

        /// <summary>
        /// Picks the copy routine from the runtime type of the source. The order of the type checks
        /// decides which branch wins if one source type matches more than one of them.
        /// </summary>
        public override void Merge(LSR2xConfigsBase Config2Convert)
        {
            // A 1.x source is not copied directly. It is first converted into a fresh
            // LSR2_0xConfigs through that class's own Merge.
            if (Config2Convert is LSR1_xConfigs_2xMasq)
            {
                LSR1_xConfigs_2xMasq configsToConvert = Config2Convert as LSR1_xConfigs_2xMasq;

                LSR2_0xConfigs TempConfigs = new LSR2_0xConfigs();

                TempConfigs.Merge(configsToConvert);

                // Only the 14 fields listed in Copy1XData are taken from the converted object.
                // Every other 2.4 setting keeps its current value.
                Copy1XData(TempConfigs);
                return;
            }

            if (Config2Convert is LSR2_0xConfigs)
            {
                LSR2_0xConfigs configsToConvert = Config2Convert as LSR2_0xConfigs;
                Copy2_0xData(configsToConvert);
                return;
            }

            // A 2.1 source copies the same fields as a 2.0x source, plus six more.
            if (Config2Convert is LSR2_1Configs)
            {
                LSR2_1Configs configsToConvert = Config2Convert as LSR2_1Configs;
                Copy2_1Data(configsToConvert);
            }
            else
            {
                // Reached for any other source type, including null, because the type tests are
                // false for a null reference.
                throw new Exception("v2.4 can only merge from a v1.x or a v2.0x file");
            }
        }

        /// <summary>
        /// Copies 14 settings and leaves every other field of JSONFile untouched.
        /// </summary>
        private void Copy1XData(LSR2_0xConfigs ConfigtoMerge)
        {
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
            // Sets the backing field directly rather than IsSaved. No PropertyChanged event fires
            // and Updated is not stamped.
            _issaved = false;
        }

        /// <summary>
        /// Copies 67 settings from a 2.0x object. JSONFile fields that have no counterpart in the
        /// list keep their existing values.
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
            // Marks the object unsaved without raising IsSaved change notification.
            _issaved = false;
        }

        /// <summary>
        /// Copies the same 67 settings as Copy2_0xData, plus six settings from a 2.1 object, for 73
        /// in all.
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
            // These six assignments are the ones a 2.0x source does not supply.
            JSONFile._RoasterMod = ConfigtoMerge.CF_File._RoasterMod;
            JSONFile.DrumSpeed = ConfigtoMerge.CF_File.DrumSpeed;
            JSONFile._IOScheme = ConfigtoMerge.CF_File._IOScheme;
            JSONFile.CoolSpeed = ConfigtoMerge.CF_File.CoolSpeed;
            JSONFile._MPAEnabled = ConfigtoMerge.CF_File._MPAEnabled;
            JSONFile._PrcsQuenchEn = ConfigtoMerge.CF_File._PrcsQuenchEn;
            JSONFile.RoasterID = ConfigtoMerge.CF_File.RoasterID;
            // Like the other copy routines, this sets the field directly, so no change
            // notification is raised.
            _issaved = false;
        }

        /// <summary>
        /// Succeeds only when an object loads and its ObjectRev is exactly "2.4". Any other
        /// revision string, such as "2.40", fails.
        /// </summary>
        protected override bool FileTypeTestNLoad(StreamReader passedStream)
        {
            _fileTypeCorrect = false;
            // Format reports this value for this type whether or not the load succeeds.
            _format = LSRFormatTypes.LSR2_1ConfigFormat;

            try
            {
                // When a file handle is present, the configuration is read from that file and
                // passedStream is ignored.
                if (FileHandle != null)
                {
                    // On a revision mismatch _lsrConfigFile stays assigned, but _fileTypeCorrect
                    // stays false.
                    _lsrConfigFile = LSRRoasterConfigBase<LSRRoasterConfig2_4>.LSR_LoadConfig(FileHandle);
                    if (_lsrConfigFile != null)
                    {
                        if (_lsrConfigFile.ObjectRev == "2.4")
                        {
                            _fileTypeCorrect = true;
                        }
                    }
                }
                else
                {
                    // Without a file handle, the configuration is parsed from the stream, with the
                    // adjustUnicode option turned on.
                    _lsrConfigFile = LSRRoasterConfigBase<LSRRoasterConfig2_4>.StreamLoad(passedStream, adjustUnicode: true);
                    if (_lsrConfigFile != null)
                    {
                        if (_lsrConfigFile.ObjectRev == "2.4")
                        {
                            _fileTypeCorrect = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A load exception is logged by message only and then reported as a failed type
                // test instead of escaping.
                LoringLoggingStatic.LLog.AppLog.Error(ex.Message);
                _fileTypeCorrect = false;
            }
            return _fileTypeCorrect;

        }

        protected override void SaveFile(FileInfo fiNew = null)
        {
            // Writes only when both a configuration and a target are present; otherwise nothing is
            // written. The base Save passes FileHandle here and marks the object saved either way.
            if (_lsrConfigFile != null && fiNew != null) _lsrConfigFile.LSR_SaveConfig(fiNew);
        }
    }
}
