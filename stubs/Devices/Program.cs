// Stand-in for the H2 roaster controller (a Modbus slave): coils, discrete inputs, input and
// holding registers held in memory; reads are answered, writes stored. Serves Modbus TCP and UDP
// on <ip>:<port>, or Modbus RTU on a serial device (such as one end of a socat pty pair).
// Also stands in for the HMI panel: identity registers over Modbus TCP on 503, an FTP server on
// 21 over a folder in the model's layout, and the listeners that tell the models apart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using FubarDev.FtpServer;
using FubarDev.FtpServer.AccountManagement.Anonymous;
using FubarDev.FtpServer.FileSystem.DotNet;
using Microsoft.Extensions.DependencyInjection;
using NModbus.Device;

namespace roaster_core.Stubs.Devices
{
    /// <summary> The controller's memory and its answer to one request PDU. </summary>
    public class Controller
    {
        public readonly bool[] Coils = new bool[4096];
        public readonly bool[] Inputs = new bool[4096];
        public readonly ushort[] InputRegisters = new ushort[4096];
        public readonly ushort[] HoldingRegisters = new ushort[4096];

        /// <summary> Text packed two ASCII characters a register, the first in the low byte (or the high one). </summary>
        public static void PutText(ushort[] regs, int start, int count, string text, bool highFirst = false)
        {
            for (int i = 0; i < count * 2; i++)
            {
                int c = i < text.Length ? text[i] : 0;
                int shift = (i % 2 == 0) != highFirst ? 0 : 8;
                regs[start + i / 2] = (ushort)(i % 2 == 0 ? c << shift : regs[start + i / 2] | c << shift);
            }
        }

        /// <summary> Seeds from {"ir":{"2033":"TEXT" or number}, "hr":{..}, "coils":{"5":true}, "inputs":{..}}. </summary>
        public void Load(string path)
        {
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
            foreach (JsonProperty section in doc.RootElement.EnumerateObject())
            {
                foreach (JsonProperty cell in section.Value.EnumerateObject())
                {
                    int a = int.Parse(cell.Name);
                    JsonElement v = cell.Value;
                    bool bit = v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetInt32() != 0);
                    ushort[] regs = section.Name == "ir" ? InputRegisters : section.Name == "hr" ? HoldingRegisters : null;
                    if (section.Name == "coils")
                        Coils[a] = bit;
                    else if (section.Name == "inputs")
                        Inputs[a] = bit;
                    else if (regs != null && v.ValueKind == JsonValueKind.String)
                        PutText(regs, a, (v.GetString().Length + 1) / 2, v.GetString());
                    else if (regs != null)
                        regs[a] = (ushort)v.GetInt32();
                }
            }
        }

        public byte[] Handle(byte[] pdu)
        {
            byte fc = pdu[0];
            if (pdu.Length < 5)
                return Error(fc, 3);
            int addr = pdu[1] << 8 | pdu[2], n = pdu[3] << 8 | pdu[4];
            lock (this)
            {
                switch (fc)
                {
                    case 1:
                    case 2:
                        bool[] bits = fc == 1 ? Coils : Inputs;
                        if (n < 1 || n > 2001)
                            return Error(fc, 3);
                        if (addr + n > bits.Length)
                            return Error(fc, 2);
                        byte[] bitReply = new byte[2 + (n + 7) / 8];
                        bitReply[0] = fc;
                        bitReply[1] = (byte)((n + 7) / 8);
                        for (int i = 0; i < n; i++)
                            if (bits[addr + i])
                                bitReply[2 + i / 8] |= (byte)(1 << (i % 8));
                        return bitReply;
                    case 3:
                    case 4:
                        ushort[] regs = fc == 3 ? HoldingRegisters : InputRegisters;
                        if (n < 1 || n > 125)
                            return Error(fc, 3);
                        if (addr + n > regs.Length)
                            return Error(fc, 2);
                        byte[] regReply = new byte[2 + n * 2];
                        regReply[0] = fc;
                        regReply[1] = (byte)(n * 2);
                        for (int i = 0; i < n; i++)
                        {
                            regReply[2 + i * 2] = (byte)(regs[addr + i] >> 8);
                            regReply[3 + i * 2] = (byte)regs[addr + i];
                        }
                        return regReply;
                    case 5:
                        if (n != 0 && n != 0xFF00)
                            return Error(fc, 3);
                        if (addr >= Coils.Length)
                            return Error(fc, 2);
                        Coils[addr] = n == 0xFF00;
                        return pdu[..5];
                    case 6:
                        if (addr >= HoldingRegisters.Length)
                            return Error(fc, 2);
                        HoldingRegisters[addr] = (ushort)n;
                        return pdu[..5];
                    case 16:
                        if (n < 1 || n > 123 || pdu.Length < 6 + n * 2 || pdu[5] != n * 2)
                            return Error(fc, 3);
                        if (addr + n > HoldingRegisters.Length)
                            return Error(fc, 2);
                        for (int i = 0; i < n; i++)
                            HoldingRegisters[addr + i] = (ushort)(pdu[6 + i * 2] << 8 | pdu[7 + i * 2]);
                        return pdu[..5];
                    default:
                        return Error(fc, 1);
                }
            }
        }

        private static byte[] Error(byte fc, byte code) => new byte[] { (byte)(fc | 0x80), code };
    }

    public static class Program
    {
        private static Controller _controller = new Controller();
        private static int _unit = -1;

        public static int Main(string[] args)
        {
            if (args.Length < 2 || (args[0] != "controller" && args[0] != "rtu" && args[0] != "panel"))
            {
                Console.Error.WriteLine("usage: standin controller <ip> [--id ROASTERID] [--version 2.10] [--port 502] [--unit any|N] [--data file.json]");
                Console.Error.WriteLine("       standin rtu <serial-device> [same options but --port]");
                Console.Error.WriteLine("       standin panel <ip> --model 2.0|2.1|2.4|T100 [--id ROASTERID] [--root DIR] [--unit any|N] [--data file.json]");
                return 2;
            }
            Dictionary<string, string> opt = new Dictionary<string, string>();
            for (int i = 2; i + 1 < args.Length; i += 2)
                opt[args[i].TrimStart('-')] = args[i + 1];
            if (args[0] == "panel")
                return ServePanel(IPAddress.Parse(args[1]), opt);

            // Identity and state at the Modbus offsets the library reads (controller address - 1):
            // MIR2034 roaster ID, MIR2038 version, MIR2040 part number, MIR2044/2045 revision/build,
            // MIR340 roaster state (10 = READY), MIR1 bean temperature in tenths of a degree F.
            ushort[] ir = _controller.InputRegisters;
            Controller.PutText(ir, 2033, 4, opt.GetValueOrDefault("id", "TEST0001"));
            Controller.PutText(ir, 2037, 2, opt.GetValueOrDefault("version", "2.10"));
            Controller.PutText(ir, 2039, 4, "10020001");
            ir[2043] = 3;
            ir[2044] = 7;
            ir[339] = 10;
            ir[0] = 725;
            if (opt.ContainsKey("data"))
                _controller.Load(opt["data"]);
            if (opt.GetValueOrDefault("unit", "any") != "any")
                _unit = byte.Parse(opt["unit"]);

            if (args[0] == "rtu")
            {
                ServeRtu(args[1]);
                return 0;
            }
            IPEndPoint ep = new IPEndPoint(IPAddress.Parse(args[1]), int.Parse(opt.GetValueOrDefault("port", "502")));
            TcpListener listener = new TcpListener(ep);
            listener.Start();
            UdpClient udp = new UdpClient(ep);
            new Thread(() => ServeUdp(udp)) { IsBackground = true }.Start();
            Console.WriteLine($"listening {ep}");
            AcceptModbus(listener);
            return 0;
        }

        private static void AcceptModbus(TcpListener listener)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => ServeTcp(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// The panel of a model: FTP on 21 always; Modbus on 503 (unit 2) for 2.1 and 2.4; 4841 and
        /// 5900 for 2.4; 6001 for the T100. Those ports are what tells the models apart.
        /// </summary>
        private static int ServePanel(IPAddress ip, Dictionary<string, string> opt)
        {
            string model = opt.GetValueOrDefault("model", "");
            if (Array.IndexOf(new[] { "2.0", "2.1", "2.4", "T100" }, model) < 0)
            {
                Console.Error.WriteLine("panel: --model must be 2.0, 2.1, 2.4 or T100");
                return 2;
            }
            string[] dirs = model == "2.4" ? new[] { "RECIPES", "PRODUCTS", "SETUPDIR" }
                : new[] { "BASELINE", "BURNER", "ROASTP", "PRODUCTS", "SETUPDIR" };
            if (model == "T100")
                dirs = [.. dirs, "DEFAULT"];
            string root = opt.GetValueOrDefault("root") ?? Directory.CreateTempSubdirectory("panel").FullName;
            foreach (string dir in dirs)
            {
                string path = Path.Combine(root, "RECIPE", dir);
                if (Directory.Exists(path))
                    continue;
                Directory.CreateDirectory(path);
                for (int i = 1; i <= 2; i++)
                    File.WriteAllText(Path.Combine(path, $"SAMPLE_{i}.txt"), $"{dir} sample {i} of a {model} panel\n");
            }

            ServiceCollection services = new ServiceCollection();
            services.Configure<FtpServerOptions>(o => { o.ServerAddress = ip.ToString(); o.Port = 21; });
            services.Configure<DotNetFileSystemOptions>(o => o.RootPath = root);
            services.AddFtpServer(b => b.UseDotNetFileSystem().EnableAnonymousAuthentication());
            services.AddSingleton<IAnonymousPasswordValidator, NoValidation>();
            ServiceProvider provider = services.BuildServiceProvider();
            provider.GetRequiredService<IFtpServerHost>().StartAsync(CancellationToken.None).Wait();

            if (model == "2.1" || model == "2.4")
            {
                // Panel identity: input registers at the 3xxxx addresses of the panel's info tags,
                // text with its first character in the high byte.
                ushort[] ir = _controller.InputRegisters;
                Controller.PutText(ir, 1970, 10, "1.4.0", true);
                Controller.PutText(ir, 1990, 10, "3.2.0", true);
                Controller.PutText(ir, 2000, 10, model + ".0", true);
                Controller.PutText(ir, 2010, 10, model + "0", true);
                Controller.PutText(ir, 2030, 4, "20040001", true);
                Controller.PutText(ir, 2034, 4, opt.GetValueOrDefault("id", "TEST0001"), true);
                Controller.PutText(ir, 2040, 4, "10020001", true);
                if (opt.ContainsKey("data"))
                    _controller.Load(opt["data"]);
                string unit = opt.GetValueOrDefault("unit", "2");
                _unit = unit == "any" ? -1 : byte.Parse(unit);
                TcpListener modbus = new TcpListener(ip, 503);
                modbus.Start();
                new Thread(() => AcceptModbus(modbus)) { IsBackground = true }.Start();
            }
            foreach (int port in model == "2.4" ? new[] { 4841, 5900 } : model == "T100" ? new[] { 6001 } : new int[0])
            {
                TcpListener hold = new TcpListener(ip, port);
                hold.Start();
                new Thread(() => Hold(hold)) { IsBackground = true }.Start();
            }
            Console.WriteLine($"{model} panel files in {root}");
            Console.WriteLine($"listening {ip}");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary> Accepts and keeps each connection open until the other side closes it. </summary>
        private static void Hold(TcpListener listener)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() =>
                {
                    using (client)
                    {
                        try
                        {
                            client.GetStream().CopyTo(Stream.Null);
                        }
                        catch (IOException)
                        {
                            // Closed by the other side.
                        }
                    }
                }) { IsBackground = true }.Start();
            }
        }

        /// <summary> Answers an MBAP frame (transaction id, protocol, length, unit, PDU); null for another unit. </summary>
        private static byte[] Answer(byte[] header, byte[] pdu)
        {
            if (_unit >= 0 && header[6] != _unit)
                return null;
            byte[] reply = _controller.Handle(pdu);
            byte[] adu = new byte[7 + reply.Length];
            // Bytes 2 and 3, the Modbus TCP protocol identifier, are copied back as received and
            // never checked, while Modbus TCP defines that field as 0; a request with any other
            // value is still answered.
            Array.Copy(header, adu, 4);
            adu[4] = (byte)((reply.Length + 1) >> 8);
            adu[5] = (byte)(reply.Length + 1);
            adu[6] = header[6];
            reply.CopyTo(adu, 7);
            return adu;
        }

        private static void ServeTcp(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    while (true)
                    {
                        byte[] header = new byte[7];
                        stream.ReadExactly(header);
                        byte[] pdu = new byte[Math.Max(1, (header[4] << 8 | header[5]) - 1)];
                        stream.ReadExactly(pdu);
                        byte[] adu = Answer(header, pdu);
                        if (adu != null)
                            stream.Write(adu);
                    }
                }
                catch (IOException)
                {
                    // The master closed the connection.
                }
            }
        }

        private static void ServeUdp(UdpClient udp)
        {
            while (true)
            {
                IPEndPoint from = null;
                byte[] datagram = udp.Receive(ref from);
                if (datagram.Length < 8)
                    continue;
                byte[] adu = Answer(datagram, datagram[7..]);
                if (adu != null)
                    udp.Send(adu, adu.Length, from);
            }
        }

        /// <summary> RTU: unit, PDU, CRC; a request's length follows from its function code. </summary>
        private static void ServeRtu(string path)
        {
            using FileStream port = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            Console.WriteLine($"listening {path}");
            byte[] frame = new byte[260];
            while (true)
            {
                port.ReadExactly(frame, 0, 2);
                // The request length comes from the function code alone, not from the
                // 3.5-character silent gap that delimits Modbus RTU frames. A function 16 write
                // takes 7 header bytes plus its byte count, and every other code is read as 6
                // bytes. For example, a function 15 request would be misframed, and later frames
                // could lose their alignment.
                int length = frame[1] == 16 ? 7 : 6;
                port.ReadExactly(frame, 2, length - 2);
                if (frame[1] == 16)
                {
                    port.ReadExactly(frame, 7, frame[6]);
                    length += frame[6];
                }
                port.ReadExactly(frame, length, 2);
                if (Crc16.Compute(frame, length) != (ushort)(frame[length] | frame[length + 1] << 8))
                    continue;
                // When _unit is -1 ("any"), frames addressed to unit 0 are answered too. A Modbus
                // RTU slave sends no reply to broadcast address 0.
                if (_unit >= 0 && frame[0] != _unit)
                    continue;
                byte[] reply = Crc16.Append(frame[0], _controller.Handle(frame[1..length]));
                port.Write(reply);
                port.Flush();
            }
        }
    }
}
