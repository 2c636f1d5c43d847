/*
 * Base for polling blocks that gather Modbus tags into one contiguous address range, so that a
 * single request can read all of them. A new block marks itself empty with start and end both at
 * 0xFFFF. The first tag sets the range, and later tags widen it while the span stays within
 * MaxBlockRange. CanElementBeAdded answers whether a tag fits, and ElementAddUpdate then grows the
 * range. After a poll, BlockIndex maps a tag's offset to its slot in _elementArray. Coil and
 * input-status tags take one address each; register tags take TagCount consecutive addresses.
 */
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Stores;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Polling;
using System;
using System.Linq;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Blocks
{
    /// <summary>
    /// Block for the polling process of Modbus IP or serial
    /// </summary>
    /// <typeparam name="T">Bool, ushort</typeparam>
    public abstract class MB_Block<T> : PollingTagBlock
    {
        /// <summary>
        /// Modbus connection object
        /// </summary>
        protected MB_Connection _lconn;
        /// <summary>
        /// Array of elements that were returned from modbus polling transaction
        /// </summary>
        protected T[] _elementArray;
        /// <summary>
        /// defult slave id
        /// </summary>
        protected byte _defaultSlaveID;
        /// <summary>
        /// starting range of Modbus address for this block
        /// </summary>
        protected ushort _startAddrRange;
        /// <summary>
        /// ending range of Modbus address for this block.
        /// </summary>
        protected ushort _endAddrRange;
        /// <summary>
        /// This is determiend by the poll/read request max
        /// </summary>
        protected ushort _maxAddrRange;
        /// <summary>
        /// This is determined by the max both read / write request. Beyond this 
        /// limit, the block cannot send or recieve the data.
        /// </summary>
        protected ushort _maxBlockRange;

        protected ushort _blockStartAddr;
        protected ushort _blockEndAddr;
        public MB_Block(MB_Connection LSRConnection, byte DefaultID =0) : base("PB")
        {
            this._lconn = LSRConnection;
            this._defaultSlaveID = DefaultID;
            // Both fields at 0xFFFF is the empty-block marker that CanElementBeAdded and
            // UpdateBlockAddressSpace test for.
            _blockStartAddr = 0xFFFF;
            _blockEndAddr = 0xFFFF;
        }

        public ushort MaxBlockRange { get => _maxBlockRange; set => _maxBlockRange = value; }
        public MB_Connection Connection { get => _lconn; set => _lconn = value; }
        /// <summary>
        /// The span is inclusive: start 10 and end 19 give 10. An empty block gives 0xFFFF - 0xFFFF
        /// + 1 = 1.
        /// </summary>
        public ushort BlockAddressSpan => (ushort)(_blockEndAddr - _blockStartAddr + 1);
        /// <summary>
        /// The field defaults to 0, so until MaxBlockRange is set every block reports itself maxed.
        /// </summary>
        public bool IsBlockRangeMaxed => (BlockAddressSpan >= MaxBlockRange);
        /// <summary>
        /// Bit tags are checked at their single offset. Register tags must fit their whole run,
        /// offset through offset + TagCount - 1, which is computed as an int.
        /// </summary>
        public bool IsTagWithinSpan(MB_Tag<T> lmbt)
        {
            switch (lmbt.TagType)
            {
                case TagElement.TagTypes.COIL:
                case TagElement.TagTypes.INPUT_STATUS:
                    if((lmbt.OffsetAddress>=_blockStartAddr)
                        &&(lmbt.OffsetAddress<=_blockEndAddr))
                    {
                        return true;
                    }
                    return false;
                default:
                    ushort starting = lmbt.OffsetAddress;
                    int ending = starting + (lmbt.TagCount - 1);
                    if ((starting>=_blockStartAddr)
                        && (ending <= _blockEndAddr))
                    {
                        return true;
                    }
                    return false;
            }
        }
        protected int BlockIndex(MB_Tag<T> TagOfInterest)
        {
            // Gives the tag's position in _elementArray: block start 100 and tag offset 103 give
            // index 3.
            return TagOfInterest.OffsetAddress - _blockStartAddr;
        }
        public override bool CanElementBeAdded(TagElement tagAdded)
        {
            /*
             * If this is the block start
             */
            if ((_blockEndAddr==0xFFFF)
                &&(_blockStartAddr==0xFFFF)
                || tagAdded.TagType==TagElement.TagTypes.STRING_USHORT)
            {
            
                // An empty block, or a STRING_USHORT tag, is accepted here without any range
                // check.
                return true;
            }
            MB_Tag<T> mMBTagToAdd = (MB_Tag<T>)tagAdded;
            if (IsTagWithinSpan(mMBTagToAdd))
            {
                return true;
            }
            // Once the span has reached the maximum, only tags already inside it are accepted.
            if (IsBlockRangeMaxed )
            {
                return false;
            }
            switch (tagAdded.TagType)
            {
                case TagElement.TagTypes.COIL:
                case TagElement.TagTypes.INPUT_STATUS:
                    {
                        ushort min = Math.Min(mMBTagToAdd.OffsetAddress, this._blockStartAddr);
                        // The check keeps the span, end minus start plus one, within MaxBlockRange.
                        // For example, start 100, tag 200 and max 100 gives 100 < 100, which is
                        // false, so the tag is refused rather than giving a span of 101.
                        if (
                            (Math.Max(mMBTagToAdd.OffsetAddress, 
                            this._blockEndAddr)- min) < this.MaxBlockRange)
                        {
                            return true;
                        }
                        return false;

                    }
                default:
                    // Register example: start 100, end 150 and max 100, with a tag at 190 and
                    // count 20, give end 209. Then 209 - 100 = 109 is not below 100, so the tag is
                    // refused.
                    int min0 = Math.Min(mMBTagToAdd.OffsetAddress, this._blockStartAddr);
                    if (
                        (Math.Max(mMBTagToAdd.OffsetAddress + (mMBTagToAdd.TagCount - 1), this._blockEndAddr) - min0) < this.MaxBlockRange)
                    {
                        return true;
                    }
                    return false;
            }
        }
        protected override void ElementAddUpdate(TagElement tagAdded)
        {
            // The cast assumes the added tag carries the same element type T as the block.
            MB_Tag<T> mMBTagToAdd = (MB_Tag<T>)tagAdded;
            UpdateBlockAddressSpace(mMBTagToAdd);
        }
        protected void UpdateBlockAddressSpace(MB_Tag<T> lmbt)
        {

            if ((_blockEndAddr==0xFFFF) 
                && (_blockStartAddr==0xFFFF))
            {
                switch (lmbt.TagType)
                {
                    case TagElement.TagTypes.COIL:
                    case TagElement.TagTypes.INPUT_STATUS:
                        // A bit tag occupies one address, so start and end are equal.
                        _blockStartAddr = lmbt.OffsetAddress;
                        _blockEndAddr = lmbt.OffsetAddress;
                        break;
                    default:
                        _blockStartAddr = lmbt.OffsetAddress;
                        // Offset 200 with count 4 gives the range 200 to 203.
                        _blockEndAddr = (ushort)(lmbt.OffsetAddress + lmbt.TagCount - 1);
                        break;
                }
                return;
            }
            // A tag that already lies inside the range leaves the range unchanged.
            if (!IsTagWithinSpan(lmbt))
            {
                if (!IsBlockRangeMaxed)
                {
                    switch(lmbt.TagType)
                    {
                        case TagElement.TagTypes.COIL:
                        case TagElement.TagTypes.INPUT_STATUS:
                            _blockStartAddr = Math.Min(_blockStartAddr, lmbt.OffsetAddress);
                            _blockEndAddr = Math.Max(_blockEndAddr, lmbt.OffsetAddress);
                            break;
                        default:
                            ushort ending = (ushort)(lmbt.OffsetAddress + (lmbt.TagCount-1));
                            this._blockStartAddr = Math.Min(_blockStartAddr, lmbt.OffsetAddress);
                            _blockEndAddr = Math.Max(_blockEndAddr, ending);
                            break;
                    }
                    return;
                }
                else
                {
                    // Reached only when the tag lies outside the range and the span is already at
                    // MaxBlockRange.
                    throw new Exception("MB Tag is being added outside the bounds of the max span");
                }
            }
        }
    }
}
