/*
 * Checks network and helper code against StandIn devices at loopback addresses. It covers subnet
 * arithmetic, ping and port probes through both IpTools and LSRUDP, MAC lookup and vendor checks,
 * the LSRTCP link, and the serial link under an RTU client. It also covers the Windows-only calls
 * that fail on this system, PeriodicTaskFactory, the JSON undo/redo history and the common
 * extension helpers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using roaster_core.FileFormats;
using roaster_core.Globals;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using roaster_core.InterfaceLibrary.Common;
using roaster_core.InterfaceLibrary.LSRConnections;
using roaster_core.InterfaceLibrary.NetworkUtils;
using roaster_core.InterfaceLibrary.NORVIDORConnections;
using Xunit;

namespace roaster_core.Tests
{
    public class NetworkToolsTests
    {
        /// <summary>
        /// Before any test runs, the internet and mail-server checks are pointed at this machine:
        /// no test reaches 8.8.8.8, 8.8.4.4, 1.1.1.1 or the mail host. A host name resolved from
        /// /etc/hosts stands for the mail host (an address literal would ask DNS for its name).
        /// </summary>
        [ModuleInitializer]
        internal static void PointOutsideChecksAtLoopback()
        {
            IpTools.InternetCheckHosts = new string[] { "127.0.0.58", "127.0.0.59", "127.0.0.59" };
            IpTools.MailServerHost = "localhost";
        }

        [Fact]
        public void SubnetMathsFindsNetworkBroadcastAndMembership()
        {
            IPAddress ip = IPAddress.Parse("192.168.10.37"), mask = IPAddress.Parse("255.255.255.0");
            Assert.Equal(IPAddress.Parse("192.168.10.0"), ip.GetNetworkAddress(mask));
            Assert.Equal(IPAddress.Parse("192.168.10.255"), ip.GetBroadcastAddress(mask));
            Assert.True(IPAddress.Parse("192.168.10.200").IsInSameSubnet(ip, mask));
            Assert.False(IPAddress.Parse("192.168.11.2").IsInSameSubnet(ip, mask));
            // An IPv6 mask used with an IPv4 address throws ArgumentException.
            Assert.Throws<System.ArgumentException>(() => ip.GetNetworkAddress(IPAddress.IPv6Loopback));
        }

        [Fact]
        public void IpToolsProbeTheControllerAndTellPanelsFromControllersByMac()
        {
            using StandIn controller = StandIn.Device("controller 127.0.0.53");
            IPAddress ip = IPAddress.Parse("127.0.0.53");
            Assert.True(IpTools.PingHost(ip) && LSRUDP.PingHost(ip) && IpTools.PingHost("127.0.0.53"));
            Assert.True(IpTools.IsTCPServerUp(ip, 502, 5000) && LSRUDP.IsTCPServerUp("127.0.0.53", 502, 5000));
            Assert.False(IpTools.IsTCPServerUp(ip, 503, 1000) || LSRUDP.IsTCPServerUp(ip, 503, 1000));
            Assert.True(IpTools.InternetIsConnected() && LSRUDP.InternetIsConnected());
            Assert.True(IpTools.CheckNORVIDORSendMailServer() && LSRUDP.CheckLSRSendMailServer());
            // A blank host string fails for IpTools, and the name localhost fails for LSRUDP.
            Assert.False(IpTools.PingHost(" ") || LSRUDP.PingHost("localhost"));
            // Scout's map (filled by Scan on Windows) names a panel and a controller.
            Scout.IpaToMacMap["127.0.0.54"] = "00-50-6C-12-34-56";
            Scout.IpaToMacMap["127.0.0.55"] = "00E062ABCDEF";
            PhysicalAddress panel = IpTools.GetMacFromIP(IPAddress.Parse("127.0.0.54"));
            PhysicalAddress plc = IpTools.GetMacFromIPWithInfo(IPAddress.Parse("127.0.0.55")).Item1;
            Assert.True(IpTools.IsBeijer(panel) && LSRUDP.IsBeijer(panel) && !IpTools.IsAutomationDirect(panel));
            Assert.True(IpTools.IsAutomationDirect(plc) && LSRUDP.IsAutomationDirect(plc) && !LSRUDP.IsBeijer(plc));
            // An IPv6 address throws instead of returning null.
            Assert.Throws<ArgumentException>(() => IpTools.GetMacFromIP(IPAddress.IPv6Loopback));
        }

        [Fact]
        public void TcpLinkConnectsReconnectsAndReportsEachChange()
        {
            using StandIn controller = StandIn.Device("controller 127.0.0.56");
            using LSRTCP link = new LSRTCP(IPAddress.Parse("127.0.0.56"), 502);
            List<bool> changes = new List<bool>();
            // Each Connect and Disconnect raises ConnectionChanged once, in order, so the list
            // records true, false, true.
            link.ConnectionChanged += changes.Add;
            Assert.True(link.Connect());
            link.Disconnect();
            Assert.True(link.Connect(true));
            Assert.Equal(new[] { true, false, true }, changes);
            // Nothing listens on port 503, so Connect returns false.
            Assert.False(new LSRTCP(IPAddress.Parse("127.0.0.56"), 503).Connect());
        }

        [Fact]
        public void SerialLinkHoldsThePortItsModbusClientOpens()
        {
            string near = Path.Combine(Path.GetTempPath(), "serial-near"), far = near.Replace("near", "far");
            using StandIn pty = StandIn.PtyPair(near, far);
            MB_RTUClient client = new MB_RTUClient(near, 1);
            NORVIDORSerial serial = client.NORVIDORConn;
            // With no baud rate given, the serial link uses 9600. Its ToString is the port path,
            // and it stays closed until the client connects.
            Assert.Equal((near, 9600, false), (serial.ToString(), serial.COM_Port.BaudRate, serial.IsConnected));
            Assert.True(client.Connect());
            Assert.True(serial.IsConnected);
            client.Disconnect();
            // After the client disconnects, the serial link is closed and its own Connect does not
            // reopen it.
            Assert.False(serial.IsConnected || serial.Connect());
        }

        /// <summary>
        /// On this system: SendARP (Iphlpapi.dll) is missing, so LSRUDP.GetMacFromIP throws while
        /// IpTools skips it and finds no MAC; the ARP table read that follows Scout's sends fails
        /// the same way; the registry key is absent; ACLs are not supported; a silent UDP port
        /// times out with errno 110, not Windows error 10060, so no UDP server counts as up.
        /// Scout.Scan is never called here: it sends to every host of every attached subnet.
        /// </summary>
        [Fact]
        public void WindowsOnlyCallsFailHereWhereTheOsLacksThem()
        {
            using StandIn controller = StandIn.Device("controller 127.0.0.52");
            IPAddress ip = IPAddress.Parse("127.0.0.52");
            Assert.Throws<DllNotFoundException>(() => LSRUDP.GetMacFromIP(ip));
            // The ping with an out parameter succeeds and leaves the MAC null.
            Assert.True(LSRUDP.PingHost(ip, out PhysicalAddress mac) && mac == null);
            Assert.Null(IpTools.GetMacFromIP(ip));
            // The ARP-table scan is private, so reflection reaches it, and the
            // DllNotFoundException arrives wrapped in a TargetInvocationException.
            MethodInfo arpTable = typeof(Scout).GetMethod("ScanArpTableForOuis", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.IsType<DllNotFoundException>(Assert.Throws<TargetInvocationException>(() => arpTable.Invoke(null, new object[] { null })).InnerException);
            Assert.Throws<NullReferenceException>(() => NORVIDORHelper.GetInstalledApps());
            Assert.False(CoreCommon.DirectoryWritable(Path.GetTempPath()));
            Assert.False(IpTools.IsUDPServerUp(ip, 502, 300) || LSRUDP.IsUDPServerUp(ip, 502, 300));
        }

        [Fact]
        public void PeriodicTaskRunsItsIterationsAndStopsOnCancel()
        {
            int runs = 0;
            // maxIterations 3 with synchronous set makes the task finish after three runs 10 ms
            // apart, so Wait returns.
            PeriodicTaskFactory.Start(() => runs++, 10, maxIterations: 3, synchronous: true).Wait();
            Assert.Equal(3, runs);
            CancellationTokenSource cancel = new CancellationTokenSource();
            Task endless = PeriodicTaskFactory.Start(() => cancel.Cancel(), 10, synchronous: true, cancelToken: cancel.Token);
            // The action cancels its own token on the first run. Wait then throws
            // AggregateException rather than returning false at the timeout, which shows the task
            // ended within five seconds.
            Assert.Throws<AggregateException>(() => endless.Wait(5000));
            Assert.True(endless.IsCanceled || endless.IsFaulted);
        }

        [Fact]
        public void UndoRedoWalksSavedStatesAndKeepsTheBaseline()
        {
            JSONUndoRedoManager<List<int>> history = new JSONUndoRedoManager<List<int>>();
            // SaveInitialState sets a baseline that Undo never goes past: with no saved steps,
            // Undo returns the baseline and CanUndo is false.
            history.SaveInitialState(new List<int> { 1 });
            Assert.False(history.CanUndo);
            Assert.Equal(new[] { 1 }, history.Undo());
            history.SaveState(new List<int> { 1, 2 });
            history.SaveState(new List<int> { 1, 2, 3 });
            Assert.Equal(new[] { 1, 2 }, history.Undo());
            // Two undos walk back through {1, 2} to the baseline.
            Assert.Equal(new[] { 1 }, history.Undo());
            Assert.False(history.CanUndo);
            Assert.Equal(new[] { 1, 2 }, history.Redo());
            // Saving after an undo drops the redo history, so Redo then throws
            // InvalidOperationException.
            history.SaveState(new List<int> { 9 });
            Assert.False(history.CanRedo);
            Assert.Throws<InvalidOperationException>(() => history.Redo());
        }

        [Fact]
        public void CommonHelpersCloneParseSwapAndSubSample()
        {
            List<int> list = new List<int> { 1, 2 };
            List<int> clone = NORVIDORHelper.DeepClone(list);
            Assert.True(clone.SequenceEqual(list) && !ReferenceEquals(clone, list));
            Assert.Equal((ushort)0x3412, ((ushort)0x1234).SwapBytes());
            Assert.Equal((2.5, 0, new Version(2, 10)), ("2.5".ParseDouble(), "x".ParseInt(), "2.10".ParseVersion()));
            // 4.6 lies between 4 and 5 in the sorted array and gives index 2.
            Assert.Equal(2, new double[] { 1, 4, 5, 8 }.LocateIndex(4.6));
            ObservableCollection<MetaValueAtTimePoint> points = new ObservableCollection<MetaValueAtTimePoint>(
                Enumerable.Range(0, 11).Select(t => new MetaValueAtTimePoint(t, 100 + t)));
            // Eleven points sub-sampled to six keep every second point, with the first and last
            // included: times 0, 2, ..., 10.
            Assert.Equal(new double[] { 0, 2, 4, 6, 8, 10 }, points.SubSample(6).Select(p => p.Time));
            List<int> matched = new List<int> { 1, 2, 3 };
            // MatchWith makes the list equal to the given sequence; here only the middle value
            // changes.
            matched.MatchWith(new[] { 1, 9, 3 });
            Assert.Equal(new[] { 1, 9, 3 }, matched);
            ObservableCollection<int> sorted = new ObservableCollection<int> { 2, 2, 1, 1 };
            // The sort keeps both duplicates of each value.
            roaster_core.Utils.Extensions.Sort(sorted);
            Assert.Equal(new[] { 1, 1, 2, 2 }, sorted);
            sorted.AddRange(new[] { 3, 4 });
            Assert.Equal(new[] { 1, 1, 2, 2, 3, 4 }, sorted);
        }
    }
}
