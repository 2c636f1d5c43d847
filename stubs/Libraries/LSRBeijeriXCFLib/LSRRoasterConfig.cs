// Stand-in for the maker's config/recipe file library (LSRBeijeriXCFLib), which no registry serves:
// the roaster configuration records of panel revisions 2.0x, 2.1 and 2.4 (.lcfg, JSON).
using System.IO;

namespace LSRBeijeriXCFLib
{
    public interface ILSRRoasterConfig
    {
    }

    /// <summary>
    /// Load and save for one config class T; a file written by another config class loads as null.
    /// </summary>
    public abstract class LSRRoasterConfigBase<T> : ILSRRoasterConfig where T : LSRRoasterConfigBase<T>
    {
        public string ObjectName => GetType().Name;
        public string ObjectRev { get; set; }
        public string RoasterID { get; set; } = "";

        public static T LSR_LoadConfig(FileInfo file)
        {
            return XcfFile.Read<T>(file);
        }

        public static T StreamLoad(StreamReader reader, bool adjustUnicode)
        {
            return XcfFile.Read<T>(reader, adjustUnicode);
        }

        public void LSR_SaveConfig(FileInfo file)
        {
            XcfFile.Write(this, file.FullName);
        }

        public T ShallowCopy()
        {
            return (T)MemberwiseClone();
        }
    }

    /// <summary>
    /// Settings of the 2.0x revision, shared by the later ones. Temperatures are tenths of a degree F.
    /// </summary>
    public abstract class LSRRoasterConfig2_0xFields<T> : LSRRoasterConfigBase<T> where T : LSRRoasterConfig2_0xFields<T>
    {
        public bool DegCEnabled, BCUEnabled, AACOn, AutoEmail, BzrAtEOR, AutoDoor, AutoHopper, CSIEnabled, DestonerEn,
            DischargeEn, MassKg, ColorChgOk, s1stCrackOk, s2ndCrackOk, AutoDropEn;
        public ushort CABUserPcntMn, CABUserPcntMx, PG2OWarnThr, PG2CWarnThr, DrpGreenTmr, PstRoastTmr, CoolTime, ChfQTmr,
            CABMxCnts, CABMnCnts, CIRMxCnts, CIRMnCnts, TSBMaxTmp, TSBMinTmp, ACTirValue, AACDeb4EOR, AHTimeSec,
            PID_P, PID_I, PID_D, HMIInletWarn, HMIRetAWarn, HMIBeanWarn, _InletHighFlt, _RetHighFlt, _beanHiFlt,
            _IgntCABSpeed, _IgntCIRCSpeed, _stkHighFlt, HMIStkWarn, ShutOffCnt, CooFanTrig,
            BCIBS20, BCIBS40, BCIBS60, BCIBS80, BCIBS100, BCCT20, BCCT40, BCCT60, BCCT80, BCCT100,
            MaxBatchSz, AGStayOPNTm, DSStayONTm, CSIDB4EOR, CSIDuration, CoolTrgSP, ACMaxTemp, ACCIRCMax, ACCABMax;
    }

    public abstract class LSRRoasterConfig2_1Fields<T> : LSRRoasterConfig2_0xFields<T> where T : LSRRoasterConfig2_1Fields<T>
    {
        public ushort _RoasterMod, DrumSpeed, _IOScheme, CoolSpeed;
        public bool _MPAEnabled, _PrcsQuenchEn;
    }

    public class LSRRoasterConfig2_0x : LSRRoasterConfig2_0xFields<LSRRoasterConfig2_0x>
    {
        public LSRRoasterConfig2_0x()
        {
            ObjectRev = "2.0";
        }
    }

    public class LSRRoasterConfig2_1 : LSRRoasterConfig2_1Fields<LSRRoasterConfig2_1>
    {
        public LSRRoasterConfig2_1()
        {
            ObjectRev = "2.1";
        }
    }

    public class LSRRoasterConfig2_4 : LSRRoasterConfig2_1Fields<LSRRoasterConfig2_4>
    {
        public ushort _IdlCABMxCnt, _IdlCABMnCnt, _IdlCIRMxCnt, _IdlCIRMnCnt;

        public LSRRoasterConfig2_4()
        {
            ObjectRev = "2.4";
        }
    }
}
