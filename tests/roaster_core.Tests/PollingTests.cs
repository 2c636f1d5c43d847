using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Collections.Generic;
using roaster_core.FileFormats;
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
            // The group takes every tag block of the roaster's TC store and sets finished when a
            // polling round completes; a period of -1 is passed in strobe mode.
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
            // The first argument picks strobe mode; either way the test needs only one finished
            // round.
            session.StartSession(strobe, 100);
            Assert.True(session.IsPolling && group.IsBkgndPolling);
            Assert.True(finished.Wait(5000));
            session.StopSession();
            Assert.False(group.IsBkgndPolling);
            // The tag holds the controller's value only if a round actually read the block into
            // the roaster.
            Assert.Equal(725, roaster.TCs.TCBeanTCx10.Value);
            Assert.True(group.Timestamp > DateTime.UtcNow.AddSeconds(-10));
            roaster.Disconnect();
            // After Disconnect, a direct PollGroup call returns false rather than throwing.
            Assert.False(group.PollGroup());
        }

        [Fact]
        public void ManagerRecordsEachRoasterIntoTheReportDirectoryReportsNetworkAndShutsDown()
        {
            using StandIn first = StandIn.Device("controller 127.0.0.41 --id R2AAA001");
            using StandIn second = StandIn.Device("controller 127.0.0.42 --id R2BBB002");
            DirectoryInfo dir = Directory.CreateTempSubdirectory();
            HBRoaster roaster = new HBRoaster(IPAddress.Parse("127.0.0.41"));
            RoastReporterManager manager = new RoastReporterManager(new List<DeviceInterface> { roaster, new HBRoaster(IPAddress.Parse("127.0.0.42")) });
            // Building the manager starts polling both roasters and validates them, with no
            // separate start call.
            Assert.True(manager.IsPolling && roaster.IsValidatedHBRoaster);
            manager.ReportWriteDirectory = dir;
            manager.Record = true;
            Func<FileInfo[]> files = () => dir.GetFiles("*_RoastReporter.csv");
            // Waits up to 15 s for one report per roaster, each with more than 11 lines.
            Assert.True(SpinWait.SpinUntil(() => files().Length == 2 && files().All(f => File.ReadAllLines(f.FullName).Length > 11), 15000));
            manager.Record = false;
            // The internet and mail server checks run in the background; this loop gives them
            // about 5 s.
            for (int i = 0; i < 50 && !(manager.InternetStatus && manager.SendMailServerStatus); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(manager.InternetStatus && manager.SendMailServerStatus);
            manager.ShutDown();
            Assert.False(manager.IsWorking);
            // Each report name starts with the roaster id before the first underscore.
            Assert.Equal(new[] { "R2AAA001", "R2BBB002" }, files().Select(f => f.Name.Split('_')[0]).OrderBy(id => id));
            foreach (FileInfo file in files())
            {
                using FileStream stream = file.OpenRead();
                Assert.True(new RoastReporter2_0xFormat(stream, null).Length >= 3);
            }
            manager.StopAllSessions();
            Assert.False(manager.IsPolling || manager.Record || roaster.IsConnected);
            dir.Delete(true);
        }

        [Fact]
        public void RoasterReadsAgainAfterTheControllerRestarts()
        {
            HBRoaster roaster = new HBRoaster(IPAddress.Parse("127.0.0.43"));
            // The roaster object outlives the first controller, which stops when this block ends.
            using (StandIn controller = StandIn.Device("controller 127.0.0.43 --id R2OLD001"))
            {
                Assert.True(roaster.Connect());
            }
            using StandIn restarted = StandIn.Device("controller 127.0.0.43 --id R2NEW002");
            // Refresh is retried every 100 ms for up to 15 s until the id from the new controller
            // shows.
            Assert.True(SpinWait.SpinUntil(() =>
            {
                roaster.Info.Refresh();
                Thread.Sleep(100);
                return roaster.Info.RoasterID.Text == "R2NEW002";
            }, 15000));
        }
    }
}
