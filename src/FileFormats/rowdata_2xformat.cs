/*
 * Maps the other CSV row layout onto IEmailRowData, binding each property to a zero-based column
 * by Index. It starts with an Id column and a single Time column, adds rate of rise, and reports
 * roast mode as one number, with separate color-change and crack flags.
 */
using CsvHelper.Configuration.Attributes;

namespace roaster_core.FileFormats
{
    public class rowdata_2xformat : IEmailRowData
    {
        [Index(0)]
        public int Id { get; set; }

        /// <summary>
        /// The only timestamp column in this layout; it alone fills IEmailRowData.Time.
        /// </summary>
        [Index(1)]
        public System.DateTime Time { get; set; }

        [Index(2)]
        public int RoastingOnOff { get; set; }

        [Index(3)]
        public int RoastTimeSeconds { get; set; }

        [Index(4)]
        public int EndPointTemperature { get; set; }

        [Index(5)]
        public int BurnerPercentage { get; set; }

        [Index(6)]
        public int BeanTemperature { get; set; }

        /// <summary>
        /// Not part of IEmailRowData, so callers using the interface see only the shared columns.
        /// </summary>
        [Index(7)]
        public int BeanTemperatureRateOfRise { get; set; }

        [Index(8)]
        public int InletAirTemperature { get; set; }

        [Index(9)]
        public int ReturnAirTemperature { get; set; }

        [Index(10)]
        public int StackTemperature { get; set; }

        /// <summary>
        /// Fahrenheit! (Manual Mode)
        /// Baseline (Burner Mode) or
        /// Profile set point (Profile Mode)
        /// </summary>
        [Index(11)]
        public int CurveTemperatureBaselineOrProfile { get; set; }

        [Index(12)]
        public int Reserved { get; set; }

        /// <summary>
        /// 1 = Manual, 2 = Burner, 3 = Profile
        /// </summary>
        [Index(13)]
        public int RoastMode_1_2_3 { get; set; }

        /// <summary>
        /// Actually, purported to be 
        /// 00 = Celcius,
        /// 01 = Fahrenheit
        /// </summary>
        [Index(14)]
        public int DegreesCelciusOnOff { get; set; }

        [Index(15)]
        public int ColorChangeOnOff { get; set; }

        [Index(16)]
        public int FirstCrackOnOff { get; set; }

        [Index(17)]
        public int SecondCrackOnOff { get; set; }
    }
}
