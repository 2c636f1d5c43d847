using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

// The library keeps probe state in static fields (LSRUDP's TCP probe, IpTools' check hosts), so
// test classes that probe at the same time could read each other's answers: they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace roaster_core.Tests
{
    /// <summary>
    /// Runs a process (a device stand-in from stubs/Devices, or socat) until disposed, after it
    /// prints a line that holds the ready text.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        private readonly Process _process;

        public StandIn(string fileName, string arguments, string readyText, bool readyOnStderr = false)
        {
            _process = Process.Start(new ProcessStartInfo(fileName, arguments)
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            });
            StreamReader reader = readyOnStderr ? _process.StandardError : _process.StandardOutput;
            // Output is read on dedicated threads so that many running stand-ins never starve the
            // thread pool the library's own probes answer on.
            Task<bool> ready = Task.Factory.StartNew(() =>
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains(readyText)) return true;
                }
                return false;
            }, TaskCreationOptions.LongRunning);
            if (!ready.Wait(TimeSpan.FromSeconds(30)) || !ready.Result)
            {
                Dispose();
                throw new InvalidOperationException($"{fileName} {arguments} did not get ready");
            }
            // Keep draining so the process never blocks on a full pipe.
            Task.Factory.StartNew(() => reader.ReadToEnd(), TaskCreationOptions.LongRunning);
            Task.Factory.StartNew(() => (readyOnStderr ? _process.StandardOutput : _process.StandardError).ReadToEnd(), TaskCreationOptions.LongRunning);
        }

        /// <summary> A device stand-in: "controller 127.0.0.x", "rtu /tmp/tty", "panel 127.0.0.x --model 2.1" ... </summary>
        public static StandIn Device(string arguments)
        {
            string dll = Path.Combine(AppContext.BaseDirectory, "standin.dll");
            return new StandIn("dotnet", $"\"{dll}\" {arguments}", "listening");
        }

        /// <summary> A pty pair: the stand-in answers on <paramref name="far"/>, the library opens <paramref name="near"/>. </summary>
        public static StandIn PtyPair(string near, string far)
        {
            return new StandIn("socat", $"-d -d pty,raw,echo=0,link={near} pty,raw,echo=0,link={far}", "starting data transfer loop", readyOnStderr: true);
        }

        public void Dispose()
        {
            try
            {
                if (!_process.HasExited)
                {
                    _process.Kill(true);
                    _process.WaitForExit(5000);
                }
            }
            catch (InvalidOperationException) { }
            _process.Dispose();
        }
    }
}
