/*
 * Holds three config revision strings and a temperature offset computed once, at type
 * initialisation, by passing 0.75 to LCE.ConvertDeltaTemp.
 */
using LSRBeijeriXCFLib.Globals;
using MathNet.Numerics.LinearAlgebra;
using System.Security.Cryptography;

namespace roaster_core.Globals
{
    class GeneralConstants
    {
        public const string REVSTR_2_0CONFIG = "NORVIDORRoasterConfig";
        public const string REVSTR_2_1CONFIG = "NORVIDORRoasterConfig2_1";
        public const string REVSTR_2_4CONFIG = "NORVIDORRoasterConfig2_4";

        public static readonly double SENTINAL_TEMPOFFSET = LCE.ConvertDeltaTemp(0.75);

    }
}
