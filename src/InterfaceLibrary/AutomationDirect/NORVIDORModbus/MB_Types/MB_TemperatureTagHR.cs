/*
 * Single holding-register tag that is read and written in tenths of a degree, with Temperature_C
 * converting through the Fahrenheit property.
 */
using System;
using System.Globalization;

using LSRBeijeriXCFLib.Globals;


namespace roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.MB_Types;

public class MB_TemperatureTagHR : MB_HoldingRegisterTag
{
    public double Temperature_F
    {
        get => Convert.ToDouble(Value, CultureInfo.InvariantCulture) / 10;
        // 98.64 is sent as 986. Values that round outside 0 to 65535 throw OverflowException.
        set => WriteValue(Convert.ToUInt16(value * 10, CultureInfo.InvariantCulture));
    }


    public double Temperature_C
    {
        get => Temperature_F.Celsius();
        set => Temperature_F = value.Fahrenheit();
    }
}
