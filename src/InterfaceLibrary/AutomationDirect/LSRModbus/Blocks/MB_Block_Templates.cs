/*
 * Concrete-type bases for MB_Block: one for bit data (bool) and one for register data (ushort). In
 * both, once a poll has filled _elementArray, BlockPollReconcile gives each attached tag the
 * element at its BlockIndex, with one shared timestamp.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Stores;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using System;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Blocks
{
    public abstract class MB_BooleanBlock : MB_Block<bool>
    {
        public MB_BooleanBlock(MB_Connection LSRConnection, byte DefaultID = 0) : base(LSRConnection, DefaultID)
        {
        }

        public override void BlockPollReconcile(DateTime TimeStamp)
        {
            // Before the first poll the array is null, so tags keep their previous values.
            if (_elementArray!=null)
            {
                foreach(MB_Tag<bool> tagElement in _attachedTags)
                {
                    // Block start 40 and tag offset 42 read element 2.
                    tagElement.UpdateValue(_elementArray[BlockIndex(tagElement)], 
                        TimeStamp);
                }
            }
        }
    }
    /// <summary>
    /// Ushort specific block of type MB_Block{ushort}.
    /// </summary>
    public abstract class MB_UshortBlock : MB_Block<ushort>
    {
        public MB_UshortBlock(MB_Connection LSRConnection, byte DefaultID = 0) : base(LSRConnection, DefaultID)
        {
        }
        public override void BlockPollReconcile(DateTime TimeStamp)
        {
            if (_elementArray != null)
            {
                foreach (MB_Tag<ushort> tagElement in _attachedTags)
                {
                    tagElement.UpdateValue(_elementArray[BlockIndex(tagElement)], TimeStamp);
                }
            }
        }

    }
}
