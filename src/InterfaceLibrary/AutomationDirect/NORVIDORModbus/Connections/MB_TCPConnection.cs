using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

using RalrinorLoggingStatic;

using NModbus;

using roaster_core.InterfaceLibrary.NORVIDORConnections;

namespace roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;

//NB:https://github.com/NModbus/NModbus/wiki/Simple-Master -- note extended transport layers set up the same way
[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public class MB_TCPConnection : MB_Connection, ILSR_IP, IDisposable
{
#pragma warning disable CS0067  // never used

    /// <summary>
    /// Raised after Connect succeeds and after every Disconnect.
    /// </summary>
    public override event ConnectionBase.ConnectionEvent ConnectionChanged;

    #region Fields/constants

    public const int MODBUSPORT = 502;
    public const int BEIJERMODBUSPORT = 503;
    private bool _disposed_value;

    #endregion

    #region Constructors

    // pass in a TCPClient or use the constructor below and create one
    public MB_TCPConnection(IPAddress ipaddr, int ipport = MODBUSPORT, int DeviceAddress = 1) : base(DeviceAddress)
    {
        if(ipport < 0)
        {
            throw new ArgumentException($"Port {ipport} must be greater than or equal to 0");
        }
        Port = ipport;
        DeviceIP = ipaddr;
        // Retry count read by the base class.
        ReconnectTry = 3;   // times to retry connection before ... see base class
        Client = CreateTCPClient();
    }

    #endregion

    #region Properties

    public TcpClient Client { get; set; }

    public IPAddress DeviceIP { get; set; }

    public int Port { get; set; }

    #endregion

    #region Status related properties

    /// <summary>
    /// Needs both the Modbus master and a connected socket.
    /// </summary>
    public override bool IsConnected => MBClient != null && Client != null && (Client?.Connected ?? false);
    #endregion

    internal TcpClient CreateTCPClient()
    {
        try
        {
            return new TcpClient();
        }
        catch(Exception ex)
        {
            LLog.AppLog.Error("CreateTCPClient creation failed.", ex);
            return null;
        }
    }

    #region Connection/disconnection methods

    public override bool Connect(bool DisconnectFirst = false)
    {
        if(IsConnected)
        {
            return true;
        }

        // ping so if IP address not on network we don't waste lots of time waiting for connectino failure
        if(!IpTools.PingHost(DeviceIP, MODBUSREADTIMEOUT, 1))
        {
            return false;
        }

        try
        {
            if(!ConnectTCPClient())
            {
                LLog.AppLog.Error("MB_TCP connect failed. TCP Client Failed connection.");
                return false;
            }

            // The master is bound to the TcpClient it was made with, so the new client gets a new one.
            MBClient = CreateMBTCPClient(Client);

            ConnectionChanged?.Invoke(IsConnected);
        }
        catch(Exception ex)
        {
            LLog.AppLog.Error("MB_TCP connect failed.", ex);
        }

        return IsConnected;
    }

    public bool ConnectTCPClient(bool disconnectFirst = false)
    {
        if(IsConnected)
        {
            return true;
        }

        try
        {
            if(disconnectFirst)
            {
                Disconnect();
            }
            if(Client == null)
            {
                Client = CreateTCPClient();
            }
            // A closed TcpClient has no inner socket, and one dropped by the peer cannot connect
            // again, so a fresh one is created.
            if(Client.Client == null || !Client.Connected)
            {
                Client.Dispose();
                Client = CreateTCPClient();
            }
            IPEndPoint ipep = new(DeviceIP, Port);
            // Blocks until connected or throws; the exception becomes a false return.
            Client.Connect(ipep);
            return true;
        }
        catch(Exception ex)
        {
            LLog.AppLog.Error($"ConnectTCPClient Connect {ex.Message}");
            return false;
        }
    }

    internal IModbusMaster CreateMBTCPClient(TcpClient tcp_client)
    {
        IModbusFactory modbusFactory = new ModbusFactory();
        // The master is bound to this TcpClient; replacing the client needs a new master.
        IModbusMaster tmp_master = modbusFactory.CreateMaster(tcp_client);
        tmp_master.Transport.ReadTimeout = MODBUSREADTIMEOUT;
        tmp_master.Transport.WriteTimeout = MODBUSWRITETIMEOUT;
        return tmp_master;
    }

    public override void Disconnect()
    {
        try
        {
            MBClient?.Dispose();
            // Cleared so the next Connect builds a master on the new socket.
            MBClient = null;
            if(Client != null)
            {
                Client.Dispose();    // this calls close as well
                // Cleared so ConnectTCPClient creates a new client next time.
                Client = null;
            }
        }
        catch(Exception ex)
        {
            LLog.AppLog.Error("MB_TCP disconnect failed.", ex);
        }
        // Fires even when disposal threw, reporting the state that resulted.
        ConnectionChanged?.Invoke(IsConnected);
    }

    #endregion

    #region UTILITY FUNCTIONS


    private string GetDebuggerDisplay()
    {
        return ToString();
    }

    public override string ToString()
    {
        return $"TCP:{DeviceIP} with _ftpPort {Port}.";
    }
    #endregion

    #region IDisposable Support

    protected virtual void Dispose(bool disposing)
    {
        if(!_disposed_value)
        {
            if(disposing)
            {
                MBClient?.Dispose();
                if(Client != null)
                {
                    Client.Dispose();    // this calls close as well
                }
            }
        }
        // Set even when disposing is false, so later calls do nothing.
        _disposed_value = true;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion
}
