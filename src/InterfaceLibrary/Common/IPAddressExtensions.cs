/*
 * Subnet arithmetic on IP addresses, done byte by byte. Broadcast and network addresses are
 * derived from an address and a mask of the same length, and two addresses share a subnet when
 * their network addresses match.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace roaster_core.InterfaceLibrary.Common
{
    // Extension class for IPAddress
    public static class IPAddressExtensions
    {
        public static IPAddress GetBroadcastAddress(this IPAddress address, IPAddress subnetMask)
        {
            byte[] ipBytes = address.GetAddressBytes();
            byte[] maskBytes = subnetMask.GetAddressBytes();

            // Check if both byte arrays have the same length
            if (ipBytes.Length != maskBytes.Length)
            {
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");
            }

            byte[] broadcastBytes = new byte[ipBytes.Length];

            for (int i = 0; i < broadcastBytes.Length; i++)
            {
                broadcastBytes[i] = (byte)(ipBytes[i] | (maskBytes[i] ^ 255)); // maskBytes[i] ^ 255 effectively gets the inverted subnet mask
            }

            return new IPAddress(broadcastBytes);
        }
        public static IPAddress GetNetworkAddress(this IPAddress address, IPAddress subnetMask)
        {
            byte[] ipBytes = address.GetAddressBytes();
            byte[] maskBytes = subnetMask.GetAddressBytes();

            // Check if both byte arrays have the same length
            if (ipBytes.Length != maskBytes.Length)
            {
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");
            }

            byte[] networkBytes = new byte[ipBytes.Length];

            for (int i = 0; i < networkBytes.Length; i++)
            {
                networkBytes[i] = (byte)(ipBytes[i] & maskBytes[i]);
            }

            return new IPAddress(networkBytes);
        }
        public static bool IsInSameSubnet(this IPAddress address2, IPAddress address, IPAddress subnetMask)
        {
            IPAddress network1 = address.GetNetworkAddress(subnetMask);
            IPAddress network2 = address2.GetNetworkAddress(subnetMask);

            return network1.Equals(network2);
        }
    }
}
