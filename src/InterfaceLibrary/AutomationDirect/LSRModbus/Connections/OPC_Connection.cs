/*
 * Wraps an Opc.UaFx OPC UA client for one device, reached at the given IP on port 4841, and
 * exposes connect, disconnect and connection state through ConnectionBase. The SDK license is
 * static and loaded once: each constructor that gets past its checks assigns LicenseEnabled, and
 * that setter loads the license and throws if it has expired. The parameterless constructor, used
 * by the static Singleton, creates no client, so for that instance IsConnected is false and
 * Connect returns false. TypeLookup maps OPC data types to CLR types.
 */
using RalrinorLoggingStatic;
using Opc.UaFx;
using Opc.UaFx.Client;
using roaster_core.InterfaceLibrary.LSRConnections;
using System;
using System.Net;
using System.Net.Sockets;

namespace roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections
{
    public class OPC_Connection : ConnectionBase
    {
        private static ILicenseInfo license;
        /// <summary>
        /// This initializer runs when the type is first used, so an expired license surfaces from
        /// static initialization.
        /// </summary>
        public static OPC_Connection Singleton = new OPC_Connection();
        public OPC_Connection()
        {
            LicenseEnabled = true;
        }
        public OPC_Connection(IPAddress ip)
        {
            // A null IP logs the error and returns before the license is loaded and before any
            // client is created, leaving an instance that never connects.
            if (ip == null)
            {
                LLog.AppLog.Error("OPC_Connection: IP Address is null");
                return;
            }
            LicenseEnabled = true;
            // Instantiate the OpcClient class.
            _ip = ip;
            // Timeouts are in milliseconds: session 60 s, disconnect 10 s, each operation 1 s, and
            // reconnect 120 s.
            _masterClient = new OpcClient($"opc.tcp://{_ip}:4841")
            {
                // Specify the client timeout states.
                SessionTimeout = 60_000,
                DisconnectTimeout = 10_000,
                OperationTimeout = 1_000,
                // Configure the ReconnectHandler.
                ReconnectTimeout = 120_000
            };
        }

        private IPAddress _ip;
        private OpcClient _masterClient;
        public OpcClient Client { get => _masterClient; set => _masterClient = value; }

        public override event ConnectionEvent ConnectionChanged;

        public IPAddress DeviceIP => _ip;

        public override bool IsConnected =>
            _masterClient == null
            ? false
            : _masterClient.State == OpcClientState.Connected;


        public static bool LicenseEnabled
        {
            // True only when a license has been loaded and has not expired.
            get => !(license==null || license.IsExpired);
            // The assigned value is ignored. Any assignment just loads the license if it is not
            // loaded yet.
            set
            {
                if (license==null)
                {
                    Licenser.LicenseKey = "YOUR-OPCUAFX-LICENSE-KEY";
                    license = Licenser.LicenseInfo;
                    if (license.IsExpired)
                    {
                        throw new Exception("The OPA UA SDK license is expired!");
                    }
                    LLog.AppLog.Info("OPC_Connection loaded OPC Client license successfully.");
                }
            }
        }
        public override bool Connect(bool DisconnectFirst = false)
        {
            if (_masterClient == null)
            {
                return false;
            }
            try
            {
                LLog.AppLog.Debug("OPC Connect");
                _masterClient.Connect();
            }
            catch (Exception ex)
            {
                LLog.AppLog.Error("OPC Connect Failed", ex);
            }
            // Returns true whenever a client exists, even if Connect threw and the exception was
            // logged. IsConnected reports the real state.
            return true;
        }
        public override void Disconnect()
        {
            LLog.AppLog.Debug("OPC Disconnect");
            _masterClient?.Disconnect();
        }

        public static Type TypeLookup(OpcDataType opcDataType)
        {
            switch (opcDataType) 
            {
                // Null maps to bool, Number and Integer map to Int32, UInteger maps to UInt32, and
                // any unlisted type falls back to object.
                case OpcDataType.Null:
                case OpcDataType.Boolean: return typeof(bool);
                case OpcDataType.SByte: return typeof(SByte);
                case OpcDataType.Byte: return typeof(Byte);
                case OpcDataType.Int16: return typeof(Int16);
                case OpcDataType.UInt16: return typeof(UInt16);
                case OpcDataType.Int32:
                case OpcDataType.Number:
                case OpcDataType.Integer: return typeof(Int32);
                case OpcDataType.UInt32:
                case OpcDataType.UInteger: return typeof(UInt32);
                case OpcDataType.Int64: return typeof(Int64);
                case OpcDataType.UInt64: return typeof(UInt64);
                case OpcDataType.Float: return typeof(float);
                case OpcDataType.Double: return typeof(double);
                case OpcDataType.String: return typeof(string);
                case OpcDataType.DateTime: return typeof(DateTime);
                case OpcDataType.Guid: return typeof(Guid);
                default: return typeof(System.Object);
            }
        }




    }
}
