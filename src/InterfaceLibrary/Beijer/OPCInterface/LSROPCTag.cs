/*
 * Holds one OPC UA tag. It binds a common name and a node id to a shared OPC_Connection, caches
 * what it reads from that node, and writes values back when the tag allows it. Refresh connects on
 * demand and reads the node through the connection's client; only a good status replaces OValue,
 * ObjectValue and LastUpdate. Read and ReadAsync wrap Refresh, and Write and WriteAsync push a
 * value to the same node id. OPCComm must be assigned before any call does more than log an error.
 */
using Opc.UaFx;
using Opc.UaFx.Client;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Common;
using RalrinorLoggingStatic;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace roaster_core.InterfaceLibrary.Beijer.OPCInterface
{

    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public abstract class LSROPCTag : TagElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LSROPCTag"/> class.
        /// </summary>
        public LSROPCTag()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LSROPCTag" /> class.
        /// </summary>
        /// <param name="cname">The cname.</param>
        /// <param name="NodeIDStrg">The node id string.</param>
        /// <param name="CanWrite">Whether the tag may be written.</param>
        public LSROPCTag(string cname, string NodeIDStrg, bool CanWrite = false)
        {
            // The same read node serves both directions, because Write takes its NodeId from
            // OPCRead.
            OPCRead = new OpcReadNode(NodeIDStrg);
            CommonName = cname;
            // Writeable defaults to false, so a tag built without CanWrite turns down every Write
            // call.
            this.Writeable = CanWrite;
        }
        #region Properties

        /// <summary>
        /// CommonName is an alias for the inherited TagName, so setting either one changes both.
        /// </summary>
        public string CommonName { get => TagName; set => TagName = value; }

        public OPC_Connection OPCComm { get; set; }
        public OpcReadNode OPCRead { get; set; }
        public OpcWriteNode OPCWrite { get; set; }
        public OpcValue OValue { get; set; }
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public Object Value
        {
            // This is only meaningful after a Refresh has stored a good reading, since OValue is
            // assigned nowhere else in this class.
            get => OValue.Value;
        }

        public bool Writeable { get; set; } = false;


        #endregion

        #region Private Functions

        private String GetDebuggerDisplay()
        {
            return $"Tag:{TagName} = {ObjectValue} ({DeviceDataAddress}) {TagDescription}";
        }

        #endregion

        #region Public Functions


        /// <summary>
        /// Reads this instance.
        /// </summary>
        public virtual object Read()
        {
            // The cached ObjectValue is returned after Refresh. A bad or failed read therefore
            // yields the previous value rather than an error.
            this.Refresh();
            return this.ObjectValue;
        }
        /// <summary>
        /// Reads this instance.
        /// </summary>
        public async Task<object> ReadAsync()
        {
            // The blocking Read runs on a thread-pool thread.
            return await Task.Run(() => this.Read());
        }
        /// <summary>
        /// Refreshes on Update.
        /// </summary>
        public override void Refresh()
        {
            if (OPCComm != null && OPCComm.Client != null)
            {
                if (!OPCComm.IsConnected)
                {
                    // The connection is opened lazily by whichever call first finds it
                    // disconnected. This call sits outside the try, so the catch below guards only
                    // the read and not the connect.
                    OPCComm.Connect(false);
                }
                try
                {
                    var readValue = OPCComm.Client.ReadNode(OPCRead);
                    // handling the case that we are read back for a failed connection.
                    if (readValue == null)
                    { return; }
                    // A non-good status leaves OValue, ObjectValue and LastUpdate at their last
                    // good values. LastUpdate therefore shows how stale the cache is.
                    if (readValue.Status.IsGood)
                    {
                        this.OValue = readValue;
                        this.ObjectValue = OValue.Value;
                        LastUpdate = DateTime.UtcNow;
                    }
                    else
                    {
                        LLog.AppLog.Debug($"LSROPCTagCollection - ReadNode - {CommonName} value was not good.");
                    }
                }
                catch (Exception ex)
                {
                    LLog.AppLog.Error($"Refresh-Read()", ex);
                }
            }
            else
            {
                LLog.AppLog.Error($"LSROPCTagCollection - ReadCollection - _masterClient was null");
            }
        }
        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Interpolating a null OValue gives an empty string before the first good read.
            return $"{OValue}";
        }
        public virtual bool Write(object writeVaule)
        {
            // The Writeable check runs first, so a read-only tag returns false without touching
            // the connection.
            if (!Writeable)
            {
                LLog.AppLog.Error($"OPCTag {CommonName} write was called on a tag which should not be written to.");
                return false;
            }
            
            if (OPCComm != null && OPCComm.Client != null)
            {
                if (!OPCComm.IsConnected)
                {
                    OPCComm.Connect(false);
                }
                try
                {
                    var readResult = OPCComm.Client.WriteNode(OPCRead.NodeId, writeVaule);
                    if (readResult != null)
                    {
                        if (readResult.IsGood)
                        {
                            // The cache takes the value that was sent, not a read-back.
                            // ObjectValue reflects the request until the next Refresh.
                            this.ObjectValue = writeVaule;
                            LastUpdate = DateTime.UtcNow;
                            return true;
                        }
                        else
                        {
                            LLog.AppLog.Debug($"LSROPCTagCollection - WriteNode {writeVaule} - {CommonName} value was not good.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    LLog.AppLog.Error($"Refresh-Write({writeVaule})", ex);
                }
            }
            else
            {
                LLog.AppLog.Error($"LSROPCTagCollection - Write - _masterClient was null");
            }

            // A null result, a bad status, a caught exception or a missing connection all end here
            // with false.
            return false;
        }

        public async Task<bool> WriteAsync(object writeValue)
        {
            // The blocking Write runs on a thread-pool thread.
            return await Task.Run(() => this.Write(writeValue));
        }

        #endregion
    }
}
