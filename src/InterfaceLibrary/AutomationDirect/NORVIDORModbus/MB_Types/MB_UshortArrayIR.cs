/*
 * Input-register array tag of ushort elements. CommonInit sets the type markers, and
 * CopyUShortsFromUShortArray collects the element tags' current values into a new array, records
 * it as the tag's value through UpdateValue, and returns it.
 */
using System.Diagnostics;

using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.Utils;

namespace roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.MB_Types;

public class MB_UshortArrayIR : MB_MetaTag<ushort[]>
{
    public MB_UshortArrayIR(ushort ArraySize) : base(ArraySize)
    {
        CommonInit();
    }

    public MB_UshortArrayIR(MB_Connection mbconn, ushort ArraySize, string PLCAddres, string NewTagName = "", string NewCommonName = "")
        : base(ArraySize, PLCAddres, NewTagName, NewCommonName)
    {
        CommonInit();
    }

    private void CommonInit()
    {
        ModbusType = MBTypes.META_INPUT_REGSITERS;
        TagType = TagElement.TagTypes.USHORT_ARRAY;
        MetaTagTypes = MBTypes.INPUT_REGSITERS;
    }

    public ushort[] CopyUShortsFromUShortArray()
    {
        ushort[] rawArray = new ushort[_metaUShortTags.Length];
        int idx = 0;
        Debug.Assert(_metaUShortTags != null, "UshorTags != null");
        // Each pass of the lambda writes one tag's value and then moves the captured idx forward,
        // keeping the tags' order.
        _metaUShortTags.ForEach(tag => rawArray[idx++] = tag.Value);
        // The snapshot becomes the array tag's own value before the caller receives it.
        UpdateValue(rawArray);
        return rawArray;
    }
}
