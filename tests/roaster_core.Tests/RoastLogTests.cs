using System;
using System.IO;
using System.Net;
using System.Threading;
using roaster_core.FileFormats;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.InterfaceLibrary.DataAq;
using roaster_core.Models;
using Xunit;

namespace roaster_core.Tests
{
    public class RoastLogTests
    {
        [Fact]
        public void RecorderWritesLogTheReaderReadsBack()
        {
            DirectoryInfo dir = Directory.CreateTempSubdirectory();
            string seed = Path.Combine(dir.FullName, "seed.json");
            File.WriteAllText(seed, "{\"inputs\":{\"0\":true}}");
            using StandIn controller = StandIn.Device($"controller 127.0.0.40 --id R2ABC123 --data {seed}");
            HBRoaster roaster = new HBRoaster(IPAddress.Parse("127.0.0.40"));
            Assert.True(roaster.Connect());
            DA_HBEngineRRCSV engine = new DA_HBEngineRRCSV(roaster);
            engine.SetOutputDirectory(dir);
            int rows = 0;
            RRModbusCSV last = null;
            DateTime stamp = default;
            engine.DataReady += data => { rows++; last = data; stamp = data.Timestamp; };
            engine.StartRecording();
            Thread.Sleep(3500);
            engine.StopRecording();
            Assert.True(rows >= 2);
            Assert.Equal(72.5, last.TCBeanTCx10);
            Assert.StartsWith("R2ABC123_", engine.OutputCSV.Name);
            using FileStream stream = engine.OutputCSV.OpenRead();
            RoastReporter2_0xFormat log = new RoastReporter2_0xFormat(stream, null);
            Assert.True(log.FileTypeOk);
            Assert.Equal("R2ABC123", log.RoasterID);
            Assert.Equal("2.10.7.3", log.RoasterSWRev);
            Assert.Equal(rows, log.Length);
            Assert.Equal(72.5, log.SignalByName_real("MIR1", rows - 1));
            Assert.Equal("READY", log.SignalByName_str("MIR340", 0));
            Assert.True(log.SignalByName_bool("MI1", 0));
            Assert.Equal(stamp, log.EndDateTime, TimeSpan.FromMilliseconds(1));
            stream.Close();
            dir.Delete(true);
        }
    }
}
