/*
 * Polls a set of OPC UA tags as one block with a single ReadNodes call. Tags join through
 * ElementAddUpdate, and Read and Write call Init whenever Inited is false. Read copies each good
 * result into the matching tag's OValue. BlockPollReconcile then moves OValue into each attached
 * tag's ObjectValue with the poll timestamp. Write looks a tag up by name and writes its node
 * directly on the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalrinorLoggingStatic;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using roaster_core.InterfaceLibrary.Beijer.OPCInterface;
using roaster_core.InterfaceLibrary.Polling;
using roaster_core.Utils;
using LSRConnectionBase = roaster_core.InterfaceLibrary.LSRConnections.ConnectionBase;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Stores
{
	public class OPC_TagBlock : PollingTagBlock
	{
		private OPC_Connection _comms = null;
		/// <summary>
		/// This is the node array passed to ReadNodes. Its order must match _allBlockTags, because
		/// Read pairs result i with tag i.
		/// </summary>
		private Opc.UaFx.OpcReadNode[] _Nodes = null;
		/// <summary>
		/// Stays null until Init first runs.
		/// </summary>
		public Dictionary<string, LSROPCTag> TagByName;
		public bool Inited { get; set; }
		public OPC_Connection Connection { get => _comms; set => _comms = value; }
		private LSROPCTagCollection _allBlockTags = new LSROPCTagCollection();
		private List<Opc.UaFx.OpcReadNode> _opcReadNodes;

		public OPC_TagBlock(LSRConnectionBase comms) : base("PB")
		{
			// The direct cast throws if comms is some other kind of connection. A null comms is
			// stored as null, and Read then fails on _comms.Client.
			this._comms = (OPC_Connection)comms;
		}

		public override void BlockPollReconcile(DateTime TimeStamp)
		{
			foreach (TagElement tag in _attachedTags)
			{
				LSROPCTag opctag = tag as LSROPCTag;
				if (opctag != null)
				{
					// Every OPC tag gets TimeStamp, including tags whose last read was not good.
					// Those tags keep an older OValue but still get the new timestamp.
					tag.ObjectValue = opctag.OValue;
					tag.LastUpdate = TimeStamp;
				}
			}
		}

		public override bool CanElementBeAdded(TagElement tagAdded)
		{
			if (tagAdded == null)
			{ return false; }

			// Rejects a name already in the block. A non-OPC tag can pass this check, but
			// ElementAddUpdate does not store it.
			return !_allBlockTags.TagByName.ContainsKey(tagAdded.TagName);

		}

		protected override bool BlockPollDevice()
		{
			return Read();
		}
		protected override void ElementAddUpdate(TagElement tagAdded)
		{
			if (tagAdded == null)
			{ return; }
			if (tagAdded is LSROPCTag)
			{
				_allBlockTags.Add(tagAdded as LSROPCTag);
				Inited = false;
			}
		}

		/// <summary>
		/// Builds the name lookup and the node array from the tags added so far. Adding a tag
		/// clears Inited, so the next Read or Write runs Init again.
		/// </summary>
		public void Init()
		{
			TagByName = new Dictionary<string, LSROPCTag>();
			_opcReadNodes = new List<Opc.UaFx.OpcReadNode>();

			foreach (LSROPCTag tag in _allBlockTags)
			{
				try
				{
					// The node is added before the name. On a duplicate name the node still enters
					// the array, so _Nodes stays the same length as _allBlockTags, while the
					// lookup keeps the first tag with that name.
					_opcReadNodes.Add(tag.OPCRead);
					TagByName.Add(tag.TagName, tag);
				}
				catch (Exception ex)
				{
					LLog.AppLog.Error("LSROPCTagCollection-Init possible duplicate tag name.", ex);
				}
			}
			_Nodes = _opcReadNodes.ToArray();
			Inited = true;
		}
		public void Write(string tagname, object value)
		{
			if (!Inited)
			{
				Init();
			}
			// An unknown name is logged and nothing is written.
			if (TagByName.ContainsKey(tagname))
			{
				try
				{
					LSROPCTag lt = TagByName[tagname];
					// The value goes straight to the node; the tag's OValue stays unchanged until
					// a later Read.
					if (_comms.Client != null)
					{
						_comms.Client.WriteNode(lt.OPCRead.NodeId, value);
					}
				}
				catch (Exception ex)
				{
					LLog.AppLog.Error("LSROPCTagCollection - Write exception on  " + tagname, ex);
				}
			}
			else
			{
				LLog.AppLog.Error("LSROPCTagCollection - Write - tagnameNotFound " + tagname);
			}
		}
		public bool Read()
		{
			bool allValuesAreGood = true;
			if (_comms.Client != null)
			{
				if (!Inited)
				{
					Init();
				}
				try
				{
					// All nodes are read in one round trip, and result i is handled as the value
					// of _allBlockTags[i].
					var opcVals = _comms.Client.ReadNodes(_Nodes).ToList();
					if (opcVals != null)
					{
						for (int i = 0; i < _allBlockTags.Count; i++)
						{
							// A bad status keeps that tag's previous OValue and makes the whole
							// call return false, but the remaining tags are still updated.
							if (opcVals[i].Status.IsGood)
							{
								TagByName[_allBlockTags[i].TagName].OValue = opcVals[i];
							}
							else
							{
								allValuesAreGood = false;
								LLog.AppLog.Error("LSROPCTagCollection - ReadCollection - " + _allBlockTags[i].CommonName + " value was not good.");
							}
						}
					}
				}
				catch (Exception ex)
				{
					// If an exception is thrown partway through the loop, the updates already made
					// stay in place and the call returns false.
					allValuesAreGood = false;
					LLog.AppLog.Error("LSROPCTagCollection-Read()", ex);

				}
			}
			else
			{
				// With no client, nothing is read, Init does not run, and the result is false.
				allValuesAreGood = false;
				LLog.AppLog.Error("LSROPCTagCollection - ReadCollection - _masterClient was null");
			}
			return allValuesAreGood;
		}
	}
}
