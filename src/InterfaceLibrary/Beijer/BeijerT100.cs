/*
 * Models a Beijer T100 panel at an IP address. The constructor sets its name and device type, then
 * attaches an FTP connection only when a TCP server answers on port 6001 in a probe given 200 as
 * its timeout. Connected state follows the panel's register link.
 */
using System.Net.NetworkInformation;
using roaster_core.InterfaceLibrary.Beijer.FTP;
using roaster_core.InterfaceLibrary.NORVIDORConnections;
using static Ralrinor.Logging.Static.LLog;

namespace roaster_core.InterfaceLibrary.Beijer
{
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class BeijerT100
        : BEIJERDevice
    {
        public override string ToString()
        {
            return $"{Name} at {DeviceIP}";
        }

        private string GetDebuggerDisplay()
        {
            return ToString();
        }

        //Device Constructor
        public BeijerT100(System.Net.IPAddress ip)
            : base(ip)
        {
            Name = "Ralrinor 1.X T100";
            _devType = Globals.DeviceTypes.BEIJER_T100;
            // When the probe fails, FTPConn is not assigned here, so code using it must allow for
            // its absence.
            if (NORVIDORConnections.IpTools.IsTCPServerUp(ip, 6001, 200))
                FTPConn = new T100FTP(ip);
        }

        /// <summary>
        /// The panel's register link, which Connect and Disconnect open and close.
        /// </summary>
        public override bool IsConnected => _lsrConn != null && _lsrConn.IsConnected;
    }
}
