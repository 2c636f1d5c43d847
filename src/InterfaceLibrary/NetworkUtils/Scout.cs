/*
 * Finds devices on the attached IPv4 subnets. It sends a small UDP datagram to every host address,
 * which makes the operating system resolve each address and fill its ARP table, then reads that
 * table through the Windows IP helper API. Scan runs the steps in order: PingAllAttachedSubnets
 * sends and waits for all sends, a fixed pause lets replies arrive, and ScanArpTableForOuis reads
 * the table via GetArpInfo and filters it. Entries whose MAC starts with a wanted OUI replace
 * ArpItems and are merged into two shared static maps that persist across scans.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using roaster_core.InterfaceLibrary.Common;
using RalrinorLoggingStatic;

namespace roaster_core.InterfaceLibrary.NetworkUtils
{
    public static class Scout
    {
        #region Ping Spam to populate ARP table various subnets on all network interfaces

        /// <summary>
        /// Pause between the last send finishing and the ARP table read, giving hosts time to
        /// answer address resolution.
        /// </summary>
        static readonly int                 SETTLING_TIME_MS    = 500;
        static readonly byte[]              PKT_DATA            = Encoding.ASCII.GetBytes("Ralrinor device discovery utility, RoastArchitect(tm)");
        const int           PKT_PORT            = 9;

        /// <summary>
        /// Scan for devices of interest which may be found on ARP table.
        /// </summary>
        public static void Scan(List<OuiRecord> ouisOfInterest = null)
        {
            // Blocks until every queued send task completes, so the table is only read after all
            // sends are out.
            PingAllAttachedSubnets();

            System.Threading.Thread.Sleep(SETTLING_TIME_MS);

            // A null list falls back to the default OUIs in OuisOfInterestToScan.
            ScanArpTableForOuis(ouisOfInterest);
        }

        private static void PingAllAttachedSubnets()
        {
            using (UdpClient udpClient = new UdpClient())
            {
                // A TTL of 1 keeps the datagrams from being forwarded past the first router; only
                // the local segments need the traffic for ARP to be triggered.
                udpClient.Ttl = 1;

                // Only IPv4 unicast addresses of local interfaces count; loopback (127.) and
                // link-local (169.254.) ones are dropped by their text prefix, so their subnets
                // are never swept.
                var v4addresses = from a in IPGlobalProperties.GetIPGlobalProperties().GetUnicastAddresses()
                                  where a.Address.AddressFamily == AddressFamily.InterNetwork
                                  where !a.Address.MapToIPv4().ToString().StartsWith("127.")
                                  where !a.Address.MapToIPv4().ToString().StartsWith("169.254.")
                                  select a;

                var sendTasks = new List<Task<int>>();

                foreach (var ua in v4addresses)
                {
                    LLog.AppLog.Debug($"UDP Pinging {ua.Address}");

                    try
                    {
                        // Excludes the network and broadcast addresses: a /24 gives (1 << 8) - 2 =
                        // 254 hosts, numbered 1 to 254 below.
                        int n_possible_hosts = (1 << (32 - ua.PrefixLength)) - 2;

                        var netbytes = ua.Address.GetNetworkAddress(ua.IPv4Mask).GetAddressBytes();

                        for (int host = 1; host <= n_possible_hosts; host++)
                        {
                            var hostaddrbytes = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(host));

                            for (int i = 0; i < 4; i++)
                                hostaddrbytes[i] |= netbytes[i];

                            var scanAddress = new IPAddress(hostaddrbytes);

                            // Each send is queued as its own task on the one shared UdpClient;
                            // Task.Run unwraps the inner SendAsync task so the list holds the byte
                            // counts.
                            Task<int> task = Task.Run(() => {
                                return udpClient.SendAsync(PKT_DATA, PKT_DATA.Count(), scanAddress.ToString(), PKT_PORT);
                                });

                            sendTasks.Add(task);
                        }
                    }
                    catch (SocketException se)
                    {
                        // A socket error stops the sweep of the remaining interfaces, but sends
                        // already queued are still awaited below; other exceptions are logged and
                        // rethrown.
                        LLog.AppLog.Error($"PingAllAttachedSubnets " + se.Message);
                        break;
                    }
                    catch (Exception ex)
                    {
                        LLog.AppLog.Error($"PingAllAttachedSubnets " + ex.Message);

                        throw ex;
                    }
                }

                Task[] taskArray = sendTasks.ToArray();

                // Waiting here, inside the using block, keeps the UdpClient open until every send
                // has completed.
                Task.WaitAll(taskArray);
            }
        }

        /// <summary>
        /// Shared lookups kept across scans; this class only adds or overwrites entries. Keys and
        /// values are the dotted IP text and the uppercase hex MAC without separators.
        /// </summary>
        static ConcurrentDictionary<string, string> ipaToMacMap = new ConcurrentDictionary<string, string>();
        static ConcurrentDictionary<string, string> macToIpaMap = new ConcurrentDictionary<string, string>();

        public static ConcurrentDictionary<string, string> IpaToMacMap { get { return ipaToMacMap; } }
        public static ConcurrentDictionary<string, string> MacToIpaMap { get { return macToIpaMap; } }

        public class OuiRecord
        {
            public string OUI { get; set; }
            public string ORG { get; set; }
        }

        /// <summary>
        /// Replaced on each scan with the filtered ARP entries of the latest read.
        /// </summary>
        public static List<ArpInfo> ArpItems { get; set; } = new List<ArpInfo>();

        /// <summary>
        /// Default OUIs, six uppercase hex digits each, compared against the start of the MAC text.
        /// </summary>
        static readonly List<OuiRecord> OuisOfInterestToScan = new List<OuiRecord>()
        {
            new OuiRecord { OUI = "00E062", ORG = "Host Engineering" },
            new OuiRecord { OUI = "00506C", ORG = "Beijer Electronics ScreenProducts AB" }
        };

        /// <summary>
        /// Reads the ARP table, keeps the entries whose MAC address starts with one of the OUIs of interest
        /// and records their IP/MAC address pairs.
        /// </summary>
        /// <param name="ouisOfInterest">OUIs to look for; the default list is used when null</param>
        private static void ScanArpTableForOuis(List<OuiRecord> ouisOfInterest = null)
        {
            ouisOfInterest = ouisOfInterest ?? OuisOfInterestToScan;

            // Keeps only ARP entry types above 2, which the IP helper API uses for dynamic and
            // static entries, then drops broadcast and multicast addresses.
            ArpItems = GetArpInfo()
                            .Where(b => b.Type > 2)
                            .Where(b => !b.MacAddress.ToString().StartsWith("FFFFFFFFFFFF"))     //exclude broadcast MAC
                            .Where(b => !b.IpAddress.ToString().StartsWith("255."))
                            .Where(b => !b.IpAddress.ToString().StartsWith("224.0."))           //exclude Multicast 224.0.x.x
                            .Where(b => !b.IpAddress.ToString().StartsWith("239."))             //exclude Multicast 239.x.x.x
                            .ToList();

            // Removes an entry when no OUI of interest prefixes its MAC; PhysicalAddress.ToString
            // gives hex digits without separators, e.g. AABBCCDDEEFF starts with OUI AABBCC. An
            // empty OUI list removes every entry.
            ArpItems.RemoveAll(x => {
                var macStr = x.MacAddress.ToString().ToUpper();
                return ouisOfInterest.All(o => !macStr.StartsWith(o.OUI));
            });

            foreach (var item in ArpItems)
            {
                var macStr = item.MacAddress.ToString().ToUpper();
                var ipaStr = item.IpAddress.ToString();

                // Both maps are written for each entry so lookups work in either direction; a
                // repeated key takes the newest value.
                ipaToMacMap.AddOrUpdate(ipaStr, macStr, 
                            (key, oldMac) => macStr);

                macToIpaMap.AddOrUpdate(macStr, ipaStr, 
                            (key, oldIpa) => ipaStr);
            }
        }
        #endregion

        #region GetIpNetTable uses DLLImport method

        /// <summary>
        /// Mirrors the native ARP row: index, address length, eight address bytes, IPv4 address and
        /// entry type; sequential layout lets PtrToStructure read rows straight from the native
        /// buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MIB_IPNETROW
        {
            [MarshalAs(UnmanagedType.U4)] public int dwIndex;
            [MarshalAs(UnmanagedType.U4)] public int dwPhysAddrLen;
            [MarshalAs(UnmanagedType.U1)] public byte mac0;
            [MarshalAs(UnmanagedType.U1)] public byte mac1;
            [MarshalAs(UnmanagedType.U1)] public byte mac2;
            [MarshalAs(UnmanagedType.U1)] public byte mac3;
            [MarshalAs(UnmanagedType.U1)] public byte mac4;
            [MarshalAs(UnmanagedType.U1)] public byte mac5;
            [MarshalAs(UnmanagedType.U1)] public byte mac6;
            [MarshalAs(UnmanagedType.U1)] public byte mac7;
            [MarshalAs(UnmanagedType.U4)] public int dwAddr;
            [MarshalAs(UnmanagedType.U4)] public int dwType;
        }

        /// <summary>
        /// Fills a caller-supplied buffer with the ARP table; when the buffer is too small it
        /// returns ERROR_INSUFFICIENT_BUFFER and writes the needed size to pdwSize.
        /// </summary>
        [DllImport("IPHLPAPI.DLL", EntryPoint = "GetIpNetTable")]
        [return: MarshalAs(UnmanagedType.U4)]
        private static extern int GetIpNetTable(IntPtr pIpNetTable, [MarshalAs(UnmanagedType.U4)] ref int pdwSize, bool bOrder);

        [DllImport("IPHLPAPI.DLL", CharSet = CharSet.Auto, SetLastError = true),]
        private static extern int FreeMibTable(IntPtr plpNetTable);

        const int ERROR_INSUFFICIENT_BUFFER = 122;

        [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
        public class ArpInfo
        {
            public IPAddress IpAddress { get; set; }
            public PhysicalAddress MacAddress { get; set; }
            public int Type { get; set; }

            private string GetDebuggerDisplay()
            {
                return this.ToString();
            }

            public override string ToString()
            {
                string    macStr = MacAddress.ToString().ToUpper();
                string    ipaStr = IpAddress.ToString();
                return    "MAC:" + macStr + " IP:" + ipaStr;
            }
        }

        private static List<ArpInfo> GetArpInfo()
        {
            List<ArpInfo> processedAipInfoItems = new List<ArpInfo>();

            System.Int32 bytesNeeded = 0;

            System.IntPtr ptrTable = System.IntPtr.Zero;

            // Passes a null buffer and zero size only to learn the size needed; any other return
            // code is thrown as a Win32Exception.
            int result = GetIpNetTable(ptrTable, ref bytesNeeded, false);

            if (result != ERROR_INSUFFICIENT_BUFFER)
            {
                throw new Win32Exception(result);
            }

            try
            {
                // Allocated with AllocCoTaskMem, so the finally block frees it with FreeCoTaskMem
                // whatever happens after.
                ptrTable = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(bytesNeeded);

                result = GetIpNetTable(ptrTable, ref bytesNeeded, false);
                if (result != 0)
                {
                    throw new Win32Exception(result);
                }

                // The buffer holds a 32-bit entry count followed by the rows, so the rows start 4
                // bytes in.
                int numEntries = System.Runtime.InteropServices.Marshal.ReadInt32(ptrTable);

                System.IntPtr p = new System.IntPtr(ptrTable.ToInt64() + System.Runtime.InteropServices.Marshal.SizeOf(typeof(System.Int32)));

                // row type is MIB_IPNETROW defined in iphlpapi.h
                MIB_IPNETROW[] currLine = new MIB_IPNETROW[numEntries];

                for (int i = 0; i < numEntries; i++)
                {
                    // Row i sits at the row start plus i times the marshalled size of
                    // MIB_IPNETROW.
                    currLine[i] = (MIB_IPNETROW)System.Runtime.InteropServices.Marshal.PtrToStructure(
                        new System.IntPtr(p.ToInt64() + (i * System.Runtime.InteropServices.Marshal.SizeOf(typeof(MIB_IPNETROW)))), typeof(MIB_IPNETROW));
                }

                for (int i = 0; i < numEntries; i++)
                {
                    MIB_IPNETROW entry = currLine[i];

                    var ip = new System.Net.IPAddress(System.BitConverter.GetBytes(entry.dwAddr));

                    // Only the first six of the eight address bytes form the MAC; dwPhysAddrLen is
                    // not consulted.
                    var macaddr = new System.Net.NetworkInformation.PhysicalAddress(new byte[] {
                        entry.mac0, entry.mac1, entry.mac2, entry.mac3, entry.mac4, entry.mac5
                    });

                    ArpInfo ai = new ArpInfo();

                    ai.IpAddress =    ip;
                    ai.MacAddress =   macaddr;
                    // Type is kept so ScanArpTableForOuis can filter on it.
                    ai.Type =         entry.dwType;

                    processedAipInfoItems.Add(ai);
                }
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(ptrTable);
            }

            return (processedAipInfoItems);
        }
        #endregion
    }
}
