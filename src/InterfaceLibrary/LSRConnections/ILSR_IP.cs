/*
 * Connection settings for a device reached over TCP: port, IP address and the TcpClient in use.
 */
using System.Net;
using System.Net.Sockets;

namespace roaster_core.InterfaceLibrary.LSRConnections
{
    public interface ILSR_IP
    {
        int Port { get; set; }
        IPAddress DeviceIP { get; set; }
        TcpClient Client { get; set; }
    }
}
