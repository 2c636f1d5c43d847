using System.Net;
using roaster_core.InterfaceLibrary.Common;
using Xunit;

namespace roaster_core.Tests
{
    public class NetworkToolsTests
    {
        [Fact]
        public void SubnetMathsFindsNetworkBroadcastAndMembership()
        {
            IPAddress ip = IPAddress.Parse("192.168.10.37"), mask = IPAddress.Parse("255.255.255.0");
            Assert.Equal(IPAddress.Parse("192.168.10.0"), ip.GetNetworkAddress(mask));
            Assert.Equal(IPAddress.Parse("192.168.10.255"), ip.GetBroadcastAddress(mask));
            Assert.True(IPAddress.Parse("192.168.10.200").IsInSameSubnet(ip, mask));
            Assert.False(IPAddress.Parse("192.168.11.2").IsInSameSubnet(ip, mask));
            Assert.Throws<System.ArgumentException>(() => ip.GetNetworkAddress(IPAddress.IPv6Loopback));
        }
    }
}
