using System;
using System.IO;
using System.Net;
using System.Text;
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
            // A fresh temp directory holds the seed file and both logs, and a passing run deletes
            // it at the end.
            DirectoryInfo dir = Directory.CreateTempSubdirectory();
            string seed = Path.Combine(dir.FullName, "seed.json");
            // A warning bit (MI283), a reset coil (MC43), a scaled register (MIR386 2555 = 25.55 %) and a text.
            File.WriteAllText(seed, "{\"inputs\":{\"0\":true,\"282\":true},\"coils\":{\"42\":true},\"ir\":{\"385\":2555},\"hr\":{\"808\":\"HOUSE BLEND\"}}");
            using StandIn controller = StandIn.Device($"controller 127.0.0.40 --id R2ABC123 --data {seed}");
            HBRoaster roaster = new HBRoaster(IPAddress.Parse("127.0.0.40"));
            Assert.True(roaster.Connect());
            DA_HBEngineRRCSV engine = new DA_HBEngineRRCSV(roaster);
            engine.SetOutputDirectory(dir);
            int rows = 0;
            RRModbusCSV last = null;
            DateTime stamp = default;
            // The handler counts rows and keeps the last record and its timestamp, which the
            // file's contents are later compared against.
            engine.DataReady += data => { rows++; last = data; stamp = data.Timestamp; };
            engine.StartRecording();
            // Waits up to 15 s for five records, and SpinUntil's false result on timeout fails the
            // test.
            Assert.True(SpinWait.SpinUntil(() => rows >= 5, 15000));
            engine.StopRecording();
            // The seed sets no value for this signal, so the 72.5 comes from outside the seed
            // file.
            Assert.Equal(72.5, last.TCBeanTCx10);
            Assert.StartsWith("R2ABC123_", engine.OutputCSV.Name);
            using FileStream stream = engine.OutputCSV.OpenRead();
            RoastReporter2_0xFormat log = new RoastReporter2_0xFormat(stream, null);
            Assert.True(log.FileTypeOk);
            Assert.Equal("R2ABC123", log.RoasterID);
            Assert.Equal("2.10.7.3", log.RoasterSWRev);
            // The test expects exactly one CSV row per DataReady event.
            Assert.Equal(rows, log.Length);
            // The last row's MIR1 holds the same 72.5 the engine reported as TCBeanTCx10.
            Assert.Equal(72.5, log.SignalByName_real("MIR1", rows - 1));
            Assert.Equal("READY", log.SignalByName_str("MIR340", rows - 1));
            // Signal names are one-based while seed keys are zero-based, so input 0 reads back as
            // MI1, coil 42 as MC43 and holding register 808 as MHR809.
            Assert.True(log.SignalByName_bool("MI1", 0));
            // Every row timestamp must fall on the current UTC date, so the log carries the
            // recording date in UTC.
            Assert.All(log.TimeStamps, t => Assert.Equal(DateTime.UtcNow.Date, t.Date));
            Assert.Equal("HOUSE BLEND", log.SignalByName_str("MHR809", rows - 1));
            // The seeded raw 2555 reads back as 25.55, scaled down by 100.
            Assert.Equal(25.55, log.SignalByName_real("MIR386", rows - 1));
            Assert.True(log.SignalByName_bool("MC43", rows - 1));
            // Coil 43 was not seeded, so MC44 reads false.
            Assert.False(log.SignalByName_bool("MC44", rows - 1));
            // The log's end time must match the last event's timestamp within 1 ms.
            Assert.Equal(stamp, log.EndDateTime, TimeSpan.FromMilliseconds(1));
            stream.Close();
            FileInfo named = new FileInfo(Path.Combine(dir.FullName, "named.csv"));
            // Switching to a fixed file makes the second recording go to named.csv instead of a
            // generated name.
            engine.SetOutputFile(named);
            int before = rows;
            engine.StartRecording();
            Assert.True(SpinWait.SpinUntil(() => rows > before, 15000));
            engine.StopRecording();
            using FileStream second = named.OpenRead();
            // The named file holds only the rows recorded after the switch, none from the first
            // run.
            Assert.Equal(rows - before, new RoastReporter2_0xFormat(second, null).Length);
            second.Close();
            dir.Delete(true);
        }

        private static MemoryStream Csv(params string[] lines)
        {
            // Lines are joined with bare newlines and end with one, so the last row is terminated
            // like the others.
            return new MemoryStream(Encoding.UTF8.GetBytes(string.Join("\n", lines) + "\n"));
        }

        private static MemoryStream Log1x(string columns, string row1, string row2)
        {
            // Rows give only a clock time and a ms column. The 1.x test expects the header's date
            // to be combined with them, giving 2015-03-01 10:00:01.500.
            return Csv("Roast Log - Report Timestamp: 2015-03-01 00:00:00Z", "Roaster ID: R1X", "Roaster SW Changelist: 1234",
                "Time,,ms" + columns, "10:00:01,,500" + row1, "10:00:02,,500" + row2);
        }

        [Fact]
        public void Reader2xTakesDateTimeAndRoutesTheRoastingFlag()
        {
            // A tag-name row sits above the signal-name row, and the lookups below use the signal
            // names.
            RoastReporter2_0xFormat log = new RoastReporter2_0xFormat(Csv(
                "\"Roast Log - Report Timestamp: 2024-01-05 14:03:09Z\"", "Roaster ID: A12", "RA/RR Version: 1.0.0.0",
                ",,,Tag Name,SWPlantAirOk,TCBeanTCx10,APIRoasting,SGR_State",
                "Date,Time,ms,Runtime,MI1,MIR1,MHR783,MIR340",
                "2024-01-05T14:03:10.2500000Z,14:03:10,250,50590.25,True,72.5,1,READY",
                "2024-01-05T14:03:11.2500000Z,14:03:11,250,50591.25,False,73,0,ROASTING"), null);
            Assert.True(log.FileTypeOk);
            Assert.Equal("A12", log.RoasterID);
            Assert.Equal("1.0.0.0", log.RRVersion);
            Assert.Equal(2, log.Length);
            // The start time comes from the first row's Date column, 14:03:10.250, not from the
            // header's report timestamp of 14:03:09.
            Assert.Equal(new DateTime(2024, 1, 5, 14, 3, 10, 250), log.StartDateTime);
            Assert.Equal(new DateTime(2024, 1, 5, 14, 3, 11, 250), log.EndDateTime);
            // MHR783 holds 1 and then 0 here, and reads as a bool: true, then false.
            Assert.True(log.SignalByName_bool("MHR783", 0));
            Assert.False(log.SignalByName_bool("MHR783", 1));
            Assert.Equal(73, log.SignalByName_real("MIR1", 1));
            Assert.Equal("ROASTING", log.SignalByName_str("MIR340", 1));
            // A cell that does not parse is skipped, and its row and the rows after it still read.
            RoastReporter2_0xFormat bad = new RoastReporter2_0xFormat(Csv("Date,Time,ms,Runtime,MI1,MIR1",
                "2024-01-05T14:03:10Z,14:03:10,0,0,maybe,72.5", "2024-01-05T14:03:11Z,14:03:11,0,1,True,73"), null);
            Assert.Equal((72.5, 73.0), (bad.SignalByName_real("MIR1", 0), bad.SignalByName_real("MIR1", 1)));
        }

        /// <summary>
        /// Neither input yields a usable table: the first has only a header line, and the second's
        /// only signal, ZZ1, is not a name the reader knows.
        /// </summary>
        [Theory]
        [InlineData("Roaster ID: A12")]
        [InlineData("Date,Time,ms,Runtime,ZZ1\n2024-01-05T14:03:10Z,14:03:10,0,0,1")]
        public void Reader2xRejectsFilesWithoutRowsItKnows(string text)
        {
            Assert.False(new RoastReporter2_0xFormat(Csv(text), null).FileTypeOk);
        }

        [Fact]
        public void Reader1xReadsHeaderAndSignals()
        {
            // Log1x appends the X0 and V1400 columns after the empty second column of its fixed
            // header.
            RoastReporter1xBase log = new RoastReporter1xBase(Log1x(",X0,V1400", ",1,350.5", ",0,352"), null);
            Assert.True(log.FileTypeOk);
            Assert.Equal("1234", log.RoasterSWChangelist);
            Assert.Equal(new DateTime(2015, 3, 1, 10, 0, 1, 500), log.StartDateTime);
            Assert.Equal(new DateTime(2015, 3, 1, 10, 0, 2, 500), log.EndDateTime);
            Assert.True(log.SignalByName_bool("X0", 0));
            Assert.Equal(352, log.SignalByName_real("V1400", 1));
            // With no signal columns at all, the v1.04 reader still accepts the file and counts
            // its two rows.
            RoastReporter_v1_04 header = new RoastReporter_v1_04(Log1x("", "", ""), null);
            Assert.True(header.FileTypeOk);
            Assert.Equal("R1X", header.RoasterID);
            Assert.Equal(2, header.TimeStamps.Count);
        }

        [Fact]
        public void SignalArraysAndTrendsHoldTheReadersSignals()
        {
            RoastReporter1xBase log = new RoastReporter1xBase(Log1x(",X0,V1400", ",1,350.5", ",0,352"), null);
            SignalArrays arrays = new SignalArrays();
            // Series are indexed in the order they are added, so index 0 is the analog Bean series
            // and index 1 is the digital Switch series.
            arrays.Add("Bean", log.SignalByName_real("V1400"));
            arrays.Add("Switch", log.SignalByName_bool("X0"));
            Assert.Equal(2, arrays.Count);
            Assert.Equal(350.5, arrays.Analogs(0)[0]);
            Assert.False(arrays.Digitals(1)[1]);
            // The digital series is named INPUT_X0 after its source signal, not after the key
            // Switch.
            Assert.Equal("INPUT_X0", arrays.SeriesName(1));
            ReportTag<ValueAtDateTimePoint> bean = new ReportTag<ValueAtDateTimePoint>("G", "Bean Temp", "Bean temperature");
            bean.UpdateValue(new ValueAtDateTimePoint(log.StartDateTime, 350.5), log.StartDateTime);
            SignalTrends trends = new SignalTrends();
            trends.Add(bean.TagName, bean);
            // Trends are keyed by the tag's TagName, which is the second constructor argument,
            // "Bean Temp".
            Assert.Equal(350.5, trends.AnalogTrends["Bean Temp"][0].ResultValue);
            Assert.Equal("Bean Temp", trends.SeriesName(0));
        }
    }
}
