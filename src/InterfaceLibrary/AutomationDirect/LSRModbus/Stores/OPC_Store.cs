/*
 * Groups OPC tags into polling blocks and refreshes them through one shared connection. AddElement
 * puts each tag in the first block that accepts it, creating a new block when none does. Refresh
 * connects if needed, polls every block, then reconciles each one. SetConnection swaps the
 * connection for the store and for blocks already made, so tags may be added before or after a
 * connection is set.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using roaster_core.InterfaceLibrary.Beijer.OPCInterface;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Polling;

using roaster_core.InterfaceLibrary.LSRConnections;

using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Stores
{
    public class OPC_Store : TagStore
    {
        protected List<OPC_TagBlock> _opcTagsInBlock = new List<OPC_TagBlock>();

        public OPC_Store() : base()
        {
        }

        public OPC_Connection OPCComms { get { return (OPC_Connection)_comms; } }

        public OPC_Store(OPC_Connection opcConnection) : this()
        {
            _comms = opcConnection;
        }

        /// <summary>
        /// Elements that are not LSROPCTag are dropped without a warning.
        /// </summary>
        public override void AddElement(TagElement TE2Add)
        {
            if (TE2Add is LSROPCTag)
            {
                // Parameter is an OPC tag
                LSROPCTag aTag = (LSROPCTag)TE2Add;
                // see if it fits within an existing block
                var block = _opcTagsInBlock.FirstOrDefault(mb_block => mb_block.CanElementBeAdded(aTag));
                // If not then create a new block
                if (block == null)
                {
                    // Blocks share the store's connection object; SetConnection passes a new one
                    // on to blocks already made.
                    var nblock = new OPC_TagBlock(this._comms);
                    // The block goes in the local list used by Refresh and SetConnection, and is
                    // also handed to the base store.
                    _opcTagsInBlock.Add(nblock);
                    AddBlockToStore(nblock);

                    block = nblock;
                }
                // Now add the tag
                block.AddElement(aTag);
                return;
            }
        }

        private bool IsConnected { get { return OPCComms.IsConnected; } }

        public override void Refresh()
        {
            if (OPCComms == null)
            {
                return;
            }
            // The result of the silent connect is not checked, so the blocks are polled either
            // way.
            if (!IsConnected)
            {
                // Try to connect silently
                OPCComms.Connect(false);
            }

            // Every block is polled before any is reconciled, and each reconcile call reads the
            // clock afresh.
            _opcTagsInBlock.ForEach(x => x.PollBlock());
            _opcTagsInBlock.ForEach(x => x.BlockPollReconcile(DateTime.UtcNow));
        }

        public override void SetConnection(ConnectionBase comms)
        {
            _comms = comms;
            _opcTagsInBlock.ForEach(x => x.Connection = OPCComms);
        }
    }
}
