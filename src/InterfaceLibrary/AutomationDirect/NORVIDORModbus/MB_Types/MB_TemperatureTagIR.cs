/*
 * Read-only single input-register tag that exposes its raw value in tenths of a degree, so raw 350
 * reads as 35.0, plus a Celsius() conversion of that value.
 */
using System;
using System.Globalization;

using LSRBeijeriXCFLib.Globals;


namespace roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.MB_Types;

public class MB_TemperatureTagIR : MB_InputRegisterTag
{
    public double Temperature_F => Convert.ToDouble(Value, CultureInfo.InvariantCulture) / 10;

    public double Temperature_C => Temperature_F.Celsius();
}
