/*
 * Gives static network helpers: ping and DNS checks, TCP and UDP port probes, MAC lookup for an
 * IPv4 address, MAC prefix tests, and a check for up interfaces of tunnel type. MAC lookup tries
 * three sources in order: Scout's IP-to-MAC map or a local interface, then a ping followed by a
 * second lookup, then the Win32 SendARP call on Windows only. Every ping route ends in
 * PingHost(IPAddress, ...), which applies the shared PINGTIMOUT default and the retry loop.
 * LookForAllRalrinorIPDevices runs a Scout scan and sorts the MACs it finds by the two prefix
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using roaster_core.InterfaceLibrary.NetworkUtils;

namespace roaster_core.InterfaceLibrary.NORVIDORConnections
{
    public class IpTools
    {
        /// <summary>
        /// Milliseconds. It is the default for pings and MAC lookups, and it replaces any timeout
        /// of zero or less that a caller passes.
        /// </summary>
        public const int PINGTIMOUT = 1000;

        /// <summary>
        /// The outside hosts the internet check pings, in turn, and the mail host the mail-server
        /// check resolves (here and in LSRUDP); point them at this machine to keep the checks local.
        /// </summary>
        public static string[] InternetCheckHosts { get; set; } = new string[] { "8.8.8.8", "8.8.4.4", "1.1.1.1" };
        public static string MailServerHost { get; set; } = "mail.sonic.net";

        /// <summary>
        /// Cast from a raw value the enum does not name. CheckForVPNs tests it alongside Tunnel.
        /// </summary>
        private const NetworkInterfaceType PropVirtualInterfaceType = (NetworkInterfaceType)53;


        /// <summary>
        /// Win32 SendARP. It returns 0 on success, fills macAddress, and uses macAddressLength both
        /// ways: the buffer size goes in and the number of bytes written comes out.
        /// </summary>
        [DllImport("Iphlpapi.dll", EntryPoint = "SendARP")]
        internal static extern int SendArp(int destIpAddress, int srcIpAddress, byte[] macAddress, ref int macAddressLength);

        public IpTools()
        {
        }

        private static int IpToInt(IPAddress IP)
        {
            return BitConverter.ToInt32(IP.GetAddressBytes(), 0);
        }

        /// <summary>
        /// Runs on a background thread after IsTCPServerUp gives up waiting. EndConnect blocks
        /// until the pending connect finishes, then the client is closed, so the caller never waits
        /// for the OS to finish the attempt. A failed connect throws from EndConnect and the
        /// exception is swallowed.
        /// </summary>
        private static void WaitToCloseConnect(TcpClient tcp, IAsyncResult ar)
        {
            try
            {
                if (tcp != null)
                {
                    if (ar != null)
                        tcp.EndConnect(ar);
                    tcp.Close();
                }
            }
            catch
            {
            }
        }

        public static bool CheckNORVIDORSendMailServer()
        {
            try
            {
                IPHostEntry hostEntry = Dns.GetHostEntry(MailServerHost);
                // Only the first resolved address is pinged, once, with the default timeout. A
                // name that resolves to nothing returns false without logging.
                if (hostEntry != null && hostEntry.AddressList.Length != 0)
                    return PingHost(hostEntry.AddressList[0], PINGTIMOUT, 1);
                return false;
            }
            catch (Exception ex)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("CheckNORVIDORSendMailServer " + ex.Message);
                return false;
            }
        }

        public static PhysicalAddress GetMacFromIP(IPAddress ipAddress, int timeout = PINGTIMOUT)
        {
            // Argument errors are thrown, not logged. Later failures are logged and end in null.
            if (ipAddress == null)
                throw new ArgumentNullException("ipAddress", "IP address cannot be null");
            if (ipAddress.AddressFamily != AddressFamily.InterNetwork)
                throw new ArgumentException("Only IPv4 addresses are supported", "ipAddress");
            if (timeout <= 0)
            {
                RalrinorLoggingStatic.LLog.AppLog.Warn(string.Format("GetMacFromIP called with invalid timeout: {0}. Using default.", timeout));
                timeout = PINGTIMOUT;
            }
            RalrinorLoggingStatic.LLog.AppLog.Debug(string.Format("GetMacFromIP attempting to resolve MAC for {0}", ipAddress));

            PhysicalAddress mac = GetMacFromArpTable(ipAddress);
            if (mac != null)
            {
                RalrinorLoggingStatic.LLog.AppLog.Debug(string.Format("GetMacFromIP found MAC in ARP table: {0}", mac));
                return mac;
            }

            try
            {
                // The ping gets half the timeout, capped at 2000 ms: the default 1000 gives 500
                // ms, and 6000 would give 2000.
                if (PingHost(ipAddress, Math.Min(timeout / 2, 2000), 1))
                {
                    // A reply leads to a second lookup after a 100 ms pause. A failed or thrown
                    // ping skips it and the search moves on to SendARP.
                    Thread.Sleep(100);
                    mac = GetMacFromArpTable(ipAddress);
                    if (mac != null)
                    {
                        RalrinorLoggingStatic.LLog.AppLog.Debug(string.Format("GetMacFromIP found MAC after ping: {0}", mac));
                        return mac;
                    }
                }
            }
            catch (Exception ex)
            {
                RalrinorLoggingStatic.LLog.AppLog.Warn(string.Format("GetMacFromIP ping attempt failed for {0}: {1}", ipAddress, ex.Message));
            }

            // SendARP comes from Iphlpapi.dll, so this source is tried only on Windows NT
            // platforms. Elsewhere the method ends with null after the first two sources.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                try
                {
                    mac = GetMacFromSendArp(ipAddress);
                    if (mac != null)
                    {
                        RalrinorLoggingStatic.LLog.AppLog.Debug(string.Format("GetMacFromIP found MAC via SendARP: {0}", mac));
                        return mac;
                    }
                }
                catch (Exception ex)
                {
                    RalrinorLoggingStatic.LLog.AppLog.Warn(string.Format("GetMacFromIP SendARP failed for {0}: {1}", ipAddress, ex.Message));
                }
            }

            RalrinorLoggingStatic.LLog.AppLog.Warn(string.Format("GetMacFromIP could not resolve MAC address for {0}", ipAddress));
            return null;
        }

        /// <summary>
        /// Despite the name, this method does not read the OS ARP table. It checks Scout's map,
        /// keyed by the address text, and then whether the address belongs to an up local
        /// interface, in which case that interface's own MAC is returned. Any exception, such as a
        /// map entry PhysicalAddress cannot parse, is logged at Debug level and gives null.
        /// </summary>
        private static PhysicalAddress GetMacFromArpTable(IPAddress ipAddress)
        {
            try
            {
                if (Scout.IpaToMacMap != null && Scout.IpaToMacMap.ContainsKey(ipAddress.ToString()))
                {
                    string macText = Scout.IpaToMacMap[ipAddress.ToString()];
                    if (!string.IsNullOrEmpty(macText))
                        return PhysicalAddress.Parse(macText.Replace(":", "").Replace("-", ""));
                }

                foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (networkInterface.OperationalStatus != OperationalStatus.Up)
                        continue;

                    foreach (UnicastIPAddressInformation addressInfo in networkInterface.GetIPProperties().UnicastAddresses)
                    {
                        if (addressInfo.Address.Equals(ipAddress))
                        {
                            PhysicalAddress physicalAddress = networkInterface.GetPhysicalAddress();
                            if (physicalAddress != null && (object)physicalAddress != (object)PhysicalAddress.None)
                                return physicalAddress;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RalrinorLoggingStatic.LLog.AppLog.Debug(string.Format("GetMacFromArpTable failed for {0}: {1}", ipAddress, ex.Message));
            }
            return null;
        }

        private static PhysicalAddress GetMacFromSendArp(IPAddress ipAddress)
        {
            try
            {
                int destination = IpToInt(ipAddress);
                byte[] macBytes = new byte[6];
                int macLength = macBytes.Length;
                // A source address of 0 leaves the choice of the outgoing interface to the system.
                int result = SendArp(destination, 0, macBytes, ref macLength);
                if (result == 0)
                {
                    // A call that succeeds but leaves every byte zero is treated as unresolved and
                    // returns null.
                    bool hasNonZeroByte = false;
                    for (int i = 0; i < macLength; i++)
                    {
                        if (macBytes[i] != 0)
                        {
                            hasNonZeroByte = true;
                            break;
                        }
                    }
                    if (hasNonZeroByte)
                    {
                        // Only the macLength bytes that SendARP reports are copied, so a reply
                        // shorter than six bytes gives a shorter PhysicalAddress.
                        byte[] resolved = new byte[macLength];
                        Array.Copy(macBytes, resolved, macLength);
                        return new PhysicalAddress(resolved);
                    }
                }
                else
                {
                    string message = GetSendArpErrorMessage(result);
                    RalrinorLoggingStatic.LLog.AppLog.Debug(string.Format("SendARP failed for {0} with error code {1}: {2}", ipAddress, result, message));
                }
            }
            catch (Exception ex)
            {
                RalrinorLoggingStatic.LLog.AppLog.Debug(string.Format("GetMacFromSendArp exception for {0}: {1}", ipAddress, ex.Message));
            }
            return null;
        }

        /// <summary>
        /// Maps the codes that SendARP returns to the log text. Any other code is reported by its
        /// number.
        /// </summary>
        private static string GetSendArpErrorMessage(int errorCode)
        {
            switch (errorCode)
            {
                case 67:
                    return "The network name cannot be found";
                case 87:
                    return "Invalid parameter";
                case 1214:
                    return "Invalid network name";
                case 1168:
                    return "Element not found";
                case 2:
                    return "The system cannot find the file specified";
                default:
                    return string.Format("Unknown error code: {0}", errorCode);
            }
        }

        /// <summary>
        /// Follows the same three steps as GetMacFromIP and adds a label naming the step that
        /// succeeded, or "Failed" with a null MAC. The timeout is not checked here: 0 halves to 0
        /// and -10 to -5, and PingHost replaces either with 1000 ms. SendARP needs no try here
        /// because GetMacFromSendArp catches its own exceptions.
        /// </summary>
        public static (PhysicalAddress, string) GetMacFromIPWithInfo(IPAddress ipAddress, int timeout = 5000)
        {
            if (ipAddress == null)
                throw new ArgumentNullException("ipAddress");
            if (ipAddress.AddressFamily != AddressFamily.InterNetwork)
                throw new ArgumentException("Only IPv4 addresses are supported", "ipAddress");

            PhysicalAddress mac = GetMacFromArpTable(ipAddress);
            if (mac != null)
                return (mac, "ARP Table");

            try
            {
                if (PingHost(ipAddress, Math.Min(timeout / 2, 2000), 1))
                {
                    Thread.Sleep(100);
                    mac = GetMacFromArpTable(ipAddress);
                    if (mac != null)
                        return (mac, "Ping + ARP Table");
                }
            }
            catch (Exception ex)
            {
                RalrinorLoggingStatic.LLog.AppLog.Debug("Ping attempt failed: " + ex.Message);
            }

            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                mac = GetMacFromSendArp(ipAddress);
                if (mac != null)
                    return (mac, "SendARP API");
            }

            return (null, "Failed");
        }

        /// <summary>
        /// With otherIP set, only that host is pinged and the InternetCheckHosts list is not tried.
        /// Otherwise the first three hosts are pinged in order and the first reply returns true.
        /// Each host goes through PingHost(string), so a name is resolved and each of its addresses
        /// is pinged once.
        /// </summary>
        public static bool InternetIsConnected(string otherIP = null)
        {
            string googleDns = InternetCheckHosts[0];
            string googleDnsSecondary = InternetCheckHosts[1];
            string cloudflareDns = InternetCheckHosts[2];
            bool connected = false;
            try
            {
                if (!string.IsNullOrEmpty(otherIP))
                    return PingHost(otherIP);
                if (PingHost(googleDns))
                    return true;
                if (PingHost(googleDnsSecondary))
                    return true;
                if (PingHost(cloudflareDns))
                    return true;
            }
            catch (Exception ex)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error("Disconnect " + ex.Message);
            }
            return connected;
        }

        /// <summary>
        /// True only for a 6-byte address whose first three bytes are 00-E0-62. A null address or
        /// any other length gives false.
        /// </summary>
        public static bool IsAutomationDirect(PhysicalAddress pa)
        {
            if (pa == null)
                return false;
            byte[] bytes = pa.GetAddressBytes();
            return bytes.Length == 6 && bytes[0] == 0x00 && bytes[1] == 0xE0 && bytes[2] == 0x62;
        }

        /// <summary>
        /// The same test as IsAutomationDirect, with the prefix 00-50-6C.
        /// </summary>
        public static bool IsBeijer(PhysicalAddress pa)
        {
            if (pa != null)
            {
                byte[] bytes = pa.GetAddressBytes();
                return bytes.Length == 6 && bytes[0] == 0x00 && bytes[1] == 0x50 && bytes[2] == 0x6C;
            }
            return false;
        }

        /// <summary>
        /// Connects asynchronously and waits up to timeout ms for the callback. It returns true
        /// only when the callback signals within that time and EndConnect succeeded. A refused
        /// connect signals quickly and gives false. On a timeout, a background thread ends and
        /// closes the pending connect while false is returned at once.
        /// </summary>
        public static bool IsTCPServerUp(IPAddress ipaddr, int port, int timeout)
        {
            if (ipaddr == null)
                return false;

            RalrinorLoggingStatic.LLog.AppLog.Debug(string.Format("IsTCPServerUp {0}:{1}", ipaddr.ToString(), port));
            // Each check has its own signal and result, so another check's callback cannot end
            // this wait.
            ManualResetEvent connectDone = new ManualResetEvent(false);
            bool connected = false;
            TcpClient tcp = new TcpClient();
            IAsyncResult ar = tcp.BeginConnect(ipaddr, port, result =>
            {
                try
                {
                    tcp.EndConnect(result);
                    // Written on the callback thread and read after WaitOne returns. Set runs in
                    // finally, so the wait also ends when EndConnect throws.
                    connected = true;
                }
                catch (Exception ex)
                {
                    RalrinorLoggingStatic.LLog.AppLog.Warn("CallBackMethod:", ex);
                }
                finally
                {
                    connectDone.Set();
                }
            }, tcp);
            if (connectDone.WaitOne(timeout, false))
            {
                if (connected)
                {
                    tcp.Close();
                    return true;
                }
            }
            else
            {
                new Thread(() => WaitToCloseConnect(tcp, ar)) { IsBackground = true }.Start();
            }
            return false;
        }

        public static bool IsTCPServerUp(string ipaddr, int port, int timeout)
        {
            // Parse throws FormatException for text that is not an IP address, and the exception
            // reaches the caller.
            return IsTCPServerUp(IPAddress.Parse(ipaddr), port, timeout);
        }

        /// <summary>
        /// Sends a probe and treats a reply or a receive timeout (socket error 10060) as the port
        /// being up. Other socket errors return false.
        /// </summary>
        public static bool IsUDPServerUp(IPAddress ipaddr, int port, int timeout)
        {
            // Connect and Send sit outside the try, so their socket errors reach the caller rather
            // than giving false.
            UdpClient udpClient = new UdpClient();
            udpClient.Client.SendTimeout = timeout;
            udpClient.Client.ReceiveTimeout = timeout;
            udpClient.Connect(ipaddr, port);
            byte[] request = Encoding.UTF8.GetBytes("TEST");
            udpClient.Send(request, request.Length);
            try
            {
                IPEndPoint remoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
                udpClient.Receive(ref remoteEndPoint);
                return true;
            }
            catch (SocketException ex)
            {
                if (ex.ErrorCode == 10060)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Calls Scout.Scan and then reads Scout.MacToIpaMap, keyed by MAC text with the IP text as
        /// the value. The first list holds the addresses with the 00-50-6C prefix and the second
        /// those with 00-E0-62. Other MACs are logged as errors and go in neither list. A key or
        /// value that cannot be parsed throws to the caller.
        /// </summary>
        public static (List<IPAddress>, List<IPAddress>) LookForAllRalrinorIPDevices()
        {
            Scout.Scan(null);
            List<IPAddress> beijerDevices = new List<IPAddress>();
            List<IPAddress> automationDirectDevices = new List<IPAddress>();
            foreach (KeyValuePair<string, string> entry in Scout.MacToIpaMap)
            {
                // Uppercased before parsing so lowercase hex in the map parses too.
                PhysicalAddress mac = PhysicalAddress.Parse(entry.Key.ToUpper());
                IPAddress ip = IPAddress.Parse(entry.Value);
                if (IsBeijer(mac))
                    beijerDevices.Add(ip);
                else if (IsAutomationDirect(mac))
                    automationDirectDevices.Add(ip);
                else
                    RalrinorLoggingStatic.LLog.AppLog.Error(string.Format("Unrecognized MAC address \"{0}\" IP address \"{1}\"", mac.ToString(), ip.ToString()));
            }
            return (beijerDevices, automationDirectDevices);
        }

        public static bool PingHost(string host)
        {
            if (string.IsNullOrWhiteSpace(host))
            {
                RalrinorLoggingStatic.LLog.AppLog.Warn("PingHost called with null or empty host.");
                return false;
            }
            try
            {
                // Every address the name resolves to is tried once with the default timeout, and
                // the first reply wins. A resolution failure is logged and gives false.
                foreach (IPAddress address in Dns.GetHostAddresses(host))
                {
                    if (PingHost(address, PINGTIMOUT, 1))
                        return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                RalrinorLoggingStatic.LLog.AppLog.Error(string.Format("PingHost error for host '{0}': {1}", host, ex));
                return false;
            }
        }

        /// <summary>
        /// Bad input is corrected rather than rejected: a null host gives false, and a timeout or
        /// retryCount below its minimum is replaced with 1000 ms or 1. Ping and socket errors and
        /// unexpected exceptions move on to the next attempt. Argument, invalid-operation and
        /// not-supported errors return false at once. Three failed attempts with a 1000 ms timeout
        /// take about 3 × 1000 + 2 × 100 ms.
        /// </summary>
        public static bool PingHost(IPAddress host, int timeout = PINGTIMOUT, int retryCount = 1)
        {
            if (host == null)
            {
                RalrinorLoggingStatic.LLog.AppLog.Warn("PingHost called with null IPAddress.");
                return false;
            }
            if (timeout <= 0)
            {
                RalrinorLoggingStatic.LLog.AppLog.Warn(string.Format("PingHost called with invalid timeout: {0}. Using default.", timeout));
                timeout = PINGTIMOUT;
            }
            if (retryCount < 1)
            {
                RalrinorLoggingStatic.LLog.AppLog.Warn(string.Format("PingHost called with invalid retry count: {0}. Using default.", retryCount));
                retryCount = 1;
            }
            RalrinorLoggingStatic.LLog.AppLog.Debug(string.Format("PingHost {0} (timeout: {1}ms, retries: {2})", host, timeout, retryCount));

            for (int attempt = 1; attempt <= retryCount; attempt++)
            {
                using (Ping ping = new Ping())
                {
                    try
                    {
                        // TTL 128 with the don't-fragment flag set, and a 32-byte zero payload.
                        PingOptions options = new PingOptions(128, true);
                        byte[] buffer = new byte[32];
                        PingReply reply = ping.Send(host, timeout, buffer, options);
                        if (reply != null && reply.Status == IPStatus.Success)
                        {
                            if (attempt > 1)
                                RalrinorLoggingStatic.LLog.AppLog.Debug(string.Format("PingHost {0} succeeded on attempt {1}", host, attempt));
                            return true;
                        }
                        if (reply != null && reply.Status != IPStatus.Success)
                            RalrinorLoggingStatic.LLog.AppLog.Debug(string.Format("PingHost attempt {0}/{1} failed for {2}: {3}", attempt, retryCount, host, reply.Status));
                    }
                    catch (PingException ex)
                    {
                        RalrinorLoggingStatic.LLog.AppLog.Warn(string.Format("PingHost attempt {0}/{1} - PingException for {2}: {3}", attempt, retryCount, host, ex.Message));
                    }
                    catch (SocketException ex)
                    {
                        RalrinorLoggingStatic.LLog.AppLog.Warn(string.Format("PingHost attempt {0}/{1} - SocketException for {2}: {3}", attempt, retryCount, host, ex.Message));
                    }
                    catch (ArgumentException ex)
                    {
                        RalrinorLoggingStatic.LLog.AppLog.Error(string.Format("PingHost - Invalid argument for {0}: {1}", host, ex.Message));
                        return false;
                    }
                    catch (InvalidOperationException ex)
                    {
                        RalrinorLoggingStatic.LLog.AppLog.Error(string.Format("PingHost - Invalid operation for {0}: {1}", host, ex.Message));
                        return false;
                    }
                    catch (NotSupportedException ex)
                    {
                        RalrinorLoggingStatic.LLog.AppLog.Error(string.Format("PingHost - Operation not supported for {0}: {1}", host, ex.Message));
                        return false;
                    }
                    catch (Exception ex)
                    {
                        RalrinorLoggingStatic.LLog.AppLog.Error(string.Format("PingHost attempt {0}/{1} - Unexpected error for {2}: {3}", attempt, retryCount, host, ex.Message));
                    }

                    // The pause comes only between attempts, never after the last one.
                    if (attempt < retryCount)
                        Thread.Sleep(100);
                }
            }

            RalrinorLoggingStatic.LLog.AppLog.Debug(string.Format("PingHost {0} failed after {1} attempts", host, retryCount));
            return false;
        }

        /// <summary>
        /// Returns false when the system reports no network. Otherwise it returns true for the
        /// first interface that is up and whose type is either the raw value above or Tunnel.
        /// </summary>
        public static bool CheckForVPNs()
        {
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (networkInterface.OperationalStatus != OperationalStatus.Up)
                        continue;

                    if (networkInterface.NetworkInterfaceType == PropVirtualInterfaceType || networkInterface.NetworkInterfaceType == NetworkInterfaceType.Tunnel)
                    {
                        RalrinorLoggingStatic.LLog.AppLog.Debug("VPN connection detected.");
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
