/*
 * Three Beijer HMI generations built on BEIJERDevice: the 2.0x class talks only over FTP, the 2.1
 * class adds a Modbus tag interface, and the 2.4 class adds an OPC interface and reacts to Modbus
 * connection changes. Connect keeps one order in each class: a single ping, then Modbus where
 * present, then FTP, then a refresh of the Modbus info tags, returning false at the first failure.
 * IsConnected is true only when every link it checks reports connected, and Disconnect closes
 * Modbus before FTP where both exist. The 2.4 class also offers ValidateConnection, which checks
 * four services in parallel.
 */
using roaster_core.InterfaceLibrary.Beijer.FTP;
using roaster_core.InterfaceLibrary.Beijer.Tags;
using roaster_core.InterfaceLibrary.Common;
using roaster_core.InterfaceLibrary.NORVIDORConnections;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace roaster_core.InterfaceLibrary.Beijer
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class BeijerIX : BEIJERDevice
    {
        public BeijerIX(IPAddress ip) : base(ip)
        {
            Name = "Ralrinor 2.0-2.03 iX";
            _devType = Globals.DeviceTypes.BEIJER_IX_2_0x;
            FTPConn = new iXFTP(ip);
        }
        private string GetDebuggerDisplay()
        {
            return ToString();
        }
        public override string ToString()
        {
            return $"{Name} at {DeviceIP}";
        }

        public override bool Connect()
        {
            // A single ping attempt gates the connection, so an unreachable device returns false
            // before any FTP attempt.
            if (!IpTools.PingHost(DeviceIP, IpTools.PINGTIMOUT, 1)) { return false; }
            if (!FTPConn.Connect(false)) return false;

            return true;
        }
        //Check Connection Status
        public override bool IsConnected
        {
            get
            {
                if (FTPConn.IsConnected)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public override void Disconnect()
        {
            FTPConn.Disconnect();
        }
    }

    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class BeijerIX2Dot1 : BEIJERDevice
    {
        #region P R O P E R T I E S
        private BeijerTagInterface _beijer503;
        public BeijerTagInterface Modbus
        {
            get => _beijer503;
        }
        #endregion P R O P E R T I E S
        #region C O N S T R U C T O R S
        public BeijerIX2Dot1(IPAddress ip) : base(ip)
        {
            Name = "Ralrinor 2.1 iX";
            _devType = Globals.DeviceTypes.BEIJER_IX_2_1;
            FTPConn = new iXFTP2Dot1(ip);
            // The Modbus interface takes its address from FTPConn, so FTPConn has to be assigned
            // first, as it is on the line above.
            _beijer503 = new BeijerTagInterface(FTPConn.DeviceIP);
        }

        #endregion C O N S T R U C T O R S
        #region M E T H O D S
        private string GetDebuggerDisplay()
        {
            return ToString();
        }
        public override string ToString()
        {
            return $"{Name} at {DeviceIP}";
        }
        public override bool Connect()
        {
            if (!IpTools.PingHost(DeviceIP, IpTools.PINGTIMOUT, 1)) { return false; }
            // Info.Refresh is reached only after both Modbus and FTP have connected, so the info
            // tags are read over a live link.
            if (!_beijer503.Connect()) return false;
            if (!FTPConn.Connect(false)) return false;
            _beijer503.Info.Refresh();
            return true;
        }
        //Check Connection Status
        public override bool IsConnected
        {
            get
            {
                if (_beijer503.IsConnected && FTPConn.IsConnected)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        public override void Disconnect()
        {
            _beijer503.Disconnect();
            FTPConn.Disconnect();
        }
        #endregion M E T H O D S
    }

    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class BeijerIX2Dot4 : BEIJERDevice
    {
        #region P R O P E R T I E S
        private BeijerTagInterface _beijer503;
        private BeijerOPCInterface _opc;
        public BeijerTagInterface Modbus
        {
            get => _beijer503;
        }
        public BeijerOPCInterface OPC
        {
            get => _opc;
            set => _opc = value;
        }

        #endregion P R O P E R T I E S
        #region C O N S T R U C T O R S
        public BeijerIX2Dot4(IPAddress ip) : base(ip)
        {
            DeviceIP = ip;
            Name = "Ralrinor 2.4 iX";
            _devType = Globals.DeviceTypes.BEIJER_IX_2_4;
            FTPConn = new iXFTP2Dot4(ip);
            _beijer503 = new BeijerTagInterface(ip);
            _opc = new BeijerOPCInterface(ip);

            //subscribe to connection status
            _beijer503.Connection.ConnectionChanged += Connection_ConnectionChanged;

        }

        #endregion C O N S T R U C T O R S
        #region M E T H O D S
        /// <summary>
        /// Handler for the Modbus connection's ConnectionChanged event, subscribed in the
        /// constructor; each reconnect refreshes the info tags so they reflect the HMI now
        /// attached.
        /// </summary>
        private void Connection_ConnectionChanged(bool connected)
        {
            if (connected)
            {

                RalrinorLoggingStatic.LLog.AppLog.Info($"Beijer 503 Connected {DeviceIP}");
                Modbus.Info.Refresh();

            }
            else
            {
                RalrinorLoggingStatic.LLog.AppLog.Info($"Beijer 503 Disconnected {DeviceIP}");
            }
            return;
        }

        /// <summary>
        /// Runs four independent probes on the thread pool and blocks until all finish, returning
        /// true only if every probe passed; each failing probe logs its own error. Task.WaitAll
        /// rethrows any exception from a probe as an AggregateException.
        /// </summary>
        public bool ValidateConnection()
        {
            var tasks = new System.Collections.Generic.List<System.Threading.Tasks.Task<bool>>
{
    System.Threading.Tasks.Task.Run(() =>
    {
        if (FTPConn != null)
        {
            // The FTP probe passes when the root lists at least one directory.
            var result = FTPConn.ListDirectories("/").Count > 0;
            if (result == false)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error($"Beijer FTP Validation Failed {DeviceIP}");
            }
            return result;
        }
        return false;
    }),
    System.Threading.Tasks.Task.Run(() =>
    {
        if (_beijer503 != null)
        {
            // The Modbus probe opens its own connection and, when the version parses, disconnects
            // again at the end.
            _beijer503.Connect();
            _beijer503.Info.Refresh();
            var ver = _beijer503.Info.HMIVer.Value.ParseVersion();
            if (ver == null) return false; // cannot parse version
            // Versions from 2.4 up pass: 2.3 gives Major 2 and Minor 3 and fails, while 2.4 or 3.0
            // pass.
            var result = ver.Major > 2 || (ver.Major == 2 && ver.Minor >= 4);
            _beijer503.Disconnect();
            if (result == false)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error($"Beijer 503 Modbus Validation Failed {DeviceIP}");
            }
            return result;
        }
        return false;
    }),
    System.Threading.Tasks.Task.Run(() =>
    {
        // Ports 4841 and 5900 are checked only for an accepting TCP listener, each with a 1000
        // timeout; the logs name them OPC and VNC.
        var result = IpTools.IsTCPServerUp(DeviceIP, 4841, 1000);
        if (result == false)
        {
            RalrinorLoggingStatic.LLog.AppLog.Error($"Beijer OPC Validation Failed {DeviceIP}");
        }
        return result;
    }),
    System.Threading.Tasks.Task.Run(() =>
    {
        var result = IpTools.IsTCPServerUp(DeviceIP, 5900, 1000);
        if (result == false)
        {
            RalrinorLoggingStatic.LLog.AppLog.Error($"Beijer VNC Validation Failed {DeviceIP}");
        }
        return result;
    })
};

            System.Threading.Tasks.Task[] taskArray = tasks.ToArray();
            System.Threading.Tasks.Task.WaitAll(taskArray);
            // Every task has finished after WaitAll, so reading Result does not block here.
            return tasks.TrueForAll(t => t.Result);

        }


        public override bool Connect()
        {
            if (!IpTools.PingHost(DeviceIP, IpTools.PINGTIMOUT, 1)) { return false; }
            if (!_beijer503.Connect()) return false;
            if (!FTPConn.Connect(false)) return false;
            _beijer503.Info.Refresh();
            return true;
        }
        //Check Connection Status
        public override bool IsConnected
        {
            get
            {
                // Both Modbus and FTP must report connected; OPC state is not part of this check.
                if (_beijer503.IsConnected && FTPConn.IsConnected)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        public override void Disconnect()
        {
            _beijer503.Disconnect();
            FTPConn.Disconnect();
        }


        private string GetDebuggerDisplay()
        {
            return ToString();
        }
        public override string ToString()
        {
            return $"{Name} at {DeviceIP}";
        }
        #endregion M E T H O D S
    }
}
