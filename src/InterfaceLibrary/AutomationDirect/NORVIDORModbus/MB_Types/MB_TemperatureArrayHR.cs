/*
 * Presents a holding-register ushort array as temperatures stored in tenths of a degree.
 * Temperatures_F divides each element's raw value by 10 on read and multiplies by 10 before
 * calling WriteValues on write. Temperatures_C sits on top of it, converting through the Celsius()
 * and Fahrenheit() extensions and reusing the Fahrenheit path, so both scales share one storage
 * format.
 */
using System;
using System.Diagnostics;
using System.Globalization;

using LSRBeijeriXCFLib.Globals;

using roaster_core.InterfaceLibrary.AutomationDirect.Tag;

namespace roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.MB_Types;

public class MB_TemperatureArrayHR : MB_UshortArrayHR
{
    public MB_TemperatureArrayHR(ushort ArraySize) : base(ArraySize)
    {
    }

    public MB_TemperatureArrayHR(ushort ArraySize, string PLCAddres, string NewTagName = "", string NewCommonName = "")
        : base(ArraySize, PLCAddres, NewTagName, NewCommonName)
    {
    }

    public double[] Temperatures_F
    {
        get
        {
            // With no elements the getter returns null instead of an empty array, and
            // Temperatures_C checks for that.
            if(_metaUShortTags.Length == 0)
            {
                return null;
            }
            double[] TagsToFill = new double[_metaUShortTags.Length];
            for(int idx = 0; idx < _metaUShortTags.Length; idx++)
            {
                Debug.Assert(_metaUShortTags[idx] != null, "_metaUShortTags[idx] != null");
                // Example: a raw value of 725 reads as 72.5.
                TagsToFill[idx] = Convert.ToDouble(_metaUShortTags[idx].Value, CultureInfo.InvariantCulture) / 10;
            }

            return TagsToFill;
        }
        set
        {
            // An empty array writes nothing, and a null array throws NullReferenceException at
            // this check.
            if(value.Length == 0)
            {
                return;
            }

            ushort[] Vals = new ushort[value.Length];
            for(int idx = 0; idx < value.Length; idx++)
            {
                // Example: 72.46 becomes 724.6, which Convert.ToUInt16 rounds to 725. Any value
                // that rounds outside 0 to 65535, such as -1, throws OverflowException.
                Vals[idx] = Convert.ToUInt16(value[idx] * 10, CultureInfo.InvariantCulture);
            }
            WriteValues(Vals);
        }
    }

    public double[] Temperatures_C
    {
        get
        {
            double[] Temps_F = Temperatures_F;
            if(Temps_F == null || Temps_F.Length == 0)
            {
                return null;
            }

            double[] Temps = new double[Temps_F.Length];
            for(int idx = 0; idx < Temps.Length; idx++)
            {
                Temps[idx] = Temps_F[idx].Celsius();
            }

            return Temps;
        }
        set
        {
            if(value.Length == 0)
            {
                return;
            }

            double[] Temp = value;
            if(Temp != null && Temp.Length > 0)
            {
                double[] Tempsin_F = new double[Temp.Length];
                for(int idx = 0; idx < Temp.Length; idx++)
                {
                    Tempsin_F[idx] = Temp[idx].Fahrenheit();
                }
                // Assigning through Temperatures_F sends the converted values through the same ×10
                // scaling and rounding.
                Temperatures_F = Tempsin_F;
            }
        }
    }
}
