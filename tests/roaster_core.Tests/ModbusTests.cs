using System;
using System.IO;
using System.IO.Ports;
using System.Net;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.LSRModbus.Stores;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.Connections;
using roaster_core.InterfaceLibrary.AutomationDirect.NORVIDORModbus.MB_Types;
using roaster_core.InterfaceLibrary.AutomationDirect.Roasters;
using roaster_core.InterfaceLibrary.AutomationDirect.Tag;
using Xunit;
using static roaster_core.InterfaceLibrary.AutomationDirect.Roasters.HBRoaster;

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
            // The event passes the new state, so reported becomes true on Connect and false on
            // Disconnect.
            connection.ConnectionChanged += state => reported = state;
            Assert.True(connection.Connect());
            Assert.True(reported);
            connection.Disconnect();
            Assert.False(connection.IsConnected);
            Assert.False(reported);
        }

        [Fact]
        public void RtuClientReadsAndWritesOverSerialPort()
        {
            using StandIn pty = StandIn.PtyPair("/tmp/rtu-ttyA", "/tmp/rtu-ttyB");
            using StandIn controller = StandIn.Device("rtu /tmp/rtu-ttyB");
            MB_RTUClient client = new MB_RTUClient("/tmp/rtu-ttyA");
            Assert.True(client.Connect());
            Assert.Equal(new ushort[] { 725 }, client.ReadInputRegisters(0, 1));
            client.WriteHoldingRegister(5, 42);
            Assert.Equal(new ushort[] { 42 }, client.ReadHoldingRegisters(5, 1));
            client.Disconnect();
            Assert.False(client.IsConnected);
        }

        [Fact]
        public void RtuClientOpensTheSerialPortItIsGiven()
        {
            using StandIn pty = StandIn.PtyPair("/tmp/rtu-ttyA", "/tmp/rtu-ttyB");
            SerialPort port = new SerialPort("/tmp/rtu-ttyA", 19200);
            // The client keeps the SerialPort object passed in rather than a port named COM9, and
            // Connect opens that object on the pty path.
            MB_RTUClient client = new MB_RTUClient("COM9", 0, port);
            Assert.Same(port, client.COM_Port);
            Assert.True(client.Connect());
            Assert.True(port.IsOpen);
            client.Disconnect();
        }

        [Fact]
        public void UdpConnectionConnectsReadsAndDisconnects()
        {
            using StandIn controller = StandIn.Device("controller 127.0.0.10");
            MB_UDPConnection connection = new MB_UDPConnection(IPAddress.Parse("127.0.0.10"));
            bool? reported = null;
            connection.ConnectionChanged += state => reported = state;
            // Over UDP the connection reports the same true and false changes as over TCP and
            // reads the same 725.
            Assert.True(connection.Connect());
            Assert.True(reported);
            Assert.Equal(new ushort[] { 725 }, connection.ReadInputRegisters(0, 1));
            connection.Disconnect();
            Assert.False(connection.IsConnected);
            Assert.False(reported);
        }

        [Fact]
        public void ConnectionReadsAndWritesEveryTable()
        {
            using StandIn controller = StandIn.Device("controller 127.0.0.10 --data " + ModbusTagTests.Seed());
            using MB_TCPConnection c = new MB_TCPConnection(IPAddress.Parse("127.0.0.10"));
            Assert.True(c.Connect());
            // MBAddress("MC3") gives coil 2. Coil 0 is set by the seed, so coils 0 to 2 read true,
            // false, true.
            c.WriteCoil(MB_Connection.MBAddress("MC3"), true);
            Assert.Equal(new[] { true, false, true }, c.ReadCoils(0, 3));
            Assert.Equal(new[] { true }, c.ReadInputs(MB_Connection.MBAddress("MI4"), 1));
            // MHR10 and MHR11 are registers 9 and 10. The block write puts 1, 2, 3 into registers
            // 9 to 11, then the single write replaces register 10 with 9, giving 1, 9, 3.
            c.WriteHoldingRegisters(MB_Connection.MBAddress("MHR10"), new ushort[] { 1, 2, 3 });
            c.WriteHoldingRegister(MB_Connection.MBAddress("MHR11"), 9);
            Assert.Equal(new ushort[] { 1, 9, 3 }, c.ReadHoldingRegisters(9, 3));
            Assert.Equal(new ushort[] { 10 }, c.ReadInputRegisters(MB_Connection.MBAddress("MIR340"), 1));
        }

        [Fact]
        public void MBAddressParsesLetteredAndFiveDigitForms()
        {
            // Lettered forms ignore case and subtract one: mc12 gives 11, and MI5 and MIR5 both
            // give 4. Passing false keeps the number as written, so MHR40 gives 40.
            Assert.Equal(11, MB_Connection.MBAddress("mc12"));
            Assert.Equal(4, MB_Connection.MBAddress("MI5"));
            Assert.Equal(4, MB_Connection.MBAddress("MIR5"));
            Assert.Equal(40, MB_Connection.MBAddress("MHR40", false));
            // The five-digit form drops its leading digit, so 32034 gives 2034. 50001 and the
            // non-numeric 4000X both give 0xffff.
            Assert.Equal(2034, MB_Connection.MBAddress("32034"));
            Assert.Equal(0xffff, MB_Connection.MBAddress("50001"));
            Assert.Equal(0xffff, MB_Connection.MBAddress("4000X"));
            // NextElementAddress keeps the form it is given and steps by the count, or by one when
            // no count is given: MIR5 plus 2 is MIR7, and 40001 plus one is 40002.
            Assert.Equal("MIR7", MB_Connection.NextElementAddress("MIR5", 2));
            Assert.Equal("40002", MB_Connection.NextElementAddress("40001"));
        }

        [Fact]
        public void FailedRequestsGiveNullAndFlagCommunicationError()
        {
            Assert.False(new MB_TCPConnection(IPAddress.Parse("127.0.0.19")).Connect());
            using StandIn controller = StandIn.Device("controller 127.0.0.10");
            using MB_TCPConnection c = new MB_TCPConnection(IPAddress.Parse("127.0.0.10"));
            // A read before Connect returns null.
            Assert.Null(c.ReadHoldingRegisters(0, 1));
            Assert.True(c.Connect());
            // Reading input registers 4095 and 4096 fails: the read returns null and sets
            // CommunicationError.
            Assert.Null(c.ReadInputRegisters(4095, 2));
            Assert.True(c.CommunicationError);
            // The next good request clears the flag, and the failed coil write at 5000 sets it
            // again, so the flag follows the latest request.
            c.WriteHoldingRegister(0, 1);
            Assert.False(c.CommunicationError);
            c.WriteCoil(5000, true);
            Assert.True(c.CommunicationError);
        }
    }

    public class ModbusTagTests
    {
        /// <summary> Coil 0, input 3, a signed -1, "AB" high byte first, arrays, BCD 4255 (0x4255). </summary>
        public static string Seed()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "{\"coils\":{\"0\":true},\"inputs\":{\"3\":true},\"hr\":{\"60\":16981}," +
                "\"ir\":{\"50\":65535,\"70\":16706,\"80\":1,\"81\":2,\"82\":3,\"90\":1000,\"91\":2120}}");
            return path;
        }

        [Fact]
        public void SingleTagsReadAndWriteTheirRegisters()
        {
            using StandIn controller = StandIn.Device("controller 127.0.0.11 --data " + Seed());
            using MB_TCPConnection c = new MB_TCPConnection(IPAddress.Parse("127.0.0.11"));
            Assert.True(c.Connect());
            // Each tag is tied to the connection through MB_Conn and converts its lettered
            // address, so MC5 is coil 4.
            MB_CoilTag coil = new MB_CoilTag("MC5", "Coil") { MB_Conn = c };
            coil.Set();
            coil.Refresh();
            Assert.True(coil.Value);
            // Toggle inverts the coil on the controller, and the refresh then reads it back as
            // false.
            coil.Toggle();
            coil.Refresh();
            Assert.False(coil.Value);
            coil.Value = true;
            // After Pulse, coil 4 reads false on the controller even though Value was set true
            // just before, so the pulse ends with the coil off.
            coil.Pulse(10);
            Assert.Equal(new[] { false }, c.ReadCoils(4, 1));
            MB_InputTag input = new MB_InputTag("MI4", "In") { MB_Conn = c };
            input.Refresh();
            Assert.True(input.Value);
            MB_InputRegisterTag bean = new MB_InputRegisterTag("MIR1", "Bean") { MB_Conn = c };
            bean.Refresh();
            Assert.Equal(725, bean.Value);
            MB_HoldingRegisterTag hr = new MB_HoldingRegisterTag("MHR21", "Hr") { MB_Conn = c };
            // Setting a holding register tag's Value writes straight through: register 20 reads
            // 1234 with no refresh.
            hr.Value = 1234;
            Assert.Equal(new ushort[] { 1234 }, c.ReadHoldingRegisters(20, 1));
            // Input register 50 holds 65535, which this tag shows as -1.
            LSRModbusSignedShort signed = new LSRModbusSignedShort("MIR51", "Signed") { MB_Conn = c };
            signed.Refresh();
            Assert.Equal("-1", signed.ToString());
            MB_BCDHR bcd = new MB_BCDHR("MHR61", "Bcd") { MB_Conn = c };
            bcd.Refresh();
            // Value keeps the raw word 0x4255, not the decimal 4255 its digits spell; MB_DWBCDHR
            // below gives the decimal.
            Assert.Equal(0x4255, bcd.Value);
            MB_RoasterState state = new MB_RoasterState("MIR340", "State") { MB_Conn = c };
            state.Refresh();
            Assert.Equal(RoasterState.READY, state.State);
            MB_ScreenStateRW screen = new MB_ScreenStateRW("MHR31", "Screen") { MB_Conn = c };
            // After LAST is written, writing the undefined screen 101 leaves the register reading
            // back as the last screen.
            screen.SetScreen(HMIScreens.LAST);
            screen.SetScreen((HMIScreens)101);
            screen.Refresh();
            Assert.Equal("Last screen", screen.ToString());
            MB_ScreenState shown = new MB_ScreenState("MIR200", "Shown") { MB_Conn = c };
            shown.Refresh();
            Assert.Equal(HMIScreens.FIRST, shown.State);
        }

        [Fact]
        public void MultiRegisterTagsDecodeAndWrite()
        {
            using StandIn controller = StandIn.Device("controller 127.0.0.11 --data " + Seed());
            using MB_TCPConnection c = new MB_TCPConnection(IPAddress.Parse("127.0.0.11"));
            Assert.True(c.Connect());
            // MB_StringIR takes its connection in the constructor. MIR2034 is input register 2033,
            // which reads as "TEST0001".
            MB_StringIR id = new MB_StringIR(c, 8, "MIR2034", "Id");
            // With the swap flag set, the word in input register 70 reads as "AB".
            MB_StringIR swapped = new MB_StringIR(c, 2, "MIR71", "Swapped", "", true);
            MB_StringHR text = new MB_StringHR(8, "MHR101", "Text") { MB_Conn = c };
            MB_UshortArrayIR words = new MB_UshortArrayIR(c, 3, "MIR81", "Words");
            MB_UshortArrayHR setWords = new MB_UshortArrayHR(2, "MHR121", "SetWords") { MB_Conn = c };
            MB_TemperatureArrayIR temps = new MB_TemperatureArrayIR(c, 2, "MIR91", "Temps");
            MB_TemperatureArrayHR setTemps = new MB_TemperatureArrayHR(2, "MHR111", "SetTemps") { MB_Conn = c };
            // bean gets no connection of its own, yet it reads 72.5 °F after the store refreshes,
            // so the store's connection reaches tags added to it.
            MB_TemperatureTagIR bean = new MB_TemperatureTagIR { TagName = "Bean", ModbusAddress = "MIR1" };
            MB_TemperatureTagHR charge = new MB_TemperatureTagHR { TagName = "Charge", ModbusAddress = "MHR131", MB_Conn = c };
            // dw also has no connection of its own, and it spans holding registers 60 and 61.
            MB_DWBCDHR dw = new MB_DWBCDHR("MHR61", "Dw");
            MB_Store store = new MB_Store(c);
            foreach (TagElement tag in new TagElement[] { id, swapped, text, words, setWords, temps, setTemps, bean, charge, dw })
            {
                store.AddElement(tag);
            }
            // The text, array and temperature writes go out as soon as they are set, before any
            // refresh.
            text.Text = "ROAST 1";
            setWords.WriteValues(new ushort[] { 7, 8 });
            // Celsius inputs are stored as tenths of a degree Fahrenheit: 100 °C is 212.0 °F,
            // written as 2120, and 0 °C is 32.0 °F, written as 320.
            setTemps.Temperatures_C = new[] { 100.0, 0.0 };
            charge.Temperature_C = 100;
            store.Refresh();
            Assert.Equal("TEST0001", id.Text);
            Assert.Equal("AB", swapped.Text);
            Assert.Equal("ROAST 1", text.Text);
            Assert.Equal(new ushort[] { 1, 2, 3 }, words.Value);
            Assert.Equal(new ushort[] { 7, 8 }, setWords.Value);
            // Input registers 90 and 91 hold 1000 and 2120, which read as 100.0 and 212.0 °F; 212
            // °F converts back to 100 °C, compared to six places.
            Assert.Equal(new[] { 100.0, 212.0 }, temps.Temperatures_F);
            Assert.Equal(100.0, temps.Temperatures_C[1], 6);
            Assert.Equal(new ushort[] { 2120, 320 }, setTemps.Value);
            Assert.Equal(72.5, bean.Temperature_F);
            Assert.Equal(212.0, charge.Temperature_F);
            // Register 60 gives the low four digits, 4255. Once register 61 holds 7, it adds the
            // high digits: 7 × 10000 + 4255 = 74255.
            Assert.Equal(4255u, dw.Value);
            c.WriteHoldingRegisters(61, new ushort[] { 7 });
            store.Refresh();
            Assert.Equal(74255u, dw.Value);
            text.Text = "NEXT";
            // The text read back by its own refresh equals what was written.
            text.Refresh();
            Assert.Equal("NEXT", text.Text);
        }

        [Fact]
        public void StorePacksTagsIntoBlocksAndRefreshesAllOverUdp()
        {
            using StandIn controller = StandIn.Device("controller 127.0.0.11 --data " + Seed());
            // The UDP connection is never connected by hand; the store's refresh connects it, as
            // the check after the refresh shows.
            MB_UDPConnection c = new MB_UDPConnection(IPAddress.Parse("127.0.0.11"));
            MB_Store store = new MB_Store(c);
            MB_InputRegisterTag bean = new MB_InputRegisterTag("MIR1", "Bean");
            MB_InputRegisterTag next = new MB_InputRegisterTag("MIR2", "Next");
            MB_InputRegisterTag state = new MB_InputRegisterTag("MIR340", "State");
            MB_InputTag input = new MB_InputTag("MI4", "In");
            MB_CoilTag coil = new MB_CoilTag("MC1", "Coil");
            MB_HoldingRegisterTag hr = new MB_HoldingRegisterTag("MHR61", "Hr");
            foreach (TagElement tag in new TagElement[] { bean, next, state, input, coil, hr })
            {
                store.AddElement(tag);
            }
            // Six tags in four tables make five blocks, so two of the three input register tags
            // share a block.
            Assert.Equal(5, store.TagBlocks.Count);
            DateTime before = DateTime.UtcNow;
            store.Refresh();
            Assert.True(c.IsConnected);
            // Each tag gets its value: 725 at input register 0, 0 at input register 1, 10 at input
            // register 339 and 16981 at holding register 60.
            Assert.Equal(new ushort[] { 725, 0, 10, 16981 }, new[] { bean.Value, next.Value, state.Value, hr.Value });
            Assert.True(input.Value && coil.Value);
            // The store stamps its refresh with a UTC time taken during the call.
            Assert.InRange(store.Timestamp, before, DateTime.UtcNow);
            // Coils 0 and 2000 are 2001 coils apart, more than one read takes: a block of their own.
            store.AddElement(new MB_CoilTag("MC2001", "Far"));
            Assert.Equal(6, store.TagBlocks.Count);
            // A store given its connection only after its tags polls them through it.
            MB_Store later = new MB_Store();
            MB_InputRegisterTag laterBean = new MB_InputRegisterTag("MIR1", "LaterBean");
            later.AddElement(laterBean);
            later.SetConnection(c);
            later.Refresh();
            Assert.Equal(725, laterBean.Value);
        }
    }
}
