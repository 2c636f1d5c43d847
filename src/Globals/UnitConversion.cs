/*
 * Static helpers convert mass between pounds and kilograms and temperature between Fahrenheit and
 * Celsius, keeping absolute readings, which shift by 32 degrees, apart from differences, which
 * only scale.
 */
namespace roaster_core.Globals
{
    public class UnitConversion
    {
        public delegate void SimpleStringHandler(string Update);
        //Mass Conversions
        public static double KiloGrams(double Lbs)
        {
            return 0.453592 * Lbs;
        }
        public static double Lbs(double kg)
        {
            return 2.20462 * kg;
        }

        //Temperature Conversions
        public static double Celsius(double DegF)
        {
            return ((double)(5.0 / 9.0) * (DegF - 32.0));
        }

        /// <summary>
        /// A difference drops the 32-degree offset, so a 9 degree F rise gives 5 degrees C, where
        /// Celsius(9) would give -12.8.
        /// </summary>
        public static double DeltaCelsius(double DeltaDegF)
        {
            return ((double)(5.0 / 9.0) * (DeltaDegF));
        }

        public static double Fahrenheit(double DegC)
        {
            return (1.8 * DegC) + 32.0;
        }

        public static double DeltaFahrenheit(double DegC)
        {
            return (1.8 * DegC);
        }
    }

}
