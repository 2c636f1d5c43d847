/*
 * Lists the ways a tag value can be shown: counts, times, dates, temperatures as absolute or delta
 * values, percentages, masses, booleans and strings. Members are numbered from 0 in listed order,
 * so inserting one renumbers every member after it.
 */
namespace roaster_core.InterfaceLibrary.AutomationDirect.Tag
{
    public enum DisplayTypes : int
    {
        NONE,
        COUNTS,
        SHORT,
        TIME,
        GAIN_FP2,
        TEMP_CELCIUS_FP1,
        TEMP_FARENHEIT_FP1,
        TEMP_DELTACELCIUS_FP1,
        TEMP_DELTAFARENHEIT_FP1,
        TEMP_CELCIUS,
        TEMP_FARENHEIT,
        TEMP_DELTA_CELCIUS,
        TEMP_DELTA_FARENHEIT,
        TEMP_DELTA,
        TIME_SECONDS,
        TIME_MSECONDS,
        TIME_MINUTES,
        TIME_HOURS,
        TIME_HMS,
        DATE_YEAR,
        DATE_MONTH,
        DATE_DAY,
        DATE,
        DATETIME,
        PERCENTAGE,
        PERCANTAGEX100,
        BOOLEAN,
        LBS,
        LBS_FP1,
        KG,
        KG_FP1,
        STRING_SWAPPED,
        STRING
    }
}
