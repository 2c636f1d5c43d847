using System;
using System.Collections.Generic;
using System.Diagnostics;

using System.Linq;
using Loring.Logging;

using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Polling;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.LSRConnections;
using roaster_core.Utils;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.TagDefs;

using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Stores
{
    #region === Modbus store ====================================================

    /// <summary>
    /// Sorts incoming tags into per-type block lists; each new block is also registered with the
    /// base store, which drives polling through TagBlocks.
    /// </summary>
    public class MB_Store : TagStore
    {
        /// <summary>
        /// MB_StoreCreated
        /// </summary>
        public MB_Store()
        {
        }
        /// <summary>
        /// Creation of an Modbus tag store depends on an active Modbus Connection.
        /// The store is built up from a Configuration Document, this method adds one by one all of
        /// the tags contained there in.
        /// </summary>
        /// <param name="lsrConn"></param>
        public MB_Store(MB_Connection lsrConn)
        {
            _comms = lsrConn;
        }
        #region -- Modbus element Catalogues ------------------
        protected List<MB_Inputs> _mbsTagInputsBlocks = new List<MB_Inputs>();
        protected List<MB_Coils> _mbsTagCoilBlocks = new List<MB_Coils>();
        protected List<MB_InputRegisters> _mbsTagInRegsBlocks = new List<MB_InputRegisters>();
        protected List<MB_HoldingRegsters> _mbsTagHoldRegBlocks = new List<MB_HoldingRegsters>();

        #endregion

        /// <summary>
        /// CLass to indicate when a parameter tag is to be added to a collection and it is already
        /// in the collection.
        /// </summary>
        public class TagAlreadyInTable : Exception
        {
            public TagAlreadyInTable() { }
            public TagAlreadyInTable(string message) : base(message) { }
            public TagAlreadyInTable(string message, Exception inner) : base(message,inner) { }
        }

        /// <summary>
        /// All tags added to the store are classified as either Input, Coil, InputRegister or
        /// HoldingRegister.
        /// 
        /// </summary>
        /// <remarks>
        /// <para>Tags of a specific type (class) are placed in a collection (family) of that 
        /// Modbus class.
        /// </para>
        /// <para>
        /// Parameter tags in a specific collection are grouped into Polling blocks of
        /// concurrent members to the Modbus class. These groups are then placed in a
        /// collection of "alike" blocks. 
        /// </para>
        /// </remarks>
        /// <param name="TE2Add"></param>
        public override void AddElement(TagElement TE2Add)
        {
            TagElement existingTag = null;

            // CatalogTag gates entry; a tag it rejects is treated as a duplicate and is never
            // placed in a block.
            if (TE2Add != null && CatalogTag(TE2Add))
            {
                // All new parameter tags are received here
                // Ascertain the right type of tag and update the appropriate Modbus collection/block
                if (SetupMB_Input(TE2Add))
                {
                    return;
                }
                if (SetupMB_Coil(TE2Add))
                {
                    return;
                }
                if (SetupMB_InputRegisters(TE2Add))
                {
                    return;
                }
                if (SetupMB_HoldingRegisters(TE2Add))
                {
                    return;
                }
                if (SetupMB_StringIR(TE2Add))
                {
                    return;
                }
                if (SetupMB_StringHR(TE2Add))
                {
                    return;
                }
                if (SetupMB_InputRegistersArray(TE2Add))
                {
                    return;
                }
                if (SetupMB_HoldingRegistersArray(TE2Add))
                {
                    return;
                }
                if (SetupMB_HoldingRegistersDW(TE2Add))
                {
                    return;
                }
            }
            else
            {
                // We need to know what type of tag the redundant one is
                existingTag = _allTagsByAddress[TE2Add.DeviceDataAddress];

                // Link these two
                if (existingTag != null)
                {
                    // The duplicate is linked to the catalogued tag rather than polled a second
                    // time.
                    TE2Add.MappedTag = existingTag;
                }

                LoringLoggingStatic.LLog.AppLog.Warn("Redundant tag entry into a mb_tags store. "+ 
                                            "TagName:" + TE2Add.TagName);
            }
        }


        public override void SetConnection (ConnectionBase mbcon)
        {
            _comms = mbcon;
            // Blocks made before the connection was set poll through the new one too.
            _mbsTagInputsBlocks.ForEach(block => block.Connection = MB_Conn);
            _mbsTagCoilBlocks.ForEach(block => block.Connection = MB_Conn);
            _mbsTagInRegsBlocks.ForEach(block => block.Connection = MB_Conn);
            _mbsTagHoldRegBlocks.ForEach(block => block.Connection = MB_Conn);
        }
        /// <summary>
        /// Returns the Store's Common Modbus Connection
        /// </summary>
        protected MB_Connection MB_Conn { get { return (MB_Connection)_comms; } }

        private bool SetupMB_StringIR(TagElement TE2Add)
        {
            if (TE2Add is MB_StringIR)
            {
                MB_StringIR strBlk = (MB_StringIR)TE2Add;

                // Do any necessary back end tag creation
                strBlk.CreateBackingTags();
                // Composite tags are never placed in a block themselves; only their backing ushort
                // tags are, and Refresh rebuilds the string from them.
                var ushortTags = strBlk.MetaBaseUShortTags;
                foreach (var mbtag in ushortTags)
                {
                    // see if it fits within an existing block
                    var block = _mbsTagInRegsBlocks.FirstOrDefault(mb_block => mb_block.CanElementBeAdded(mbtag));
                    // If not then create a new block
                    if (block == null)
                    {
                        var nblock = new MB_InputRegisters(MB_Conn);
                        _mbsTagInRegsBlocks.Add(nblock);
                        // The new block is kept in both the typed list, used for fitting, and the
                        // store's list, used for polling; dropping either means it is never found
                        // again or never read.
                        AddBlockToStore(nblock);

                        block = nblock;
                    }
                    // Now add the tag
                    block.AddElement(mbtag);
                }
                return true;
            }
            return false;
        }
        private bool SetupMB_StringHR(TagElement TE2Add)
        {
            if (TE2Add is MB_StringHR)
            {
                MB_StringHR strBlk = (MB_StringHR)TE2Add;

                // Do any necessary back end tag creation
                strBlk.CreateBackingTags();
                // String holding-register words share the same holding-register blocks as plain
                // holding-register tags.
                var ushortTags = strBlk.MetaBaseUShortTags;
                foreach (var mbtag in ushortTags)
                {
                    // see if it fits within an existing block
                    var block = _mbsTagHoldRegBlocks.FirstOrDefault(mb_block => mb_block.CanElementBeAdded(mbtag));
                    // If not then create a new block
                    if (block == null)
                    {
                        var nblock = new MB_HoldingRegsters(MB_Conn);
                        _mbsTagHoldRegBlocks.Add(nblock);
                        AddBlockToStore(nblock);

                        block = nblock;
                    }
                    // Now add the tag
                    block.AddElement(mbtag);
                }
                return true;
            }
            return false;
        }

        private bool SetupMB_Input(TagElement TE2Add)
        {
            if (TE2Add is MB_InputTag)
            {
                // Is this an MB_Input tag?
                MB_InputTag aTag = (MB_InputTag)TE2Add;
                // see if it fits within an existing block
                var block = _mbsTagInputsBlocks.FirstOrDefault(mb_block => mb_block.CanElementBeAdded(aTag));
                // If not then create a new block
                if (block == null) {
                    var nblock = new MB_Inputs(MB_Conn);
                    _mbsTagInputsBlocks.Add(nblock);
                    AddBlockToStore(nblock);

                    block = nblock;
                }
                // Now add the tag
                block.AddElement(aTag);

                return true;
            }
            return false;
        }
        private bool SetupMB_Coil (TagElement TE2Add)
        {
            if (TE2Add is MB_CoilTag)
            {
                // Is this an MB_Coil tag?
                MB_CoilTag aTag = (MB_CoilTag)TE2Add;
                // see if it fits within an existing block
                var block = _mbsTagCoilBlocks.FirstOrDefault(mb_block => mb_block.CanElementBeAdded(aTag));
                // If not then create a new block
                if (block == null)
                {
                    var nblock = new MB_Coils(MB_Conn);
                    _mbsTagCoilBlocks.Add(nblock);
                    AddBlockToStore(nblock);

                    block = nblock;
                }
                // Now add the tag
                block.AddElement(aTag);
                return true;
            }
            return false;
        }
        private bool SetupMB_InputRegisters(TagElement TE2Add)
        {
            if (TE2Add is MB_InputRegisterTag)
            {
                // Is this an MB_InputRegister tag?
                MB_InputRegisterTag aTag = (MB_InputRegisterTag)TE2Add;
                // see if it fits within an existing block
                var block = _mbsTagInRegsBlocks.FirstOrDefault(mb_block => mb_block.CanElementBeAdded(aTag));
                // If not then create a new block
                if (block == null)
                {
                    var nblock = new MB_InputRegisters(MB_Conn);
                    _mbsTagInRegsBlocks.Add(nblock);
                    AddBlockToStore(nblock);

                    block = nblock;
                }
                // Now add the tag
                block.AddElement(aTag);

                return true;
            }
            return false;
        }
        private bool SetupMB_HoldingRegisters(TagElement TE2Add)
        {
            if (TE2Add is MB_HoldingRegisterTag)
            {
                // Is this an MB_HoldingRegister tag?
                MB_HoldingRegisterTag aTag = (MB_HoldingRegisterTag)TE2Add;
                // see if it fits within an existing block
                var block = _mbsTagHoldRegBlocks.FirstOrDefault(mb_block => mb_block.CanElementBeAdded(aTag));
                // If not then create a new block
                if (block == null)
                {
                    var nblock = new MB_HoldingRegsters(MB_Conn);
                    _mbsTagHoldRegBlocks.Add(nblock);
                    AddBlockToStore(nblock);

                    block = nblock;
                }
                // Now add the tag
                block.AddElement(aTag);
                return true;
            }
            return false;
        }
        private bool SetupMB_InputRegistersArray(TagElement TE2Add)
        {
            if (TE2Add is MB_UshortArrayIR)
            {
                // Is this an MB_UshortArrayIR tag?
                MB_UshortArrayIR aTag = (MB_UshortArrayIR)TE2Add;
                // Create the child tags
                aTag.CreateBackingTags();
                // Array elements may be spread over several blocks if one block cannot take them
                // all.
                var ushortTags = aTag.MetaBaseUShortTags;
                foreach (var mbtag in ushortTags)
                {
                    // see if it fits within an existing block
                    var block = _mbsTagInRegsBlocks.FirstOrDefault(mb_block => mb_block.CanElementBeAdded(mbtag));
                    // If not then create a new block
                    if (block == null)
                    {
                        var nblock = new MB_InputRegisters(MB_Conn);
                        _mbsTagInRegsBlocks.Add(nblock);
                        AddBlockToStore(nblock);

                        block = nblock;
                    }
                    // Now add the tag
                    block.AddElement(mbtag);
                }

                return true;
            }
            return false;
        }
        private bool SetupMB_HoldingRegistersArray(TagElement TE2Add)
        {
            if (TE2Add is MB_UshortArrayHR)
            {
                MB_UshortArrayHR aTag = (MB_UshortArrayHR)TE2Add;
                // Create the child tags
                aTag.CreateBackingTags();
                var ushortTags = aTag.MetaBaseUShortTags;
                foreach (var mbtag in ushortTags)
                {
                    // see if it fits within an existing block
                    var block = _mbsTagHoldRegBlocks.FirstOrDefault(mb_block => mb_block.CanElementBeAdded(mbtag));
                    // If not then create a new block
                    if (block == null)
                    {
                        var nblock = new MB_HoldingRegsters(MB_Conn);
                        _mbsTagHoldRegBlocks.Add(nblock);
                        AddBlockToStore(nblock);

                        block = nblock;
                    }
                    // Now add the tag
                    block.AddElement(mbtag);
                }
                return true;
            }
            return false;
        }
        private bool SetupMB_HoldingRegistersDW(TagElement TE2Add)
        {
            if (TE2Add is MB_DWBCDHR)
            {
                // Is this an MB_DWBCDHR tag?
                MB_DWBCDHR aTag = (MB_DWBCDHR)TE2Add;
                // Create the child tags
                aTag.CreateBackingTags();
                // The BCD double word is polled as separate register words and combined only after
                // reconcile in Refresh.
                var ushortTags = aTag.MetaBaseUShortTags;
                foreach (var mbtag in ushortTags)
                {
                    // see if it fits within an existing block
                    var block = _mbsTagHoldRegBlocks.FirstOrDefault(mb_block => mb_block.CanElementBeAdded(mbtag));
                    // If not then create a new block
                    if (block == null)
                    {
                        var nblock = new MB_HoldingRegsters(MB_Conn);
                        _mbsTagHoldRegBlocks.Add(nblock);
                        AddBlockToStore(nblock);

                        block = nblock;
                    }
                    // Now add the tag
                    block.AddElement(mbtag);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Refresh currently will determine first if it has attached to any Modbus Connection.
        /// If no connection it will not poll parameters.
        /// <para>
        /// Otherwise it will try to connect to the PLC pointed to by the attached Modbus Connection
        /// object.
        /// </para>
        /// Other housekeeping housekeeping functionaliy for Polling purposes will
        /// occurr.
        /// </summary>
        public override void Refresh()
        {
            // With no connection attached, nothing is polled and tag values stay as they were.
            if (MB_Conn == null)
            {
                return;
            }
            if (!MB_Conn.IsConnected)
            {
                // Try to connect silently
                MB_Conn.Connect(false);
            }

            // Times only the raw block reads, not reconcile or the composite rebuild.
            var stopper = new Stopwatch();
            stopper.Start();
            TagBlocks.ForEach((block) => {
                block.PollBlock();
            });
            stopper.Stop();

            TotalBlockPollTime = stopper.ElapsedMilliseconds;
            Timestamp = DateTime.UtcNow;

            // Reconcile runs only after every block has been read, and each call takes its own
            // UtcNow, so timestamps may differ slightly between blocks.
            TagBlocks.ForEach((block) => {
                block.BlockPollReconcile(DateTime.UtcNow);
            });

            // Update the string type tags
            this.AllTags.OfType<MB_String>().ForEach(mb_tags => mb_tags.UpdateStringFromMetaTags());

            // Update the EmbededASCII Words from meta tags
            this.AllTags.OfType<MB_DWBCDHR>().ForEach(mb_tags => mb_tags.UpdateValueFromMetaTags());

            // Update UShort Arrays from Meta Ushort tag values
            this.AllTags.OfType<MB_UshortArrayIR>().ForEach(
                block => block.CopyUShortsFromUShortArray());
            this.AllTags.OfType<MB_UshortArrayHR>().ForEach(
                block => block.CopyUShortsFromUShortArray());
        }
    }
    #endregion
}
