/*
 * Describes roaster log rows read as CSV with CsvHelper; each property binds to a column by its
 * Index attribute, not by header name. IEmailRowData lists the fields shared by both row layouts,
 * so callers can treat either layout as one type.
 */
using CsvHelper.Configuration.Attributes;

namespace roaster_core.FileFormats
{
    public interface IEmailRowData
    {
        int BeanTemperature { get; set; }
        int BurnerPercentage { get; set; }
        int EndPointTemperature { get; set; }

        int InletAirTemperature { get; set; }

        int ReturnAirTemperature { get; set; }
        int RoastingOnOff { get; set; }
        int RoastTimeSeconds { get; set; }

        int StackTemperature { get; set; }

        System.DateTime Time { get; set; }
    }

    /// <summary>
    /// Layout with date and time in separate columns and one flag column per roast mode (columns 12
    /// to 14), unlike rowdata_2xformat, which uses a single mode number.
    /// </summary>
    public class rowdata_1xformat : IEmailRowData
    {
        /// <summary>
        /// Index values are zero-based column positions; changing one binds the property to a
        /// different column.
        /// </summary>
        [Index(0)]
        public System.DateTime Date { get; set; }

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

        [Index(7)]
        public int BaselineTemperature { get; set; }

        [Index(8)]
        public int InletAirTemperature { get; set; }

        [Index(9)]
        public int ReturnAirTemperature { get; set; }

        [Index(10)]
        public int ProfileSetpoint { get; set; }

        [Index(11)]
        public int CrackOnOff { get; set; }

        [Index(12)]
        public int ManualMode { get; set; }

        [Index(13)]
        public int BurnerMode { get; set; }

        [Index(14)]
        public int ProfileMode { get; set; }

        [Index(15)]
        public int StackTemperature { get; set; }
    }
}
