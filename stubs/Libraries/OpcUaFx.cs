// Stand-in for the Opc.UaFx OPC UA client SDK (not served by any registry). Its licence is never
// valid (no key is made for it), so OPC_Connection stops at its licence check. The client is a
// plain stand-in with no OPC UA protocol: it never connects and every read or write is bad.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Opc.UaFx
{
    public enum OpcDataType
    {
        Null, Boolean, SByte, Byte, Int16, UInt16, Int32, UInt32, Int64, UInt64, Float, Double,
        String, DateTime, Guid, Number, Integer, UInteger
    }

    public interface ILicenseInfo { bool IsExpired { get; } }

    public static class Licenser
    {
        private sealed class NoLicense : ILicenseInfo { public bool IsExpired => true; }
        public static string LicenseKey { get; set; }
        /// <summary> No key validates here: the licence is always expired. </summary>
        public static ILicenseInfo LicenseInfo => new NoLicense();
    }

    public class OpcStatus
    {
        public bool IsGood { get; }
        public OpcStatus(bool isGood) { IsGood = isGood; }
    }

    public class OpcNodeId
    {
        private readonly string _text;
        public OpcNodeId(string text) { _text = text; }
        public override string ToString() => _text;
    }

    public class OpcReadNode
    {
        public OpcReadNode(string nodeId) { NodeId = new OpcNodeId(nodeId); }
        public OpcNodeId NodeId { get; }
    }

    public class OpcWriteNode
    {
        public OpcWriteNode(string nodeId, object value) { NodeId = new OpcNodeId(nodeId); Value = value; }
        public OpcNodeId NodeId { get; }
        public object Value { get; }
    }

    public class OpcValue
    {
        public object Value { get; set; }
        public OpcStatus Status { get; set; } = new OpcStatus(false);
        public OpcDataType DataType { get; set; }
        public DateTime? SourceTimestamp { get; set; }
    }
}

namespace Opc.UaFx.Client
{
    public enum OpcClientState { Disconnected, Connecting, Connected }

    public class OpcClient
    {
        public OpcClient(string serverAddress) { ServerAddress = serverAddress; }
        public string ServerAddress { get; }
        public int SessionTimeout { get; set; }
        public int DisconnectTimeout { get; set; }
        public int OperationTimeout { get; set; }
        public int ReconnectTimeout { get; set; }
        public OpcClientState State { get; private set; } = OpcClientState.Disconnected;

        public void Connect() => throw new NotSupportedException("OPC UA is not available in this stand-in.");
        public void Disconnect() => State = OpcClientState.Disconnected;
        public OpcValue ReadNode(OpcReadNode node) => new OpcValue();
        public IEnumerable<OpcValue> ReadNodes(IEnumerable<OpcReadNode> nodes) => nodes.Select(n => new OpcValue()).ToList();
        public OpcStatus WriteNode(OpcNodeId nodeId, object value) => new OpcStatus(false);
    }
}

namespace Opc.UaFx.Services
{
    public enum OpcAttribute { Value }
}
