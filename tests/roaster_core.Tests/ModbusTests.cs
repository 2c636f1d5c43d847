using System.Net;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using Xunit;

namespace roaster_core.Tests
{
    public class ModbusTests
    {
        [Fact]
        public void TcpConnectionConnectsAndDisconnects()
        {
            using StandIn controller = StandIn.Device("controller 127.0.0.10");
            MB_TCPConnection connection = new MB_TCPConnection(IPAddress.Parse("127.0.0.10"));
            bool? reported = null;
            connection.ConnectionChanged += state => reported = state;
            Assert.True(connection.Connect());
            Assert.True(reported);
            connection.Disconnect();
            Assert.False(connection.IsConnected);
            Assert.False(reported);
        }
    }
}
