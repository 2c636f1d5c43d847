/*
 * Opens a Modbus master over UDP to a device's IP address. Connect can tear down the old link
 * first, then creates a UdpClient aimed at the Modbus port and builds the NModbus master on it
 * with read and write timeouts. The link counts as connected only while both the UdpClient and the
 * master exist. Disconnect closes the socket and clears both, and each call raises
 * ConnectionChanged with the resulting state.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using RalrinorLoggingStatic;
using roaster_core.InterfaceLibrary.NORVIDORConnections;
using NModbus;
using NModbus.Device;
using System.Net.Sockets;

namespace roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections
{
    public class MB_UDPConnection : MB_Connection
    {
        protected UdpClient _udpClient;
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public MB_UDPConnection(IPAddress ipConnection, int DeviceAddress = 0) : base(DeviceAddress)

        {
            DeviceIP = ipConnection;
                     
            // Set local connection values
            ReconnectTry = 3;

            
        }
        #endregion

        #region Connection Methods
        private bool TCPClient_ConnectProcedure()
        {
            bool RetVal = true;
            try
            {
                // Any exception here is logged and returned as false, so Connect skips building
                // the master.
                UdpClient uDP = new UdpClient(DeviceIP.ToString(), MB_TCPConnection.MODBUSPORT);
                ClientPortal = uDP;
            }
            catch (Exception e)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error($"TCPClient_ConnectProcedure failed {e.Message}");
                RetVal = false;
            }

            return RetVal;
        }

        
        private void RTUClient_DisconnectProcedure()
        {
            try
            {
                // If no client was ever opened, the resulting exception is only logged, so
                // Disconnect still goes on to clear both fields.
                ClientPortal.Close();
            }
            catch (Exception e)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error($"RTUClient_DisconnectProcedure failed {e.Message}");
            }
        }
        public override bool IsConnected => MBClient != null && ClientPortal != null;

        public override bool Connect(bool DisconnectFirst = false)
        {
            if (DisconnectFirst)
            {
                Disconnect();
            }
            // Skipped while already connected, so a repeated Connect keeps the existing master
            // unless DisconnectFirst is set.
            if (!IsConnected && TCPClient_ConnectProcedure())
            {
                ConnectMBMaster();
            }
            // Raised whether or not the attempt succeeded, carrying the state after it.
            ConnectionChanged?.Invoke(IsConnected);
            return IsConnected;
        }

        public override void Disconnect()
        {
            RTUClient_DisconnectProcedure();
            ClientPortal = null;
            MBClient = null;
            ConnectionChanged?.Invoke(IsConnected);
        }
        #endregion

        #region Propert_Fields
        public IPAddress DeviceIP { get; set; }
        public override event ConnectionBase.ConnectionEvent ConnectionChanged;
        public UdpClient ClientPortal { get => _udpClient; set => _udpClient = value; }
        
        #endregion

        #region Modbus Connections
        public void ConnectMBMaster()
        {
            if (this.ClientPortal != null)
            {
                ModbusFactory factory = new ModbusFactory();
                MBClient = factory.CreateMaster(ClientPortal);
                // Timeouts come from the base class constants and apply to every read and write on
                // this transport.
                MBClient.Transport.ReadTimeout = MODBUSREADTIMEOUT;
                MBClient.Transport.WriteTimeout = MODBUSWRITETIMEOUT;
            }
        }
        #endregion


    }
}
