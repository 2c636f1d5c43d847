/*
 * Kinds of signal data, from plain bool, int, double and string to quantities with units.
 */
namespace roaster_core.Models
{
    public enum SignalArrayType
    {
        Bool,
        Int,
        Double,
        String,
        Percent,
        Temperature,
        Mass,
        Minutes,
        DeltaTemperature
    }


}
