// Stand-in for the NModbus library (master side), which no registry serves: a Modbus master over
// TCP and UDP (MBAP framing) and over a serial port (RTU framing with CRC-16), function codes
// 1, 2, 3, 4, 5, 6 and 16. A device's exception reply is raised as SlaveException.
using System;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using NModbus.Device;

namespace NModbus
{
    public interface IModbusTransport : IDisposable
    {
        int ReadTimeout { get; set; }
        int WriteTimeout { get; set; }
    }

    /// <summary>
    /// Only these seven synchronous calls are offered; the library's master also has async forms,
    /// writing multiple coils and a combined register read-write.
    /// </summary>
    public interface IModbusMaster : IDisposable
    {
        IModbusTransport Transport { get; }
        bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        bool[] ReadInputs(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        ushort[] ReadInputRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value);
        void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value);
        void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data);
    }

    public interface IModbusFactory
    {
        IModbusMaster CreateMaster(TcpClient client);
        IModbusMaster CreateMaster(UdpClient client);
    }

    /// <summary> The device answered with an exception reply (function code | 0x80). </summary>
    public class SlaveException : Exception
    {
        /// <summary>
        /// The message holds only the two numbers; the library's message also spells out what the
        /// exception code means.
        /// </summary>
        public SlaveException(byte functionCode, byte exceptionCode)
            : base($"Modbus exception {exceptionCode} for function {functionCode}")
        {
            FunctionCode = functionCode;
            SlaveExceptionCode = exceptionCode;
        }

        public byte FunctionCode { get; }
        public byte SlaveExceptionCode { get; }
    }

    /// <summary>
    /// The UDP overload takes the client unchecked; the library throws when the UdpClient has no
    /// default remote host, while here an unconnected client fails only on its first send.
    /// </summary>
    public class ModbusFactory : IModbusFactory
    {
        public IModbusMaster CreateMaster(TcpClient client) => new ModbusMaster(new TcpTransport(client));

        /// <summary> The client must already be connected to the device. </summary>
        public IModbusMaster CreateMaster(UdpClient client) => new ModbusMaster(new UdpTransport(client));
    }

    public class ModbusMaster : IModbusMaster
    {
        private readonly ModbusTransport _transport;

        public ModbusMaster(ModbusTransport transport)
        {
            _transport = transport;
        }

        public IModbusTransport Transport => _transport;

        /// <summary>
        /// Point counts are not checked here; the library throws ArgumentException for counts
        /// outside 1 to 2000 for coils and inputs and 1 to 125 for the two register reads.
        /// </summary>
        public bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints) => ReadBits(slaveAddress, 1, startAddress, numberOfPoints);
        public bool[] ReadInputs(byte slaveAddress, ushort startAddress, ushort numberOfPoints) => ReadBits(slaveAddress, 2, startAddress, numberOfPoints);
        public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints) => ReadRegisters(slaveAddress, 3, startAddress, numberOfPoints);
        public ushort[] ReadInputRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints) => ReadRegisters(slaveAddress, 4, startAddress, numberOfPoints);

        public void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value) => Request(slaveAddress, 5, coilAddress, (ushort)(value ? 0xFF00 : 0), 0);

        public void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value) => Request(slaveAddress, 6, registerAddress, value, 0);

        /// <summary>
        /// The library throws for a null array or for more than 123 registers; this stub checks
        /// neither.
        /// </summary>
        public void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data)
        {
            byte[] extra = new byte[1 + data.Length * 2];
            extra[0] = (byte)(data.Length * 2);
            for (int i = 0; i < data.Length; i++)
            {
                extra[1 + i * 2] = (byte)(data[i] >> 8);
                extra[2 + i * 2] = (byte)data[i];
            }
            Request(slaveAddress, 16, startAddress, (ushort)data.Length, 0, extra);
        }

        private bool[] ReadBits(byte unit, byte function, ushort start, ushort count)
        {
            byte[] resp = Request(unit, function, start, count, (count + 7) / 8);
            bool[] result = new bool[count];
            for (int i = 0; i < count; i++)
                result[i] = ((resp[2 + i / 8] >> (i % 8)) & 1) != 0;
            return result;
        }

        private ushort[] ReadRegisters(byte unit, byte function, ushort start, ushort count)
        {
            byte[] resp = Request(unit, function, start, count, count * 2);
            ushort[] result = new ushort[count];
            for (int i = 0; i < count; i++)
                result[i] = (ushort)(resp[2 + i * 2] << 8 | resp[3 + i * 2]);
            return result;
        }

        /// <summary> Sends one request PDU and returns the reply PDU; dataBytes > 0 is the byte count a read reply must carry. </summary>
        private byte[] Request(byte unit, byte function, ushort address, ushort value, int dataBytes, byte[] extra = null)
        {
            byte[] pdu = new byte[5 + (extra?.Length ?? 0)];
            pdu[0] = function;
            pdu[1] = (byte)(address >> 8);
            pdu[2] = (byte)address;
            pdu[3] = (byte)(value >> 8);
            pdu[4] = (byte)value;
            extra?.CopyTo(pdu, 5);
            // Each request goes out once: the library's transport retries a failed exchange (three
            // retries by default, with a wait between), while here any timeout or bad reply goes
            // straight to the caller.
            byte[] resp = _transport.Exchange(unit, pdu);
            if (resp.Length >= 2 && resp[0] == (function | 0x80))
                throw new SlaveException(function, resp[1]);
            if (resp.Length < 2 || resp[0] != function || (dataBytes > 0 && (resp.Length < 2 + dataBytes || resp[1] != dataBytes)))
                throw new IOException($"Malformed Modbus reply to function {function}");
            return resp;
        }

        public void Dispose() => _transport.Dispose();
    }
}

namespace NModbus.Device
{
    /// <summary> Carries one request PDU to a unit and brings back its reply PDU. </summary>
    public abstract class ModbusTransport : IModbusTransport
    {
        public int ReadTimeout { get; set; } = -1;
        public int WriteTimeout { get; set; } = -1;
        public abstract byte[] Exchange(byte unit, byte[] pdu);
        public abstract void Dispose();
    }

    /// <summary> Modbus application header (MBAP): transaction id, protocol 0, length, unit. </summary>
    public abstract class IpTransport : ModbusTransport
    {
        private ushort _transactionId;

        protected byte[] Frame(byte unit, byte[] pdu, out ushort id)
        {
            id = ++_transactionId;
            byte[] adu = new byte[7 + pdu.Length];
            adu[0] = (byte)(id >> 8);
            adu[1] = (byte)id;
            adu[4] = (byte)((pdu.Length + 1) >> 8);
            adu[5] = (byte)(pdu.Length + 1);
            adu[6] = unit;
            pdu.CopyTo(adu, 7);
            return adu;
        }

        protected static ushort Id(byte[] adu) => (ushort)(adu[0] << 8 | adu[1]);
    }

    public class TcpTransport : IpTransport
    {
        private readonly TcpClient _client;

        public TcpTransport(TcpClient client)
        {
            _client = client;
        }

        public override byte[] Exchange(byte unit, byte[] pdu)
        {
            NetworkStream stream = _client.GetStream();
            stream.ReadTimeout = ReadTimeout;
            stream.WriteTimeout = WriteTimeout;
            byte[] adu = Frame(unit, pdu, out ushort id);
            stream.Write(adu, 0, adu.Length);
            while (true)
            {
                byte[] header = new byte[7];
                stream.ReadExactly(header);
                byte[] reply = new byte[(header[4] << 8 | header[5]) - 1];
                stream.ReadExactly(reply);
                // A late reply to an earlier, timed-out request is skipped.
                if (Id(header) == id)
                    return reply;
            }
        }

        public override void Dispose() => _client.Dispose();
    }

    public class UdpTransport : IpTransport
    {
        private readonly UdpClient _client;

        public UdpTransport(UdpClient client)
        {
            _client = client;
        }

        public override byte[] Exchange(byte unit, byte[] pdu)
        {
            _client.Client.ReceiveTimeout = ReadTimeout;
            _client.Client.SendTimeout = WriteTimeout;
            byte[] adu = Frame(unit, pdu, out ushort id);
            _client.Send(adu, adu.Length);
            while (true)
            {
                IPEndPoint from = null;
                byte[] reply;
                try
                {
                    reply = _client.Receive(ref from);
                }
                catch (SocketException ex) when (ex.SocketErrorCode == SocketError.TimedOut)
                {
                    throw new TimeoutException("Modbus UDP reply timed out", ex);
                }
                if (reply.Length > 7 && Id(reply) == id)
                    return reply[7..];
            }
        }

        public override void Dispose() => _client.Dispose();
    }

    /// <summary> RTU framing: unit, PDU, CRC-16 low byte first. </summary>
    public class RtuTransport : ModbusTransport
    {
        private readonly SerialPort _port;

        public RtuTransport(SerialPort port)
        {
            _port = port;
        }

        public override byte[] Exchange(byte unit, byte[] pdu)
        {
            _port.ReadTimeout = ReadTimeout;
            _port.WriteTimeout = WriteTimeout;
            _port.DiscardInBuffer();
            byte[] adu = Crc16.Append(unit, pdu);
            _port.Write(adu, 0, adu.Length);
            byte[] reply = new byte[256];
            Read(reply, 0, 3);
            // Length of the rest: exception code, byte-counted read data, or echoed address and value.
            int length = (reply[1] & 0x80) != 0 ? 3 + 2 : reply[1] <= 4 ? 3 + reply[2] + 2 : 6 + 2;
            Read(reply, 3, length - 3);
            if (Crc16.Compute(reply, length - 2) != (ushort)(reply[length - 2] | reply[length - 1] << 8))
                throw new IOException("Modbus RTU reply failed its CRC check");
            return reply[1..(length - 2)];
        }

        private void Read(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n = _port.Read(buffer, offset, count);
                offset += n;
                count -= n;
            }
        }

        public override void Dispose() => _port.Dispose();
    }

    /// <summary> Modbus CRC-16 (polynomial 0xA001, start 0xFFFF). </summary>
    public static class Crc16
    {
        public static ushort Compute(byte[] data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (ushort)((crc & 1) != 0 ? crc >> 1 ^ 0xA001 : crc >> 1);
            }
            return crc;
        }

        /// <summary> Builds unit + pdu + CRC. </summary>
        public static byte[] Append(byte unit, byte[] pdu)
        {
            byte[] frame = new byte[pdu.Length + 3];
            frame[0] = unit;
            pdu.CopyTo(frame, 1);
            ushort crc = Compute(frame, pdu.Length + 1);
            frame[^2] = (byte)crc;
            frame[^1] = (byte)(crc >> 8);
            return frame;
        }
    }
}

namespace NModbus.Serial
{
    public static class ModbusFactoryExtensions
    {
        /// <summary> The port must be open. </summary>
        public static IModbusMaster CreateRtuMaster(this IModbusFactory factory, SerialPort port) => new ModbusMaster(new RtuTransport(port));
    }
}
