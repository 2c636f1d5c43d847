/*
 * Wraps a 2.0 roaster config (.lcfg) held as an LSRRoasterConfig2_0x, with a ConfigWrapper2_0 view
 * that is rebuilt whenever the config object is replaced. FileTypeTestNLoad loads the config
 * either from FileHandle or from a stream and accepts it only when its ObjectRev is "2.0". Merge
 * takes a 1.x masquerade, converts its config to 2.0 in a scratch object, copies the 1.x fields
 * into this one and adopts the 1.x file's handle. SaveFile writes only when both a config and a
 * target file exist.
 */
using System;
using System.IO;
using LSRBeijeriXCFLib;

namespace roaster_core.FileFormats
{
    /// <summary>
    /// class that implements a 2.0x format LSR config(.lcfg) file 
    /// </summary>
    public class LSR2_0xConfigs : LSR2xConfigsBase
    { 
        /// <summary>
        /// Stays null until a load succeeds or CF_File is assigned; SaveFile writes nothing while
        /// it is null.
        /// </summary>
        protected LSRBeijeriXCFLib.LSRRoasterConfig2_0x _lsr2_0xConfigFile = null;

        public ConfigWrapper2_0 Configs_wr { get; private set; }

        /// <summary>
        /// Sets an explicit LSRRoasterConfig2_0x class instance.
        /// </summary>
        public LSRBeijeriXCFLib.LSRRoasterConfig2_0x CF_File
        {
            get => _lsr2_0xConfigFile;
            set
            {
                _lsr2_0xConfigFile = value;
                // Assigning through CF_File is the way to keep Configs_wr pointing at the current
                // config; writing _lsr2_0xConfigFile directly leaves the wrapper on the old
                // object.
                Configs_wr = new ConfigWrapper2_0(_lsr2_0xConfigFile);
            }
        }

        protected override void SaveFile(FileInfo fiNew = null)
        {
            if ((_lsr2_0xConfigFile != null) && (fiNew != null))
            {
                _lsr2_0xConfigFile.LSR_SaveConfig(fiNew);
            }
        }

        /// <summary>
        /// _fileTypeCorrect is set by FileTypeTestNLoad, so the wrapper is built here only when a
        /// 2.0 config was read.
        /// </summary>
        public LSR2_0xConfigs(Stream Stream2Open) : base(Stream2Open)
        {
            if (_fileTypeCorrect)
            {
                Configs_wr = new ConfigWrapper2_0(_lsr2_0xConfigFile);
            }
        }
        public LSR2_0xConfigs(LSR2_0xConfigs Config2Copy = null) : base(Config2Copy)
        {
            if (Config2Copy != null)
            {
                // The copy gets a shallow copy of the source config, and the CF_File setter builds
                // a fresh wrapper around it.
                CF_File = Config2Copy.CF_File.ShallowCopy();
            }
            else
            {
                // With no source a default config is created, so CF_File is never null after this
                // constructor.
                CF_File = new LSRRoasterConfig2_0x();
            }
        }

        public override void Merge(LSR2xConfigsBase Config1x2Convert)
        {
            if (Config1x2Convert is LSR1_xConfigs_2xMasq)
            {
                var converter = Config1x2Convert as LSR1_xConfigs_2xMasq;
                // A scratch 2.0 object receives the converted 1.x config, so only the fields
                // Copy1XData lists reach this config.
                LSR2_0xConfigs ConfigToMerge = new LSR2_0xConfigs();
                ConfigToMerge.CF_File = converter.Beijer1xConfig.Convert2_0x();
                ConfigToMerge.FileHandle = Config1x2Convert.FileHandle;

                Copy1XData(ConfigToMerge);
                // This object takes over the 1.x file's handle, so later loads and saves through
                // FileHandle refer to that file.
                this.FileHandle = ConfigToMerge.FileHandle;
            }
            else
            {
                // Any source other than the 1.x masquerade, including another 2.0 config, is
                // refused.
                throw new Exception("v2.0 can only merge from a v1.x file");
            }
        }
        /// <summary>
        /// Copies only the fields a 1.x file holds, leaving every other field as it is; ObjectRev
        /// stays "2.0".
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

            // Marks the merged config as having unsaved changes.
            _issaved = false;
        }
        protected override bool FileTypeTestNLoad(StreamReader passedStream)
        {
            // The flag is cleared first so any exit through the catch, or a rev mismatch, reports
            // failure.
            _fileTypeCorrect = false;
            _format = LSRFormatTypes.LSR2_0xConfigFormat;
            try
            {
                // A set FileHandle wins over the passed stream; the stream is read only when there
                // is no handle.
                if (FileHandle != null)
                {
                    _lsr2_0xConfigFile = LSRRoasterConfigBase<LSRRoasterConfig2_0x>.LSR_LoadConfig(FileHandle);

                    // The revision must be exactly "2.0"; a file that parses but carries another
                    // ObjectRev is rejected.
                    if ((_lsr2_0xConfigFile != null) && (_lsr2_0xConfigFile.ObjectRev == "2.0"))
                    {
                        _fileTypeCorrect = true;
                    }
                }
                else
                {
                    _lsr2_0xConfigFile = LSRRoasterConfigBase<LSRRoasterConfig2_0x>.StreamLoad(passedStream, true);
                    if ((_lsr2_0xConfigFile != null) && (_lsr2_0xConfigFile.ObjectRev == "2.0"))
                    {
                        _fileTypeCorrect = true;
                    }
                }
            }
            catch (Exception e)
            {
                // Load errors are logged and reported through the false return rather than thrown
                // to the caller.
                RalrinorLoggingStatic.LLog.AppLog.Error(e.Message);
                _fileTypeCorrect = false;
            }
            return _fileTypeCorrect;
        }
    }
}
