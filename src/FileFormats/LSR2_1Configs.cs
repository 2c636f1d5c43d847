/*
 * Wraps a 2.1 roaster config held as an LSRRoasterConfig2_1, with a ConfigWrapper2_1 view that is
 * rebuilt whenever the config object is replaced. Loading accepts a file only when its ObjectRev
 * is "2.1". Merge brings in older data in one of two ways: a 1.x masquerade goes first through a
 * scratch 2.0 config, which does the 1.x to 2.0 conversion, and only the fields a 1.x file holds
 * are then copied; a 2.0 config is copied across its wider shared field set. Either way the merged
 * object is flagged unsaved, and SaveFile writes only when both a config and a target file exist.
 */
using System;
using System.IO;
using RalrinorLoggingStatic;
using LSRBeijeriXCFLib;

namespace roaster_core.FileFormats
{

    public class LSR2_1Configs : LSR2xConfigsBase
    {
        /// <summary>
        /// Stays null until a load succeeds or CF_File is assigned; SaveFile writes nothing while
        /// it is null.
        /// </summary>
        protected LSRBeijeriXCFLib.LSRRoasterConfig2_1 _lsrConfigFile = null;
        public ConfigWrapper2_1 Configs_wr { get; private set; }
        /// <summary>
        /// Sets an explicit LSRRoasterConfig2_1 class instance.
        /// </summary>
        public LSRBeijeriXCFLib.LSRRoasterConfig2_1 CF_File
        {
            get => _lsrConfigFile;
            set
            {
                _lsrConfigFile = value;
                // Assigning through CF_File keeps Configs_wr on the current config; setting
                // _lsrConfigFile directly leaves the wrapper on the old object.
                Configs_wr = new ConfigWrapper2_1(_lsrConfigFile);
            }
        }

        /// <summary>
        /// _fileTypeCorrect is set by FileTypeTestNLoad, so the wrapper is built only when a 2.1
        /// config was read.
        /// </summary>
        public LSR2_1Configs(Stream Stream2Open) : base(Stream2Open)
        {
            if (_fileTypeCorrect)
            {
                Configs_wr = new ConfigWrapper2_1(_lsrConfigFile);
            }
        }
        public LSR2_1Configs(LSR2_1Configs Config2Copy = null) : base(Config2Copy)
        {
            if (Config2Copy != null)
            {
                // The copy works on a shallow copy of the source config, and the setter wraps it
                // anew.
                CF_File = Config2Copy.CF_File.ShallowCopy();
            }
            else
            {
                // With no source a default 2.1 config is created, so CF_File is not null after
                // this constructor.
                CF_File = new LSRBeijeriXCFLib.LSRRoasterConfig2_1();
            }
        }

        public override void Merge(LSR2xConfigsBase Config2Convert)
        {
            if (Config2Convert is LSR1_xConfigs_2xMasq)
            {
                var converter = Config2Convert as LSR1_xConfigs_2xMasq;
                // The scratch 2.0 object performs the 1.x conversion through its own Merge, so the
                // 1.x to 2.0 mapping lives in one place and this class only copies from a 2.0
                // result.
                LSR2_0xConfigs ConfigToMerge = new LSR2_0xConfigs();
                ConfigToMerge.Merge(converter);
                // Only field values are carried over here; this object's FileHandle is not changed
                // by either merge path.
                Copy1XData(ConfigToMerge);
            }
            else if (Config2Convert is LSR2_0xConfigs)
            {
                var converter = Config2Convert as LSR2_0xConfigs;
                // A 2.0 source shares many more fields with 2.1, so the broader Copy2_0xData is
                // used instead of the 1.x subset.
                Copy2_0xData(converter);
            }
            else
            {
                // Any other source type, including another 2.1 config, throws.
                throw new Exception("v2.1 can only merge from a v1.x or a v2.0x file");
            }
        }

        /// <summary>
        /// Copies the same subset of fields that a 1.x file holds; every other 2.1 field keeps its
        /// current value.
        /// </summary>
        private void Copy1XData(LSR2_0xConfigs ConfigtoMerge)
        {
            CF_File.TSBMaxTmp = ConfigtoMerge.CF_File.TSBMaxTmp;
            CF_File.TSBMinTmp = ConfigtoMerge.CF_File.TSBMinTmp;
            CF_File.AHTimeSec = ConfigtoMerge.CF_File.AHTimeSec;

            CF_File.DrpGreenTmr = ConfigtoMerge.CF_File.DrpGreenTmr;
            CF_File.PstRoastTmr = ConfigtoMerge.CF_File.PstRoastTmr;

            CF_File.ChfQTmr = ConfigtoMerge.CF_File.ChfQTmr;
            CF_File.CoolTime = ConfigtoMerge.CF_File.CoolTime;

            CF_File.AACOn = ConfigtoMerge.CF_File.AACOn;
            CF_File.DegCEnabled = ConfigtoMerge.CF_File.DegCEnabled;
            CF_File.BzrAtEOR = ConfigtoMerge.CF_File.BzrAtEOR;
            CF_File.AutoEmail = ConfigtoMerge.CF_File.AutoEmail;

            CF_File.AACDeb4EOR = ConfigtoMerge.CF_File.AACDeb4EOR;
            CF_File.ACTirValue = ConfigtoMerge.CF_File.ACTirValue;
            CF_File.RoasterID = ConfigtoMerge.CF_File.RoasterID;

            _issaved = false;
        }
        /// <summary>
        /// Copies every field listed below from a 2.0 config; 2.1 fields not named here keep their
        /// current values and ObjectRev is not copied, so the result still reads as "2.1".
        /// </summary>
        private void Copy2_0xData(LSR2_0xConfigs ConfigtoMerge)
        {
            CF_File.DegCEnabled = ConfigtoMerge.CF_File.DegCEnabled;
            CF_File.BCUEnabled = ConfigtoMerge.CF_File.BCUEnabled;
            CF_File.AACOn = ConfigtoMerge.CF_File.AACOn;
            CF_File.AutoEmail = ConfigtoMerge.CF_File.AutoEmail;
            CF_File.BzrAtEOR = ConfigtoMerge.CF_File.BzrAtEOR;
            CF_File.AutoDoor = ConfigtoMerge.CF_File.AutoDoor;
            CF_File.AutoHopper = ConfigtoMerge.CF_File.AutoHopper;
            CF_File.CSIEnabled = ConfigtoMerge.CF_File.CSIEnabled;
            CF_File.DestonerEn = ConfigtoMerge.CF_File.DestonerEn;
            CF_File.DischargeEn = ConfigtoMerge.CF_File.DischargeEn;
            CF_File.MassKg = ConfigtoMerge.CF_File.MassKg;
            CF_File.ColorChgOk = ConfigtoMerge.CF_File.ColorChgOk;
            CF_File.s1stCrackOk = ConfigtoMerge.CF_File.s1stCrackOk;
            CF_File.s2ndCrackOk = ConfigtoMerge.CF_File.s2ndCrackOk;
            CF_File.AutoDropEn = ConfigtoMerge.CF_File.AutoDropEn;
            CF_File.CABUserPcntMn = ConfigtoMerge.CF_File.CABUserPcntMn;
            CF_File.CABUserPcntMx = ConfigtoMerge.CF_File.CABUserPcntMx;
            CF_File.PG2OWarnThr  = ConfigtoMerge.CF_File.PG2OWarnThr;
            CF_File.PG2CWarnThr  = ConfigtoMerge.CF_File.PG2CWarnThr;
            CF_File.DrpGreenTmr  = ConfigtoMerge.CF_File.DrpGreenTmr;
            CF_File.PstRoastTmr  = ConfigtoMerge.CF_File.PstRoastTmr;
            CF_File.CoolTime  = ConfigtoMerge.CF_File.CoolTime;
            CF_File.ChfQTmr  = ConfigtoMerge.CF_File.ChfQTmr;
            CF_File.CABMxCnts  = ConfigtoMerge.CF_File.CABMxCnts;
            CF_File.CABMnCnts  = ConfigtoMerge.CF_File.CABMnCnts;
            CF_File.CIRMxCnts  = ConfigtoMerge.CF_File.CIRMxCnts;
            CF_File.CIRMnCnts  = ConfigtoMerge.CF_File.CIRMnCnts;
            CF_File.TSBMaxTmp  = ConfigtoMerge.CF_File.TSBMaxTmp;
            CF_File.TSBMinTmp  = ConfigtoMerge.CF_File.TSBMinTmp;
            CF_File.ACTirValue  = ConfigtoMerge.CF_File.ACTirValue;
            CF_File.AACDeb4EOR  = ConfigtoMerge.CF_File.AACDeb4EOR;
            CF_File.AHTimeSec  = ConfigtoMerge.CF_File.AHTimeSec;
            // The three PID gains are copied as a set so the loop settings stay consistent with
            // each other.
            CF_File.PID_P  = ConfigtoMerge.CF_File.PID_P;
            CF_File.PID_I  = ConfigtoMerge.CF_File.PID_I;
            CF_File.PID_D  = ConfigtoMerge.CF_File.PID_D;
            CF_File.HMIInletWarn  = ConfigtoMerge.CF_File.HMIInletWarn;
            CF_File.HMIRetAWarn  = ConfigtoMerge.CF_File.HMIRetAWarn;
            CF_File.HMIBeanWarn  = ConfigtoMerge.CF_File.HMIBeanWarn;
            // Underscore-prefixed members of the config are copied like the rest, so they carry
            // across too.
            CF_File._InletHighFlt  = ConfigtoMerge.CF_File._InletHighFlt;
            CF_File._RetHighFlt  = ConfigtoMerge.CF_File._RetHighFlt;
            CF_File._beanHiFlt  = ConfigtoMerge.CF_File._beanHiFlt;
            CF_File._IgntCABSpeed  = ConfigtoMerge.CF_File._IgntCABSpeed;
            CF_File._IgntCIRCSpeed  = ConfigtoMerge.CF_File._IgntCIRCSpeed;
            CF_File._stkHighFlt  = ConfigtoMerge.CF_File._stkHighFlt;
            CF_File.HMIStkWarn  = ConfigtoMerge.CF_File.HMIStkWarn;
            CF_File.ShutOffCnt  = ConfigtoMerge.CF_File.ShutOffCnt;
            CF_File.CooFanTrig  = ConfigtoMerge.CF_File.CooFanTrig;
            // The BCIBS and BCCT series come in matching steps of 20 up to 100, and each step is
            // copied.
            CF_File.BCIBS20  = ConfigtoMerge.CF_File.BCIBS20;
            CF_File.BCIBS40  = ConfigtoMerge.CF_File.BCIBS40;
            CF_File.BCIBS60  = ConfigtoMerge.CF_File.BCIBS60;
            CF_File.BCIBS80  = ConfigtoMerge.CF_File.BCIBS80;
            CF_File.BCIBS100  = ConfigtoMerge.CF_File.BCIBS100;
            CF_File.BCCT20  = ConfigtoMerge.CF_File.BCCT20;
            CF_File.BCCT40  = ConfigtoMerge.CF_File.BCCT40;
            CF_File.BCCT60  = ConfigtoMerge.CF_File.BCCT60;
            CF_File.BCCT80  = ConfigtoMerge.CF_File.BCCT80;
            CF_File.BCCT100  = ConfigtoMerge.CF_File.BCCT100;
            CF_File.MaxBatchSz  = ConfigtoMerge.CF_File.MaxBatchSz;
            CF_File.AGStayOPNTm  = ConfigtoMerge.CF_File.AGStayOPNTm;
            CF_File.DSStayONTm  = ConfigtoMerge.CF_File.DSStayONTm;
            CF_File.CSIDB4EOR  = ConfigtoMerge.CF_File.CSIDB4EOR;
            CF_File.CSIDuration  = ConfigtoMerge.CF_File.CSIDuration;
            CF_File.CoolTrgSP  = ConfigtoMerge.CF_File.CoolTrgSP;
            CF_File.ACMaxTemp  = ConfigtoMerge.CF_File.ACMaxTemp;
            CF_File.ACCIRCMax  = ConfigtoMerge.CF_File.ACCIRCMax;
            CF_File.ACCABMax  = ConfigtoMerge.CF_File.ACCABMax;
            CF_File.RoasterID  = ConfigtoMerge.CF_File.RoasterID;

            // Marks the merged config as having unsaved changes.
            _issaved = false;
        }
        protected override bool FileTypeTestNLoad(StreamReader passedStream)
        {
            // The flag is cleared first so any exit through the catch, or a rev mismatch, reports
            // failure.
            _fileTypeCorrect = false;
            _format = LSRFormatTypes.LSR2_1ConfigFormat;
            try
            {
                // A set FileHandle wins over the passed stream; the stream is read only when there
                // is no handle.
                if (FileHandle != null)
                {
                    _lsrConfigFile = LSRRoasterConfigBase<LSRRoasterConfig2_1>.LSR_LoadConfig(FileHandle);

                    // The revision must be exactly "2.1"; a 2.0 file loaded this way is rejected
                    // and must come in through Merge instead.
                    if ((_lsrConfigFile != null) && (_lsrConfigFile.ObjectRev == "2.1"))
                    {
                        _fileTypeCorrect = true;
                    }
                }
                else
                {
                    _lsrConfigFile = LSRRoasterConfigBase<LSRRoasterConfig2_1>.StreamLoad(passedStream, true);
                    if ((_lsrConfigFile != null) && (_lsrConfigFile.ObjectRev == "2.1"))
                    {
                        _fileTypeCorrect = true;
                    }
                }

            }
            catch (Exception e)
            {
                // Load errors are logged and reported through the false return rather than thrown
                // to the caller.
                LLog.AppLog.Error(e.Message);

                _fileTypeCorrect = false;
            }
            return _fileTypeCorrect;
        }

        protected override void SaveFile(FileInfo fiNew = null)
        {
            // Nothing is written unless a config is loaded and a target file is given; the default
            // null argument therefore saves nothing.
            if ((_lsrConfigFile != null) && (fiNew != null))
            {
                _lsrConfigFile.LSR_SaveConfig(fiNew);
            }
        }
    }
 }
