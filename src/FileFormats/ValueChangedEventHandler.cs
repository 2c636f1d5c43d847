/*
 * Delegate shapes for change events that pass only the new double, bool or DateTime value.
 */
using System;

namespace roaster_core.FileFormats
{
    public delegate void ValueChangedEventHandler(double newValue);
    public delegate void BoolChangedEventHandler(bool newValue);
    public delegate void DateChangedEventHandler(DateTime newValue);
}
