/*
 * Wraps a serial port in a NORVIDORSerial link and builds an NModbus RTU master on it once the
 * port is open. The constructor chooses how the link is made and stores the unit address as a
 * byte. Connect opens the port and creates MBClient with the base class read and write timeouts,
 * and Disconnect closes the port and disposes the master. IsConnected and COM_Port both read
 * through NORVIDORConn, so the connection state is whatever that link reports.
 */
using System;
using System.Globalization;
using System.IO.Ports;

using RalrinorLoggingStatic;

using NModbus;
using NModbus.Serial;

using roaster_core.InterfaceLibrary.NORVIDORConnections;

namespace roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;

/// <summary>
/// Modbus RTU master over a serial port through a NORVIDORSerial link.
/// </summary>
public class MB_RTUClient : MB_Connection
{
    protected byte _deviceAddress;

#pragma warning disable CS0067

    public override event ConnectionBase.ConnectionEvent ConnectionChanged;

    #region Constructors

    public MB_RTUClient(string COM, int DeviceAddress = 0, SerialPort serialPort = null) : base(DeviceAddress)
    {
        // A port supplied by the caller is wrapped as it is; otherwise the link is built from the
        // COM name.
        if(serialPort == null)
        {
            NORVIDORConn = new NORVIDORSerial(COM);
        }
        else
        {
            NORVIDORConn = new NORVIDORSerial(serialPort);
        }
        // Convert.ToByte throws OverflowException for a DeviceAddress outside 0 to 255, such as
        // 300, so the constructor fails instead of truncating it.
        _deviceAddress = Convert.ToByte(DeviceAddress, CultureInfo.InvariantCulture);
    }

    #endregion

    public SerialPort COM_Port => NORVIDORConn.COM_Port;

    public override bool IsConnected => NORVIDORConn.IsConnected;
    public NORVIDORSerial NORVIDORConn { get; private set; }

    public override bool Connect(bool DisconnectFirst = false)
    {
        if(COM_Port != null)
        {
            try
            {
                // The port has to be open before the master is built on it. Any exception here is
                // logged instead of thrown, including opening a port that is already open, and the
                // result then comes from IsConnected.
                COM_Port.Open();
                ModbusFactory modbusFactory = new();
                MBClient = modbusFactory.CreateRtuMaster(COM_Port);
                MBClient.Transport.ReadTimeout = MODBUSREADTIMEOUT;
                MBClient.Transport.WriteTimeout = MODBUSWRITETIMEOUT;
            }
            catch(Exception ex)
            {
                LLog.AppLog.Error("MBRTU Connect failed " + ex.Message);
            }
        }
        return IsConnected;
    }

    public override void Disconnect()
    {
        // blackguard clause: needed to discard any dispose errors
        try
        {
            if(COM_Port != null)
            {
                COM_Port.Close();
            }
            if(MBClient != null)
            {
                MBClient.Dispose();
            }
        }
        catch(Exception ex)
        {
            LLog.AppLog.Error("MBRTU Disconnect failed " + ex.Message);
        }
    }
}
