/*
 * Read-only temperature view of an input-register ushort array. Temperatures_F scales each raw
 * element by 1/10, and Temperatures_C converts those results with the Celsius() extension. Neither
 * property has a setter.
 */
using System;
using System.Diagnostics;
using System.Globalization;

using LSRBeijeriXCFLib.Globals;

using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;

namespace roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.MB_Types;

public class MB_TemperatureArrayIR : MB_UshortArrayIR
{
    public MB_TemperatureArrayIR(ushort ArraySize) : base(ArraySize)
    {
    }

    public MB_TemperatureArrayIR(MB_Connection mbconn, ushort ArraySize, string PLCAddres, string NewTagName = "", string NewCommonName = "")
        : base(mbconn, ArraySize, PLCAddres, NewTagName, NewCommonName)
    {
    }

    public double[] Temperatures_F
    {
        get
        {
            // No elements gives null, and Temperatures_C passes that null on as its own result.
            if(_metaUShortTags.Length == 0)
            {
                return null;
            }
            double[] TagsToFill = new double[_metaUShortTags.Length];
            for(int idx = 0; idx < _metaUShortTags.Length; idx++)
            {
                Debug.Assert(_metaUShortTags[idx] != null, "_metaUShortTags[idx] != null");
                // Example: a raw value of 1005 reads as 100.5.
                TagsToFill[idx] = Convert.ToDouble(_metaUShortTags[idx].Value, CultureInfo.InvariantCulture) / 10;
            }

            return TagsToFill;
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
    }
}
