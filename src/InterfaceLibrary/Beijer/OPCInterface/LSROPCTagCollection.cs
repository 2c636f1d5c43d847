/*
 * Keeps a list of OPC tags bound to one OpcClient, reads and writes them by common name, and
 * records each full read as a timestamped DataTable row. Write and both Read overloads run Init on
 * first use, which builds the name lookup and a node array that matches the list by position.
 * Read() fetches all nodes in one call, stores good values on the tags and appends a history row;
 * Read(tagname) and Write act on one tag.
 */
using Ralrinor.Logging;
using RalrinorLoggingStatic;
using Opc.UaFx;
using Opc.UaFx.Client;
using Opc.UaFx.Services;
using roaster_core.InterfaceLibrary.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace roaster_core.InterfaceLibrary.Beijer.OPCInterface
{
    public class LSROPCTagCollection : List<LSROPCTag>
    {
       /// <summary>
       /// Set only by the client constructor; while it is null, Read logs an error and Write does
       /// nothing.
       /// </summary>
       private OpcClient _masterClient;
        private List<OpcReadNode> _opcReadNodes;

        /// <summary>
        /// Built by Init from _opcReadNodes; index i must hold the read node of this[i], because
        /// Read() pairs results with tags by position.
        /// </summary>
        private OpcReadNode[] _Nodes;
        public bool Inited { get; set; }
        public DataTable TagHistory { get; set; } = new DataTable();


        public Dictionary<string, LSROPCTag> TagByName = new Dictionary<string, LSROPCTag>();
        

        public LSROPCTagCollection() { }
        public void Write(string tagname, object value)
        {
            if (Inited==false)
            {
                Init();
            }
            if (TagByName.ContainsKey(tagname))
            {
                try
                {

                    LSROPCTag t = TagByName[tagname];
                    if (_masterClient != null)
                    {
                        
                        _masterClient.WriteNode(t.OPCRead.NodeId, value);
                    }
                }
                catch (Exception e)
                {
                    RalrinorLoggingStatic.LLog.AppLog.Error("LSROPCTagCollection - Write exception on  " + tagname,e);
                }
            }
            else
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("LSROPCTagCollection - Write - tagnameNotFound " + tagname);
            }
        }
        /// <summary>
        /// Meant to run once: it sets Inited and adds the TimeStamp column, so tags added to the
        /// list afterwards are in neither the lookup nor the node array.
        /// </summary>
        public void Init()
        {
            _opcReadNodes = new List<OpcReadNode>();
            this.Inited = true;
            this.TagHistory.Columns.Add(new DataColumn("TimeStamp", typeof(DateTime)));
            foreach (LSROPCTag c in this)
            {
                try
                {
                    
                    // The node is added before the name, so a duplicate CommonName, which makes
                    // Dictionary.Add throw, still leaves _Nodes aligned with the list by index;
                    // the lookup keeps the first tag with that name.
                    _opcReadNodes.Add(c.OPCRead);
                    TagByName.Add(c.CommonName, c);
                }
                catch (Exception e)
                {

                    RalrinorLoggingStatic.LLog.AppLog.Error("LSROPCTagCollection-Init possible duplicate tag name.", e);
                }
            }
            _Nodes = _opcReadNodes.ToArray();

        }

        public void Read()
        {
            if (_masterClient != null)
            {
                if (this.Inited == false)
                {
                    this.Init();
                }
                try
                {

                    // One batched read; OPC UA returns results in the order the nodes were
                    // requested, so values[i] belongs to this[i].
                    var values = _masterClient.ReadNodes(_Nodes).ToList();
                   
                    if (values != null)

                    {
                        for (int i = 0; i < this.Count; i++)
                        {
                            if (values[i].Status.IsGood==true)
                            {
                                TagByName[this[i].CommonName].OValue = values[i];
                                // A tag gets its history column only on its first good read, typed
                                // from that value's DataType.
                                if (TagHistory.Columns.Contains(this[i].CommonName)== false)
                                {
                                  TagHistory.Columns.Add(new DataColumn(this[i].CommonName, AutomationDirect.LSRModbus.Connections.OPC_Connection.TypeLookup(values[i].DataType)));
                                }
                            }
                            else
                            {
                                LLog.AppLog.Debug("LSROPCTagCollection - ReadCollection - " + this[i].CommonName + " value was not good.");
                            }
                            
                        }
                        DataRow newrow;
                        newrow = TagHistory.NewRow();
                        // The whole row is stamped with the first tag's source timestamp, not each
                        // tag's own.
                        newrow["TimeStamp"] = values[0].SourceTimestamp;
                        for (int i = 0; i < this.Count; i++)
                        {
                            // Writes every tag that has a column, including ones whose status was
                            // not good; a tag that never read good has no column and is skipped,
                            // and a null value is stored as DBNull.
                            if (TagHistory.Columns.Contains(this[i].CommonName))
                            {
                                newrow[this[i].CommonName] = values[i].Value ?? DBNull.Value;
                            }
                        }
                        TagHistory.Rows.Add(newrow);
                    }
                }
                catch (Exception e)
                {
                    LLog.AppLog.Error("LSROPCTagCollection-Read()", e);

                }

            }
            else
            {
                LLog.AppLog.Error("LSROPCTagCollection - ReadCollection - _masterClient was null");
            }
        }

        public object Read(string tagname)
        {
            if (_masterClient != null)
            {
                if (this.Inited == false)
                {
                    this.Init();
                }
                try
                {

                    // An unknown tagname throws KeyNotFoundException here, which is logged and
                    // leads to a null return.
                    LSROPCTag t = TagByName[tagname];

                    t.OValue = _masterClient.ReadNode(TagByName[tagname].OPCRead);
                    return t.OValue.Value;
                }
                catch (Exception e)
                {
                    LLog.AppLog.Error("LSROPCTagCollection-Read(tagname)", e);
                }
            }
            else
            {
                LLog.AppLog.Error("LSROPCTagCollection - ReadCollection - _masterClient was null");
            }
            return null;
        }

        public LSROPCTagCollection(OpcClient client)
        {
            // A null client is only logged; the collection still works as a list, but reads log
            // errors and writes are skipped.
            if (client != null)
            {
                this._masterClient = client;
            }
            else
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("LSROPCTagCollection - client was null");
            }
        }
    }
}
