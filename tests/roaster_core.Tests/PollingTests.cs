using System;
using System.Net;
using System.Threading;
using System.Collections.Generic;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.InterfaceLibrary.Device;
using roaster_core.InterfaceLibrary.LSRConnections;
using roaster_core.InterfaceLibrary.Polling;
using Xunit;

namespace roaster_core.Tests
{
    public class PollingTests
    {
        private static PollingGroup GroupOf(HBRoaster roaster, int period, ManualResetEventSlim finished)
        {
            PollingGroup group = new PollingGroup("TCs", 10, period);
            roaster.TCs.Store.TagBlocks.ForEach(group.AddPollBlock);
            group.GroupPollingFinished += () => finished.Set();
            return group;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SessionPollsStoreBlocksOnPeriodOrStrobe(bool strobe)
        {
            string ip = strobe ? "127.0.0.51" : "127.0.0.50";
            using StandIn controller = StandIn.Device("controller " + ip);
            HBRoaster roaster = new HBRoaster(IPAddress.Parse(ip));
            Assert.True(roaster.Connect());
            ManualResetEventSlim finished = new ManualResetEventSlim();
            PollingGroup group = GroupOf(roaster, strobe ? -1 : 50, finished);
            PollingSession session = new PollingSession();
            session.AddPollGroup(group);
            session.StartSession(strobe, 100);
            Assert.True(session.IsPolling && group.IsBkgndPolling);
            Assert.True(finished.Wait(5000));
            session.StopSession();
            Assert.False(group.IsBkgndPolling);
            Assert.Equal(725, roaster.TCs.TCBeanTCx10.Value);
            Assert.True(group.Timestamp > DateTime.UtcNow.AddSeconds(-10));
            roaster.Disconnect();
            Assert.False(group.PollGroup());
        }

        [Fact]
        public void ManagerCapturesRoasterRecordsReportsNetworkAndShutsDown()
        {
            using StandIn controller = StandIn.Device("controller 127.0.0.57");
            HBRoaster roaster = new HBRoaster(IPAddress.Parse("127.0.0.57"));
            RoastReporterManager manager = new RoastReporterManager(new List<DeviceInterface> { roaster });
            Assert.True(manager.IsPolling && roaster.IsValidatedHBRoaster);
            Assert.Same(roaster, Assert.Single(manager.Devices));
            manager.Record = true;
            Assert.True(manager.PauseRecordingSendEmail(true) && manager.Record);
            for (int i = 0; i < 50 && !(manager.InternetStatus && manager.SendMailServerStatus); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(manager.InternetStatus && manager.SendMailServerStatus);
            manager.ShutDown();
            Assert.False(manager.IsWorking);
            manager.StopAllSessions();
            Assert.False(manager.IsPolling || manager.Record || roaster.IsConnected);
        }
    }
}
