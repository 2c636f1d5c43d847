/*
 * Holding-register array tag of ArraySize ushort elements. CommonConstructor records the element
 * count and the type markers. CopyUShortsFromUShortArray gathers the current values of the element
 * tags into a new array, stores it as the tag's own value, and returns it.
 */
using System.Diagnostics;

using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.Utils;

namespace roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.MB_Types;

public class MB_UshortArrayHR : MB_MetaTag<ushort[]>
{
    public MB_UshortArrayHR(ushort ArraySize) : base(ArraySize)
    {
        CommonConstructor(ArraySize);
    }

    public MB_UshortArrayHR(ushort ArraySize, string PLCAddres, string NewTagName = "", string NewCommonName = "") : base(ArraySize, PLCAddres, NewTagName, NewCommonName)
    {
        CommonConstructor(ArraySize);
    }

    private void CommonConstructor(ushort ArraySize)
    {
        TagCount = ArraySize;
        TagType = TagElement.TagTypes.USHORT_ARRAY;
        ModbusType = MBTypes.META_HOLDING_REGISTERS;
        MetaTagTypes = MBTypes.HOLDING_REGISTERS;
    }
    public ushort[] CopyUShortsFromUShortArray()
    {
        ushort[] rawArray = new ushort[_metaUShortTags.Length];
        int idx = 0;
        Debug.Assert(_metaUShortTags != null, "_metaUShortTags != null");
        // The lambda advances the captured idx, so element k of rawArray comes from the k-th
        // element tag.
        _metaUShortTags.ForEach(tag => rawArray[idx++] = tag.Value);
        // UpdateValue refreshes the array tag's own value from this snapshot before the copy is
        // returned.
        UpdateValue(rawArray);
        return rawArray;
    }
}
